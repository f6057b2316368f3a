/*
 * Lists the uploaded images of one group and deletes single images from it for a logged-in admin.
 * On the first request, an id query value shows every Lt_upphoto_image row with that imageid, each
 * with a link back here that adds od set to the row's id. When both id and od are present, the
 * listing runs first and then the row named by od is looked up. Its file is removed only if the
 * path resolves inside the site root, the row is deleted, and the page redirects to the listing
 * without od.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Threading;//使当前线程等待一段时间
using System.IO;

using System.Data.SqlClient;//数据库

public partial class admin_uplist1 : System.Web.UI.Page
{

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;

    /// <summary>
    /// Group id after passing through 我要替换字符串内容; it is reused in the delete links and in the final
    /// redirect.
    /// </summary>
    public string imageid;
    //初始化

    protected void Page_Load(object sender, EventArgs e)
    {
        //检测用户登陆
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }


        if (!Page.IsPostBack)
        {
            //1:显示之前上传的图片
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                imageid = System_object.我要替换字符串内容(Request.QueryString["id"].ToString());



                string articleid_view = null;
                articleid_view += "<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r";


                //打开数据连接
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();

                // Both lookups pass their values as command parameters.
                Lt_SqlCommand = new SqlCommand("select * from Lt_upphoto_image where imageid=@imageid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@imageid", imageid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    // Each row adds the image with its caption, then a delete link carrying the
                    // row's id as od. image_path and image_text are written as read.
                    articleid_view = articleid_view + "<tr><td align=\"center\"><img src=\"" + sql数据读取Reader["image_path"].ToString() + "\" /><br />" + sql数据读取Reader["image_text"].ToString() + "</td></tr>\r";
                    articleid_view = articleid_view + "<tr><td align=\"center\" height=\"30\"><a href=\"uplist1.aspx?id=" + imageid + "&od=" + sql数据读取Reader["id"].ToString() + "\"><font color=\"#ff0000\">delete</font></a></td></tr>\r";
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();


                //关闭数据连接
                Conn.Close();
                Conn = null;

                articleid_view += "</table>\r";
                Literal1.Text = articleid_view;

            }

            //2:删除图片

            if (Request.QueryString["id"] != "" && Request.QueryString["od"] != "" && Request.QueryString["id"] != null && Request.QueryString["od"] != null)
            {

                // The od value goes through 我要替换字符串内容 like id, then into the lookup by row id.
                string od124 = System_object.我要替换字符串内容(Request.QueryString["od"].ToString());



                //打开数据连接
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();

                Lt_SqlCommand = new SqlCommand("select * from Lt_upphoto_image where id=@id", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@id", od124);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    string siteRoot = Server.MapPath("~/");
                    // The file path is the mapped site root plus image_path as stored, and
                    // IsInsideFolder resolves it before any delete.
                    string imageFile = siteRoot + sql数据读取Reader["image_path"].ToString();
                    if (IsInsideFolder(siteRoot, imageFile))
                    {
                        System_object.DeleteFile(imageFile);
                    }
                    // The row is deleted whether or not the file was removed, using the id read
                    // back from the row.
                    Conn_class.执行sql语句("delete from Lt_upphoto_image where id=" + sql数据读取Reader["id"].ToString() + "");
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();


                //关闭数据连接
                Conn.Close();
                Conn = null;

                // Waits half a second on the request thread before the redirect.
                Thread.Sleep(500);//暂停500毫秒


                // Redirects to the listing without od, so refreshing the resulting page does not
                // repeat the delete.
                Response.Redirect("uplist1.aspx?id=" + imageid + "");
            }

        }
    }


    //判断文件路径是否位于指定目录之内
    private static bool IsInsideFolder(string baseFolder, string filePath)
    {
        // GetFullPath resolves '.' and '..' segments before the prefix test. The root gets a
        // trailing separator so that a sibling such as C:\site2 is not taken as inside C:\site.
        // For example, root C:\site\ and path C:\site\..\other\a.jpg resolve to C:\other\a.jpg,
        // which gives false. The comparison ignores case.
        try
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(filePath);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            // Any exception from path resolution, such as one caused by invalid characters, counts
            // as outside the folder.
            return false;
        }
    }

    //检测用户栏目权限
    protected bool checkedUlogin()
    {
        bool check = false;

        // A missing session entry converts to an empty string, so both missing and empty mean not
        // logged in.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            check = false;
        }
        else
        {
            check = true;

        }
        return check;
    }

}
