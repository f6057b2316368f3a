/*
 * Handles user registration. Page_Load loads the page's text strings from an XML file and sends
 * the visitor to an error message if they cannot be read. Button1_Click checks the image code
 * stored in the session, saves an optional avatar upload, rejects a user name that is already
 * taken and inserts the new user row. Every outcome except a duplicate name ends in a redirect to
 * message.aspx with an action code; a duplicate name shows pageWords[15] inline instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

public class reg : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;

    protected publish_webtop Pager1;
    protected Literal Literal1;
    protected TextBox user_name;
    protected TextBox user_password;
    protected TextBox user_password1;
    protected TextBox user_telephone;
    protected TextBox user_email;
    protected TextBox user_qq;
    protected TextBox user_http;
    protected TextBox user_remark;
    protected FileUpload FileUpload1;
    protected TextBox confirm_data;
    protected Button Button1;
    protected HtmlForm form1;
    protected Literal WebCopyRight;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every request, postbacks included, because Button1_Click reads
        // pageWords[15].
        pageWords = System_object.PageWords(16, "reg.aspx", Server.MapPath("~/xml/reg.xml"));
        if (pageWords == null)
        {
            // The redirect ends the request, so the null array is never indexed below.
            Response.Redirect("message.aspx?err=pagecfg");
        }
        WebPageKeyWords = Conn_class.WebPageKeyWords();
        if (!IsPostBack)
        {
            Button1.Text = pageWords[13];
            //底部版权设置
            WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }


    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    protected void Button1_Click(object sender, EventArgs e)
    {

        // Every text field passes through 我要替换字符串内容. The password uses Pwd_Replace instead and is
        // hashed with Md5 only when non-empty, so an empty password is stored as "".
        string user_name_ = System_object.我要替换字符串内容(user_name.Text);
        string user_password_ = System_object.Pwd_Replace(user_password.Text);
        if (user_password_ != "")
        {
            user_password_ = System_object.Md5(user_password_, 32);
        }
        string user_telephone_ = System_object.我要替换字符串内容(user_telephone.Text);
        string user_email_ = System_object.我要替换字符串内容(user_email.Text);
        string user_qq_ = System_object.我要替换字符串内容(user_qq.Text);
        string user_http_ = System_object.我要替换字符串内容(user_http.Text);
        // The remark is HTML-encoded as well, unlike the other fields.
        string user_remark_ = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(user_remark.Text));

        // The registration time is stored as text in the server's current culture format.
        var user_regtime = System.DateTime.Now; string user_regtime_ = user_regtime.ToString();

        string user_photo_ = null;
        // The limit is in bytes, and only files strictly smaller than 2000000 are kept.
        int MaxSize = 2000000;
        string strDirPath = "/public/upload/";
        string confirm_data_ = System_object.我要替换字符串内容(confirm_data.Text);
        // The code must match a non-empty session value. It is removed as soon as it matches, so
        // each code serves one submission even if the save later fails.
        if ((System.Convert.ToString(Session["ConfirmImageNumber"]) != "") && (System.Convert.ToString(Session["ConfirmImageNumber"]) == confirm_data_))
        {
            Session.Remove("ConfirmImageNumber");
            string userphoto = "";
            HttpFileCollection files = System.Web.HttpContext.Current.Request.Files;

            try
            {
                // Only the first file input is considered, with a case-insensitive .gif or .jpg
                // extension. Its name becomes the current time down to the second as 14 digits, so
                // uploads in the same second get the same name.
                for (int i = 0; i < files.Count; i++)
                {
                    HttpPostedFile file = files[i];
                    string fileName = System.IO.Path.GetFileName(file.FileName);
                    int fileSize = file.ContentLength;
                    string fileExtension = System.IO.Path.GetExtension(fileName);
                    string splitKey = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    splitKey = splitKey.Replace(":", "");
                    splitKey = splitKey.Replace("-", "");
                    splitKey = splitKey.Replace(" ", "");
                    if ((i == 0) && (fileSize < MaxSize))
                    {
                        if ((fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg"))
                        {
                            fileName = splitKey + fileExtension;
                            if (fileName.Trim().IndexOf(".") != -1)
                            {
                                userphoto = strDirPath + fileName;
                            }
                            file.SaveAs(System.Web.HttpContext.Current.Request.MapPath(strDirPath) + fileName);
                        }//if
                    }//if
                }
            }
            catch
            {
            }
            // Upload errors are swallowed, and registration continues. userphoto is set before
            // SaveAs, so if saving throws, the path is still stored.
            user_photo_ = userphoto;
   //数据保存====
            //检测用户名是否重复
            bool userNameFree;
            // Any existing row with this name blocks registration; the comparison follows the
            // column's collation.
            using (SqlConnection checkConn = new SqlConnection(Conn_class.Return_Conn()))
            {
                checkConn.Open();
                SqlCommand checkCommand = new SqlCommand("select userid,user_name from Lt_user_center where user_name=@user_name", checkConn);
                checkCommand.Parameters.AddWithValue("@user_name", user_name_ ?? "");
                using (SqlDataReader checkReader = checkCommand.ExecuteReader())
                {
                    userNameFree = !checkReader.Read();
                }
            }
            if (userNameFree)
            {

                //存入USERcenter
                string sql, sql2;
                sql = "insert into Lt_user_center(";
                sql += "user_name,user_password,user_telephone,user_email,";
                sql += "user_qq,user_http,user_remark,user_photo,user_regtime) values(";
                sql = sql + "@user_name,@user_password,@user_telephone,@user_email,";
                sql2 = "@user_qq,@user_http,@user_remark,@user_photo,@user_regtime)";
                sql = sql + sql2;
                bool saved;
                try
                {
                    using (SqlConnection saveConn = new SqlConnection(Conn_class.Return_Conn()))
                    {
                        saveConn.Open();
                        SqlCommand saveCommand = new SqlCommand(sql, saveConn);
                        saveCommand.Parameters.AddWithValue("@user_name", user_name_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_password", user_password_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_telephone", user_telephone_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_email", user_email_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_qq", user_qq_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_http", user_http_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_remark", user_remark_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_photo", user_photo_ ?? "");
                        saveCommand.Parameters.AddWithValue("@user_regtime", user_regtime_);
                        // Saved means at least one row was inserted. Only SqlException is caught;
                        // other exceptions propagate.
                        saved = saveCommand.ExecuteNonQuery() > 0;
                    }
                }
                catch (SqlException)
                {
                    saved = false;
                }
                if (saved)
                {
                    Button1.Enabled = false;
                    Response.Redirect("message.aspx?action=regy");
                }
                else
                {
                    Response.Redirect("message.aspx?action=regn");
                }
            }
            else
            {
                // A duplicate name leaves the form on screen with the message in red and no
                // redirect.
                Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
            }
        }
        else
        {
            Response.Redirect("message.aspx?action=regn");
        }
    }//bt1click

}
