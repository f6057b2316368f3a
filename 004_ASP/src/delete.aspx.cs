/*
 * Deletes one resource, given by the id query value, together with its files. Those files are the
 * two image paths on its Lt_source_data row, its generated html/source_{id}.html page and every
 * image listed in Lt_upload_image under the row's imageid. Files are removed first, while the row
 * can still be read. Then the row itself is deleted and the admin is sent back to the resource
 * list for the row's classid. Without an id the request goes to source_cls.aspx instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
public partial class admin_source_delete : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    //声明一个SQL查询语句为反回读取值类型的sql数据读取...的类
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    //删除
    //声明一个存储栏目ID的变量
    public string classid;
    //声明一个存储图片ID的变量
    public string imageid;
    //声明一个存储资源ID的变量
    public string sourceid;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        if (!this.Page.IsPostBack)
        {
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                //从变量池取得当前资源的行ID编号
                sourceid = System_object.Check_Integer(Request.QueryString["id"]);
                //查询资源数据表中当前资源id的信息用于删除操作
                Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_source_data where sourceid=@sourceid", Conn_);
                Lt_SqlCommand_.Parameters.AddWithValue("@sourceid", (object)sourceid ?? DBNull.Value);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                // If no row matches, classid and imageid stay null: the image-library step is
                // skipped, the delete still runs and the redirect carries an empty classid.
                if (sql数据读取Reader_.Read())
                {
                    classid = sql数据读取Reader_["classid"].ToString().Trim();
                    //删除资源表中改资源数据保存路径下的图片
                    string source_image1 = sql数据读取Reader_["source_image1"].ToString().Trim();
                    // The first image is kept when StrIndexOf reports source_demo.gif in its path;
                    // the second image is deleted in every case.
                    if (!System_object.StrIndexOf(source_image1, "source_demo.gif")) System_object.DeleteFile(Server.MapPath("~/") + source_image1);
                    string source_image2 = sql数据读取Reader_["source_image2"].ToString().Trim();
                    System_object.DeleteFile(Server.MapPath("~/") + source_image2);
                    //从匹配到的这个资源ID行记录里存储得到图片库ID
                    imageid = sql数据读取Reader_["imageid"].ToString().Trim();
                    //删除该资源对应的生成的HTML文件
                    System_object.DeleteFile(Server.MapPath("~/html/") + "source_" + sourceid + ".html");

                }
                // The reader is closed before the next command is built, because one connection
                // serves only one open reader at a time.
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                //删除图片库
                if (imageid != "" && imageid != null)
                {
                    Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_upload_image where imageid=@imageid", Conn_);
                    Lt_SqlCommand_.Parameters.AddWithValue("@imageid", imageid);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    // One imageid can list several rows, and each stored image_path is deleted
                    // relative to the site root.
                    while (sql数据读取Reader_.Read())
                    {
                        System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader_["image_path"].ToString().Trim());
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                }
                // The connection is closed before the row delete, which goes last because the file
                // paths and classid were read from that row.
                Conn_.Close();
                Conn_ = null;
                //删除资源表中的匹配行记录
                Conn_class.执行sql语句("delete from Lt_source_data where sourceid=" + sourceid + "");
                System.Threading.Thread.Sleep(1000);
                Response.Redirect("source_list.aspx?classid=" + classid + "");
            }
            else
            {
                Response.Redirect("source_cls.aspx");
            }
        }
    }
    protected bool checkedUlogin()
    {
        bool isLogin = false;
        // Logged in exactly when the session value Adm_EvvobexLoginID converts to non-empty text;
        // a missing value converts to an empty string.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            isLogin = false;
        }
        else
        {
            isLogin = true;
        }
        return isLogin;
    }
}
