/*
 * Regenerates the static HTML pages of the video section for a signed-in admin. Page_Load first
 * writes every page of the full video list. It then walks each top-level class (parentid 0) and
 * writes the pages of each child class before the pages of the class itself. Each generator counts
 * its videos, turns the count into a page count, and passes one absolute URL and one ~/html/ file
 * path per page to MakeHtmlFile. The generators share the page's Conn, command and reader fields
 * and the genFailed flag, which any of them sets when it throws and which decides the closing
 * message.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Threading;

public partial class admin_mkvideopage : System.Web.UI.Page
{
    //class-----------
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    private bool genFailed = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin()==false)//没有登录
        {
            Response.Redirect("login.aspx");           
        }
        
        if (this.Page.IsPostBack == false)
        { 
            // ScriptTimeout is in seconds, so the request may run for up to 30 minutes to cover
            // the many page writes and pauses.
            Server.ScriptTimeout = 1800;//执行时间
            
            makeVideos();//视频列表

            //视频分类
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // Conn, Lt_SqlCommand and the reader here are locals that hide the page fields of the
            // same names. The generators can therefore reassign those fields without touching the
            // reader this loop is walking.
            SqlCommand Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where parentid=0", Conn);
            SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {        
                //二级
                SqlConnection Conns = new SqlConnection(Conn_class.Return_Conn());
                // A second connection is opened for each top-level class because the outer reader
                // keeps Conn busy until it is closed.
                Conns.Open();
                SqlCommand Lt_SqlCommands = new SqlCommand("select * from Lt_video_class where parentid=" + sql数据读取Reader["classid"].ToString().Trim() + "", Conns);
                SqlDataReader sql数据读取Readers = Lt_SqlCommands.ExecuteReader();
                while (sql数据读取Readers.Read())
                {
                    // Each child class is generated on its own; if one throws, it sets genFailed
                    // and the loop goes on with the next.
                    makeVideoClass(sql数据读取Readers["classid"].ToString().Trim());//分类页面生成

                }
                sql数据读取Readers.Close(); Lt_SqlCommands.Dispose(); Conns.Close(); Conns = null;
                //一级
                makeVideoCatalog(sql数据读取Reader["classid"].ToString().Trim());//栏目页面生成
                
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();Conn = null;
                      

            // One failure in any generator turns the whole message to failed. The other generators
            // still run, because each catches its own exceptions.
            Literal1.Text = genFailed ? "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>failed: some pages were not generated.</strong>" : "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }
    //视频列表
    protected void makeVideos()
    {
        try
        {
            int pageItems;//每页显示的条数
            int totalNo;//总的记录数
            int totalPage;//总页数             
          

            string urlpath = "http://" + Request.ServerVariables["SERVER_NAME"];
            string urlpath1 = null;//请求地址
            string filepath = null;//生成文件地址

                      
            // The page size comes from the video_class_pageItems app setting. A missing or
            // non-numeric value throws, and the catch below records it as a failure.
            pageItems = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["video_class_pageItems"].ToString());//显示条数

            Conn = new SqlConnection(Conn_class.Return_Conn());//记录页数
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.Read())
            {
                totalNo = int.Parse(sql数据读取Reader["totalNo"].ToString());
            }
            else
            {
                totalNo = 0;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();Conn.Close();

            // Rounds the page count up. With 20 per page, 45 videos give 45 % 20 = 5, so 45 / 20 +
            // 1 = 3 pages. 40 videos give exactly 2 pages, and 0 give none, so the loop writes
            // nothing. A pageItems of 0 throws here.
            if (totalNo % pageItems == 0)
            {
                totalPage = totalNo / pageItems;
            }
            else
            {
                totalPage = totalNo / pageItems + 1;
            }
                        
            for (int i = 1; i <= totalPage; i++)
            {
                urlpath1 = "/publish/videos.aspx?page=" + i + "";

                filepath = Server.MapPath("~/html/") + "videos_" + i.ToString() + ".html";
                System_object.MakeHtmlFile(urlpath + urlpath1, filepath);//生成文件
                // Pauses two seconds after every twentieth page (20, 40, 60, ...).
                if (i > 2)
                {
                    if (i % 20 == 0)
                    {
                        Thread.Sleep(2000);//暂停2秒
                    }
                }
            }
        }
        catch (Exception ex){ genFailed = true; }
    }
    //栏目视频生成
    protected void makeVideoCatalog(string catalogid)
    {
        try
        {
            int pageItems;//每页显示的条数
            int totalNo;//总的记录数
            int totalPage;//总页数 
            string strCatalog;

            string urlpath = "http://" + Request.ServerVariables["SERVER_NAME"];
            string urlpath1 = null;//请求地址
            string filepath = null;//生成文件地址

                                  
            pageItems = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["video_class_pageItems"].ToString());//显示条数

            // The IN list holds 0, then the direct children of the catalog, then the catalog
            // itself: catalog 5 with children 7 and 9 gives "0,7,9,5". Only one level of children
            // is included.
            strCatalog = "0,";            
            Conn = new SqlConnection(Conn_class.Return_Conn());//查询子目录视频
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where parentid=" + catalogid + "", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                strCatalog += sql数据读取Reader["classid"].ToString().Trim() + ",";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            strCatalog += catalogid;

            //查询记录页数
            Lt_SqlCommand = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data where classid in(" + strCatalog + ")", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.Read())
            {
                totalNo = int.Parse(sql数据读取Reader["totalNo"].ToString());
            }
            else
            {
                totalNo = 0;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose(); Conn.Close();

            if (totalNo % pageItems == 0)
            {
                totalPage = totalNo / pageItems;
            }
            else
            {
                totalPage = totalNo / pageItems + 1;
            }

            Conn.Close(); Conn = null;

            for (int i = 1; i <= totalPage; i++)
            {
                // Catalog pages are named by catalog and page number, so catalog 5, page 2 becomes
                // video_catalog_5_2.html.
                urlpath1 = "/publish/video_catalog.aspx?id=" + catalogid + "&page="+i+"";

                filepath = Server.MapPath("~/html/") + "video_catalog_" + catalogid + "_" + i.ToString() + ".html";
                System_object.MakeHtmlFile(urlpath + urlpath1, filepath);//生成文件

                if (i > 2)
                {
                    if (i % 20 == 0)
                    {
                        Thread.Sleep(2000);//暂停2秒
                    }
                }
            }
        }
        catch (Exception ex) { genFailed = true; }
    }
    //分类视频生成
    protected void makeVideoClass(string classid)
    {
        try
        {
            int pageItems;//每页显示的条数
            int totalNo;//总的记录数
            int totalPage;//总页数             

            string urlpath = "http://" + Request.ServerVariables["SERVER_NAME"];
            string urlpath1 = null;//请求地址
            string filepath = null;//生成文件地址


            pageItems = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["video_class_pageItems"].ToString());//显示条数

            Conn = new SqlConnection(Conn_class.Return_Conn());//记录
            Conn.Open();
            // Only videos filed directly under this class are counted, unlike the child-inclusive
            // count in makeVideoCatalog.
            Lt_SqlCommand = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data where classid=" + classid + "", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.Read())
            {
                totalNo = int.Parse(sql数据读取Reader["totalNo"].ToString());
            }
            else
            {
                totalNo = 0;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose(); Conn.Close();

            if (totalNo % pageItems == 0)
            {
                totalPage = totalNo / pageItems;
            }
            else
            {
                totalPage = totalNo / pageItems + 1;
            }
            
            for (int i = 1; i <= totalPage; i++)
            {
                urlpath1 = "/publish/video_class.aspx?id=" + classid + "&page=" + i + "";

                filepath = Server.MapPath("~/html/") + "video_class_" + classid + "_" + i.ToString() + ".html";
                System_object.MakeHtmlFile(urlpath + urlpath1, filepath);//生成文件

                if (i > 2)
                {
                    if (i % 20 == 0)
                    {
                        Thread.Sleep(2000);//暂停2秒
                    }
                }
            }

            // A further two-second pause follows every class, so these pauses add up across all
            // child classes.
            Thread.Sleep(2000);//暂停2秒
        }
        catch (Exception ex) { genFailed = true; }
    }
    //检查是否登录
    protected bool checkedUlogin()
    {
        bool selfOK = false;
        // A missing session value converts to an empty string, so the result is true only for a
        // non-empty Adm_LantLoginID.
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
