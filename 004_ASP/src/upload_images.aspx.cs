/*
 * Handles image uploads for an admin page. Page_Load checks the session and page words and reads
 * the id query value into imageid. DordatoAction saves a posted .gif or .jpg smaller than 1000000
 * bytes into one of ten /public/folderN/ folders. It then inserts the path into Lt_upload_image
 * under that imageid and redirects back with the same id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_upload_images : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    //公开变量
    public string[] pageWords;          //显示页面上的文字内容
    /// <summary>
    /// Holds the generated name of the file being processed; it is set before the size and type
    /// checks.
    /// </summary>
    public string pro_small_image;
    public string upload_folder_number;
    /// <summary>
    /// Stays null unless the query string has a non-empty id; an id that does not parse is stored
    /// as "0".
    /// </summary>
    public string imageid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        // ScriptTimeout is in seconds, so 18000 allows long-running uploads.
        Server.ScriptTimeout = 18000;   //修改上传服务器的超时设置
        
        pageWords = System_object.PageWords(10, "upload_images.aspx", Server.MapPath("~/admin/xml/upload_images.xml"));
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }
         // The upload button's caption comes from pageWords[8].
         Up_button.Text = pageWords[8];

         if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
         {
             int imageidValue;
             int.TryParse(Request.QueryString["id"].ToString(), out imageidValue);
             imageid = imageidValue.ToString();
         }
        
    }
    public void DordatoAction(object sender, CommandEventArgs e)
    {

        string newimagefile = null;
        // Files must be strictly smaller than this, so a file of exactly 1000000 bytes is
        // rejected.
        int size = 1000000;
        // The current second modulo 10 picks the folder; at second 47, for example, the file goes
        // to /public/folder7/.
        upload_folder_number = (System.DateTime.Now.Second % 10).ToString();
        string virpath = "/public/folder" + upload_folder_number + "/";

        HttpFileCollection uploadFiles = HttpContext.Current.Request.Files;
        try
        {
            for (int i = 0; i < uploadFiles.Count; i++)
            {
                HttpPostedFile postedFile = uploadFiles[i];
                string file = System.IO.Path.GetFileName(postedFile.FileName);
                int fileSize = postedFile.ContentLength;
                string extension = System.IO.Path.GetExtension(file);
                // Removing the separators leaves fourteen digits (yyyyMMddHHmmss). The loop index
                // is then appended, so files posted in the same second get distinct names.
                string stringName1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                stringName1 = stringName1.Replace(":", "");
                stringName1 = stringName1.Replace("-", "");
                stringName1 = stringName1.Replace(" ", "");


                file = stringName1 + i.ToString() + extension;

                if (file.Trim().IndexOf(".") != -1)
                {
                    pro_small_image = file;
                }

                if (fileSize < size)
                {
                    // The comparison is case-sensitive, so only lowercase .gif and .jpg are saved,
                    // and any other extension triggers the pageWords[4] alert.
                    if (extension == ".gif" || extension == ".jpg")
                    {

                        postedFile.SaveAs(System.Web.HttpContext.Current.Request.MapPath(virpath) + file);
                        newimagefile = virpath + file;

                    }
                    else
                    {
                        Response.Write("<script type='text/javascript'>alert('" + pageWords[4] + "  ');</script>");
                    }
                }
                else
                {
                    Response.Write("<script type='text/javascript'>alert('" + pageWords[5] + "  ');</script>");
                }
                //写数据库
                System_object.执行sql语句("insert into Lt_upload_image(imageid,image_path) values(" + imageid + ",'" + newimagefile.Replace("..", "") + "')");
                // The pause is followed by a redirect to this page with the same id, and the
                // redirect ends the request inside the first loop iteration.
                System.Threading.Thread.Sleep(500);
                Response.Redirect("upload_images.aspx?id=" + imageid + "");
            }
        }
        catch (Exception)
        {
            // On an exception the page writes a button labelled pageWords[7] that calls the
            // client-side setid function.
            Response.Write("<input type='button' name='Button' value='" + pageWords[7] + "' onClick=\"setid();\"><br /><br /><br />");
        }

    }
    protected bool checkedUlogin()
    {
        bool adminchk = false;
        // Convert.ToString yields an empty string for a missing session value, so the check treats
        // missing and blank alike.
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            adminchk = false;
        }
        else
        {
            adminchk = true;
        }
        return adminchk;
    }
}
