/*
 * Deletes one video row given by id. First it removes from disk the row's two image files, its
 * generated page under ~/html/ and every file in its image group, then it returns the user to the
 * video list of the row's category. All reads share the connection Conn_, and each reader is
 * closed before the next command runs on it. The row delete goes through Conn_class.执行sql语句 after
 * Conn_ is closed. A request without an id is sent to video_cls.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public partial class admin_video_delete : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// classid and imageid are set only when the row exists. Otherwise imageid stays null, the
    /// image-group query is skipped, and the redirect carries an empty classid.
    /// </summary>
    public string classid;
    public string imageid;
    public string sourceid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        if (!Page.IsPostBack)
        {
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                sourceid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                //删缩略图
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_data where sourceid=" + sourceid + "", Conn_);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                if (sql数据读取Reader_.Read())
                {
                    classid = sql数据读取Reader_["classid"].ToString().Trim();
                    //删图片
                    string image1 = sql数据读取Reader_["source_image1"].ToString().Trim();
                    System_object.DeleteFile(Server.MapPath("~/") + image1);
                    string image2 = sql数据读取Reader_["source_image2"].ToString().Trim();
                    System_object.DeleteFile(Server.MapPath("~/") + image2);
                    imageid = sql数据读取Reader_["imageid"].ToString().Trim();
                    //删html文件
                    System_object.DeleteFile(Server.MapPath("~/html/") + "video_" + sourceid + ".html");
                }
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                //删图片组
                if (imageid != "" && imageid != null)
                {
                    // Reusing Conn_ works because the first reader was closed above. The preceding
                    // check skips this query when no row was found or the row held no image group
                    // id.
                    Lt_SqlCommand_ = new SqlCommand("select * from Lt_upload_image where imageid=" + imageid + "", Conn_);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read())
                    {
                        System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader_["image_path"].ToString().Trim());
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                }
                Conn_.Close();
                Conn_ = null;
                // The row itself is removed last, after its file paths have been read.
                Conn_class.执行sql语句("delete from Lt_video_data where sourceid=" + sourceid + "");
                System.Threading.Thread.Sleep(1000);
                Response.Redirect("video_list.aspx?classid=" + classid + "");
            }
            else
            {
                Response.Redirect("video_cls.aspx");
            }
        }
    }
    /// <summary>
    /// Any non-empty admin login id in the session counts as logged in, the same test as in
    /// video_class.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool return_true = false;
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            return_true = false;
        }
        else
        {
            return_true = true;
        }
        return return_true;
    }
}
