/*
 * Admin upload handler that saves a posted image file under one of ten public folders and records
 * it in Lt_upphoto_image under the imageid from the query string. Page_Load checks the login,
 * raises the script timeout, loads the labels and captures the id. DordatoAction, a command
 * handler, saves the file, inserts the row and redirects back with the same id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_upload_images1 : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    public string[] pageWords;
    public string pro_small_image;
    /// <summary>
    /// Holds a single digit from 0 to 9 that picks the target folder.
    /// </summary>
    public string upload_folder_number;

    /// <summary>
    /// Group id from the query string. It goes into the insert and the redirect, so later uploads
    /// join the same group.
    /// </summary>
    public string imageid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        
        // ScriptTimeout is in seconds, so requests may run for up to five hours.
        Server.ScriptTimeout = 18000;

        pageWords = System_object.PageWords(10, "upload_images.aspx", Server.MapPath("~/admin/xml/upload_images.xml"));
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }

        Up_button.Text = pageWords[8];

        if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
        {
            imageid = System_object.我要替换字符串内容(Request.QueryString["id"].ToString());
            
        }
    }

    public void DordatoAction(Object sender, CommandEventArgs e)
    {
        string upload_folder_string = null;

        // A file must be strictly smaller than 1000000 bytes; a file of exactly that size is
        // rejected.
        int maxFileSize = 1000000;


        // The folder follows the current second: at second 37 the file goes to /public/folder7/.
        upload_folder_number = (DateTime.Now.Second % 10).ToString();
        string upload_folder_name = "/public/folder" + upload_folder_number + "/";

        string image_text = null;
        image_text = System_object.我要替换字符串内容(this.image_text.Text);

        int i = 0;

        HttpFileCollection uploadedFiles = HttpContext.Current.Request.Files;

        try
        {
            for (i = 0; i < uploadedFiles.Count; i++)
            {
                HttpPostedFile file = uploadedFiles[i];
                string filename = System.IO.Path.GetFileName(file.FileName);
                int fileSize_int = file.ContentLength;
                string fileExtension = System.IO.Path.GetExtension(filename);
                System.DateTime theTime = System.DateTime.Now;
                // Only the extension of the uploaded name is kept. The timestamp with separators
                // removed gives fourteen digits, followed by the loop index and the extension, so
                // two files posted in the same second still differ by index.
                string timeString = theTime.ToString("yyyy-MM-dd HH:mm:ss");
                timeString = timeString.Replace(":", "");
                timeString = timeString.Replace("-", "");
                timeString = timeString.Replace(" ", "");
                filename = timeString + i + fileExtension;

                if (filename.Trim().IndexOf(".") != -1)
                {
                    pro_small_image = filename;
                }

                if (fileSize_int < maxFileSize)
                {
                    // The test is exact and case-sensitive: only .gif and .jpg pass, and names
                    // such as .JPG or .jpeg get the pageWords[4] alert.
                    if (fileExtension == ".gif" || fileExtension == ".jpg")
                    {
                        file.SaveAs(HttpContext.Current.Request.MapPath(upload_folder_name) + filename);
                        upload_folder_string = upload_folder_name + filename;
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

                // Only an accepted file sets upload_folder_string, which is stored as image_path
                // with any ".." removed.
                ExecuteSql("insert into Lt_upphoto_image(imageid,image_text,image_path) values(@imageid,@image_text,@image_path)",
                    new SqlParameter("@imageid", (object)imageid),
                    new SqlParameter("@image_text", (object)image_text),
                    new SqlParameter("@image_path", (object)(upload_folder_string.Replace("..", ""))));
                System.Threading.Thread.Sleep(500);
                // Response.Redirect ends the request, so the loop stops after the first file and
                // the page reloads for the same imageid.
                Response.Redirect("upload_images1.aspx?id="+imageid+"");

            }
        }
        catch (Exception no_web_file)
        {
            // Any exception raised in the loop renders a button that calls the client-side setid
            // function.
            Response.Write("<input type='button' name='Button' value='"+pageWords[7]+"' onClick=\"setid();\"><br /><br /><br />");
        }
    }

    /// <summary>
    /// Runs one parameterized non-query on its own connection, which is closed even on failure. Any
    /// exception becomes false.
    /// </summary>
    protected bool ExecuteSql(string sql, params SqlParameter[] parameters)
    {
        try
        {
            using (SqlConnection connection = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                command.ExecuteNonQuery();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    

    /// <summary>
    /// A missing session entry converts to an empty string and fails the check; any non-empty value
    /// counts as logged in.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool isRightLogin = false;

        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            isRightLogin = false;
        }
        else
        {
            isRightLogin = true;
        }
        return isRightLogin;
    }

}
