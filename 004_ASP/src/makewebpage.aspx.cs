/*
 * Regenerates the site's static HTML pages from their dynamic publish pages, for a logged-in admin
 * on the first request. Each Lt_website row whose file_name fails the StrIndexOf ".aspx" test
 * yields a web.aspx?id=classid URL and a target file named by file_name1 under the site root.
 * After that loop, a fixed list of publish pages (home, products, videos, articles, photos, help,
 * sources) is written to default.html and to files under html. Every file goes through
 * System_object.MakeHtmlFile, with a full URL built from the request's server name.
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

public partial class admin_makewebpage : System.Web.UI.Page
{
	
	/// <summary>
    /// Fields
    /// </summary>
	private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        if (!Page.IsPostBack)
        {
            // 60 * 30 seconds gives the request up to 30 minutes, because every generated page is
            // one MakeHtmlFile call within this single request.
            Server.ScriptTimeout = 60 * 30;//响应服务器超时时间设置
        
            // The host comes from SERVER_NAME with a fixed http scheme and no port. Every
            // generated URL therefore points at that name on the default HTTP port.
            string httpHost = "http://" + Request.ServerVariables["SERVER_NAME"];
            string urlId = null;
            string phySdir = null;
            string phyFilePath = null;
            int s = 0;

            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand sqlcmd = new SqlCommand("select * from Lt_website", Conn);
            SqlDataReader sql数据读取Reader = sqlcmd.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // This is reset for each row, so a path from an earlier row is never reused when
                // the current row is skipped.
                phyFilePath = null;
                s += 1;
                urlId = sql数据读取Reader["file_name"].ToString().Trim();


                // A row gets a URL and a target path only when StrIndexOf returns false for
                // file_name and ".aspx". Otherwise phyFilePath stays null and nothing is written
                // for that row.
                if (!System_object.StrIndexOf(urlId, ".aspx"))
                {
                    // classid is read as text and appended to the query string, so a classid of
                    // "12" gives /publish/web.aspx?id=12.
                    phySdir = "/publish/web.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "";
                    phyFilePath = Server.MapPath("~/") + sql数据读取Reader["file_name1"].ToString().Trim();

                }

                //保存静态HTML文件
                if (phyFilePath != null)
                {
                    System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化
                }
            }
            // The reader and connection are closed before the fixed pages are generated, so no
            // database connection is held during those calls.
            sql数据读取Reader.Close();
            sqlcmd.Dispose();



            
			Conn.Close(); Conn = null;

            //*新生成的首页静态页面

            phySdir = "/publish/default.aspx";
            // The home page goes directly into the site root as default.html, while the other
            // fixed pages go under html.
            phyFilePath = Server.MapPath("~/") + "default.html";//设置静态化页面存放的位置及静态化后文件名
            System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化




            phySdir = "/publish/products.aspx";
            phyFilePath = Server.MapPath("~/") + "/html/products_1.html";//设置静态化页面存放的位置及静态化后文件名
            System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化
			
			phySdir = "/publish/videos.aspx";
            phyFilePath = Server.MapPath("~/") + "/html/videos_1.html";//设置静态化页面存放的位置及静态化后文件名
            System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化
			
			phySdir = "/publish/articles.aspx";
            phyFilePath = Server.MapPath("~/") + "/html/articles.html";//设置静态化页面存放的位置及静态化后文件名
            System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化

            phySdir = "/publish/photos.aspx";
            phyFilePath = Server.MapPath("~/") + "/html/photos_1.html";//设置静态化页面存放的位置及静态化后文件名
            System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化
			
			phySdir = "/publish/help.aspx";
            phyFilePath = Server.MapPath("~/") + "/html/help.html";//设置静态化页面存放的位置及静态化后文件名
            System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化
			
			phySdir = "/publish/sources.aspx";
            phyFilePath = Server.MapPath("~/") + "/html/sources_1.html";//设置静态化页面存放的位置及静态化后文件名
            System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化

            // This text is set only after the last MakeHtmlFile call returns. An exception from
            // any earlier call ends the request before this line runs.
            Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }








    /******************************
    ** 检查用户是否登陆
    **************************************/
    protected bool checkedUlogin()
    {
        bool result = false;        //结果返回的值
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            result = false;
        }
        else
        {
            result = true;
        }
        return result;
    }
}
