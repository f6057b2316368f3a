/*
 * Deletes one photo for a signed-in admin. It checks the ptypeid and numeric id query values,
 * removes the photo's image files, its static page and its linked upload files, and then deletes
 * its data and comment rows before redirecting to the photo list for the same ptypeid.
 * ProductOldimage must run before the row deletes, because it reads the image paths and the
 * imageid from the Lt_photo_data row they remove.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Threading;

public partial class admin_delphoto : System.Web.UI.Page
{
    //class-----------
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the request here, so nothing below runs for a visitor with no
        // session login.
        if (checkedUlogin()==false)//没有登录
        {
            Response.Redirect("login.aspx");
        }
        
        if (this.Page.IsPostBack == false)
        {
            int photoNo;
            // Both values must be present and id must parse as an int, or the user is sent to the
            // site root and nothing is deleted. Only id is parsed; ptypeid is used only in the
            // closing redirect.
            if (Request.QueryString["ptypeid"] == "" || Request.QueryString["ptypeid"] == null || Request.QueryString["id"] == "" || Request.QueryString["id"] == null || !int.TryParse(Request.QueryString["id"].ToString().Trim(), out photoNo))
            {
                Response.Redirect("~/");
                return;
            }

            string ptypeid = Request.QueryString["ptypeid"].ToString().Trim();   
            // Rebuilding the id from the parsed int gives the SQL its plain form: a query value of
            // " 007" trims to "007", parses to 7 and is used as "7".
            string photoid = photoNo.ToString();      
            
            ProductOldimage(photoid);//删除原来的图片
            Conn_class.执行sql语句("delete from Lt_photo_data where photoid=" + photoid + ""); 
            Conn_class.执行sql语句("delete from Lt_photo_comments where photoid=" + photoid + "");              
           
            Thread.Sleep(500);//暂停0.5秒
            Response.Redirect("photo_list.aspx?ptypeid=" + ptypeid + "");
        }
    }
    //删除图片资源
    protected void ProductOldimage(string photoid)
    {
        // Any exception ends the file cleanup without reaching Page_Load, so the row deletes that
        // follow the call still run.
        try
        {
            string[] imgpath = new string[2];

            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select photoid,photo_image1,photo_image2 from Lt_photo_data where photoid=" + photoid + "", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            // When no row has this photoid, this step removes no files, and the next query's
            // subquery yields no imageid, so no upload files match either.
            if (sql数据读取Reader_.Read())
            {
                imgpath[0] = sql数据读取Reader_["photo_image1"].ToString().Trim();//多图删除
                imgpath[1] = sql数据读取Reader_["photo_image2"].ToString().Trim();
                System_object.DeleteFile(Server.MapPath("~/") + imgpath[0]);
                System_object.DeleteFile(Server.MapPath("~/") + imgpath[1]);
                
                System_object.DeleteFile(Server.MapPath("~/html/") + "photo_" + photoid + ".html");//删除静态页
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();

            Lt_SqlCommand_ = new SqlCommand("select * from Lt_upphoto_image where imageid=(select imageid from Lt_photo_data where photoid=" + photoid + ")", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader_["image_path"].ToString().Trim());

            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close(); Conn_ = null;            
        }
        catch (Exception ex){}
    }
    //检查是否登录
    protected bool checkedUlogin()
    {
        bool selfOK = false;
        // Convert.ToString turns a missing session value into an empty string, so any non-empty
        // Adm_LantLoginID counts as logged in.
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
