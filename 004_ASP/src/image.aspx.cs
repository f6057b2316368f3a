/*
 * Draws a six-character random code as a JPEG and sends it as the whole response. The same code is
 * first stored in the session under ConfirmImageNumber. Nothing is generated on a postback.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
public partial class admin_image : System.Web.UI.Page
{
    private void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            string checkcode = CreateRandomCode(6);
            Session["ConfirmImageNumber"] = checkcode;
            CreateImage(checkcode);
        }
    }
    /// <summary>
    /// 创建指定长度的随机数字符串
    /// </summary>
    /// <param name="codeCount"></param>
    private string CreateRandomCode(int codeCount)
    {
        string allChar = "0,1,2,3,4,5,6,7,8,9,a,b,c,d,e,f,g,h,i,j,k,l,m,n,o,p,q,r,s,t,u,v,w,x,y,z";
        string[] allCharArray = allChar.Split(',');
        string randomCode = "";
        int temp = -1;
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < codeCount; i++)
            {
                rng.GetBytes(buffer);
                // Four random bytes become an unsigned integer taken modulo 35, giving an index
                // from 0 to 34 into the 36-entry list, so only its first 35 characters can appear.
                int t = (int)(BitConverter.ToUInt32(buffer, 0) % 35);
                // When a character would repeat the one before it, the whole code is rebuilt from
                // scratch, so no two adjacent characters are equal; e.g. indexes 4 then 4 restart
                // generation.
                if (temp == t)
                {
                    return CreateRandomCode(codeCount);
                }
                temp = t;
                randomCode += allCharArray[t];

            }
        }

        return randomCode;
    }

    private void CreateImage(string checkCode)
    {
        // Ten pixels per character: a six-character code gives a 60 by 20 bitmap, with the text
        // drawn from point (3,3).
        int iWidth = checkCode.Length * 10;
        System.Drawing.Bitmap image = new System.Drawing.Bitmap(iWidth, 20);
        Graphics g = Graphics.FromImage(image);
        Font f = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
        Brush b = new System.Drawing.SolidBrush(Color.Red);
        g.Clear(Color.White);
        g.DrawString(checkCode, f, b, 3, 3);

        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
        // Clearing the content first keeps page markup out of the response, so the body holds only
        // the JPEG bytes.
        Response.ClearContent();
        Response.ContentType = "image/Jpeg";
        Response.BinaryWrite(ms.ToArray());
        g.Dispose();
        image.Dispose();
    }

    #region Web 窗体设计器生成的代码
    override protected void OnInit(EventArgs e)
    {
        //
        // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
        //
        InitializeComponent();
        base.OnInit(e);
    }

    /// <summary>
    /// 设计器支持所需的方法 - 不要使用代码编辑器修改
    /// 此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
        this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion
}
