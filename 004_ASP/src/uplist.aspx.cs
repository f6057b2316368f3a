/*
 * Lists and deletes the uploaded images of one imageid, for a signed-in admin. With an id query
 * value, it renders every Lt_upload_image row of that imageid as an image plus a delete link that
 * carries the row's id as od. When od is also present, it deletes that row's file and record and
 * then redirects back to the list without od, so the delete does not repeat on reload.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_uplist : System.Web.UI.Page
{
    //class-----------
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;

    public string imageid;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin()==false)//没有登录
        {
            Response.Redirect("login.aspx");
        }
        if (this.Page.IsPostBack == false)
        {
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // The same imageid feeds the parameterized query and the links built below.
                imageid = System_object.我要替换字符串内容(Request.QueryString["id"].ToString());

                string shows;
                shows = null;
                shows += "<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r";
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_upload_image where imageid=@imageid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@imageid", imageid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {                    
                    // image_path serves as the img src as stored. In the delete branch, it is
                    // joined to the physical path of the site root to find the file.
                    shows += "<tr><td align=\"center\"><img src=\"" + sql数据读取Reader["image_path"].ToString() + "\" /></td></tr>\r";

                    shows += "<tr><td align=\"center\" height=\"30\"><a href=\"uplist.aspx?id=" + imageid + "&od=" + sql数据读取Reader["id"].ToString() + "\"><font color=\"#ff0000\">delete</font></a></td></tr>\r";
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();Conn = null;
                shows += "</table>\r";
                
                Literal1.Text = shows;
            }

            
            // This check runs after the listing, so a delete request also builds Literal1, but the
            // redirect below discards that output.
            if (Request.QueryString["id"] != "" && Request.QueryString["od"] != "" && Request.QueryString["id"] != null && Request.QueryString["od"] != null)
            {
                string ods = System_object.我要替换字符串内容(Request.QueryString["od"].ToString());

                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_upload_image where id=@id", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@id", ods);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    // The file is removed first, and then the row is deleted by the id read back
                    // from the database rather than by the od value.
                    System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["image_path"].ToString());
                    Conn_class.执行sql语句("delete from Lt_upload_image where id=" + sql数据读取Reader["id"].ToString() + "");                    
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();Conn = null;

                System.Threading.Thread.Sleep(500);//暂停0.5秒
                Response.Redirect("uplist.aspx?id=" + imageid + "");
            }
        }
    }
    //检查是否登录
    protected bool checkedUlogin()
    {
        bool selfOK = false;
        // A missing session value becomes an empty string here, so the result is true only when
        // Adm_LantLoginID is non-empty.
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            selfOK = false;
        }
        else
        {
            selfOK = true;
        }
        return selfOK;
    }
}
