/*
 * Regenerates static HTML for every page of the photo listing and for every page of each photo
 * type's listing. Page_Load calls makephotos for photos.aspx, then reads each ptypeid from
 * Lt_photo_type and calls makephotoClass with it for photo_class.aspx. Both methods count photos,
 * divide by the photo_class_pageItems setting rounded up to get a page count, and pass each page
 * URL and target file to MakeHtmlFile. Any exception inside either method is caught there and sets
 * genFailed, which decides the message shown at the end.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_mkphotopage : System.Web.UI.Page
{
	
	/// <summary>
    /// Fields
    /// </summary>
	private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    /// <summary>
    /// This starts false on each request and is set to true only by the two catch blocks. Page_Load
    /// reads it after all generation calls have returned.
    /// </summary>
    private bool genFailed = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        if (!Page.IsPostBack)
        {
            // 1800 seconds, that is 30 minutes, for the whole batch in one request.
            Server.ScriptTimeout = 1800; //响应服务器超时时间设置

            // The all-photos listing is generated before any per-type listing.
            makephotos();
			

            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand sqlcmd = new SqlCommand("select * from Lt_photo_type", Conn);
            SqlDataReader sql数据读取Reader = sqlcmd.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // makephotoClass opens its own connection through the Conn field, while this loop
                // holds a local connection with an open reader, so the count queries never run on
                // the reader's connection. Each call has its own try block, so a failure for one
                // type does not stop the later types.
                makephotoClass(sql数据读取Reader["ptypeid"].ToString().Trim());
            }



            sql数据读取Reader.Close();
            sqlcmd.Dispose();

            Conn.Close(); Conn = null;
			
			

            // Shows the failure text if any batch threw an exception, and the success text
            // otherwise.
            Literal1.Text = genFailed ? "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>failed: some pages were not generated.</strong>" : "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
            
        }
		
	}

    /********************************************************************
    ** 批量化图片分页 (photos.aspx)
    ************************************************************************/
    protected void makephotos()
    {

        // Any exception, such as a missing photo_class_pageItems setting or a value of 0, stops
        // the remaining pages. Page_Load then shows a failure message.
        try
        {
            int ItemsPerPage, allcount, totalPage;
            string httpHost = "http://" + Request.ServerVariables["SERVER_NAME"];
            string phySdir = null;
            string phyFilePath = null;

            // The setting is read again on each call. A missing key throws on ToString and a
            // non-numeric value throws in ToInt32; both are caught below.
            ItemsPerPage = System.Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["photo_class_pageItems"].ToString());


            //*先得到总共有多少页,totalPage=?
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand sqlcmd = new SqlCommand("select count(photoid) as totalNo from Lt_photo_data", Conn);
            SqlDataReader sql数据读取Reader = sqlcmd.ExecuteReader();
            // A count query returns one row, so the else branch only guards against an empty
            // result.
            if (sql数据读取Reader.Read()) //读取记录
            {
                allcount = int.Parse(sql数据读取Reader["totalNo"].ToString());
            }
            else
            {
                allcount = 0;
            }
            
            sql数据读取Reader.Close();
            sqlcmd.Dispose();
            Conn.Close();
            // This is ceiling division. With 20 per page, 45 photos gives 45 % 20 = 5, so 45 / 20
            // + 1 = 3 pages; 40 photos gives exactly 2 pages; 0 photos gives 0 pages and the loop
            // writes nothing. An ItemsPerPage of 0 throws DivideByZeroException here.
            if ((allcount % ItemsPerPage) == 0)
            {
                totalPage = allcount / ItemsPerPage;
            }
            else
            {
                totalPage = (allcount / ItemsPerPage) + 1;
            }
            for (int s = 1; s <= totalPage; s++)
            {
                phySdir = "/publish/photos.aspx?page=" + s.ToString() + "";
                // Page s of photos.aspx is saved as html/photos_s.html, so page 3 becomes
                // photos_3.html.
                phyFilePath = Server.MapPath("~/html/") + "photos_" + s.ToString() + ".html";
                //保存静态HTML文件
                System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化

                // After pages 20, 40, 60 and so on, the loop pauses for 2 seconds, spacing out
                // page requests on long runs.
                if (s > 2)
                {
                    if ((s % 20) == 0)
                    {
                        System.Threading.Thread.Sleep(2000); //Thread.sleep方法让服务器暂停2秒 
                    }
                }

            }//for s
        }
        catch (Exception ex)
        {
            genFailed = true;
        }
    }


    /************************************************
    ** 批量化图片分类分页 (photo_class.aspx)
    **********************************************************************/
    protected void makephotoClass(string classid)
    {

        try
        {
            int ItemsPerPage, allcount, totalPage;
            string httpHost = "http://" + Request.ServerVariables["SERVER_NAME"];
            string phySdir = null;
            string phyFilePath = null;

            ItemsPerPage = System.Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["photo_class_pageItems"].ToString());


            //*先得到总共有多少页,totalPage=?
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // The type id is passed as a parameter, so only photos whose classid equals it are
            // counted.
            SqlCommand sqlcmd = new SqlCommand("select count(photoid) as totalNo from Lt_photo_data where classid=@classid", Conn);
            sqlcmd.Parameters.AddWithValue("@classid", classid);
            SqlDataReader sql数据读取Reader = sqlcmd.ExecuteReader();
            if (sql数据读取Reader.Read()) //读取记录
            {
                allcount = int.Parse(sql数据读取Reader["totalNo"].ToString());
            }
            else
            {
                allcount = 0;
            }
           
            sql数据读取Reader.Close();
            sqlcmd.Dispose();
            Conn.Close();
            // The same rounding as in makephotos: a type with 21 photos at 20 per page gets 2
            // pages, and a type with no photos gets none.
            if ((allcount % ItemsPerPage) == 0)
            {
                totalPage = allcount / ItemsPerPage;
            }
            else
            {
                totalPage = (allcount / ItemsPerPage) + 1;
            }
            for (int s = 1; s <= totalPage; s++)
            {
                // Both the query string and the file name embed the type id. Type 5, page 2 is
                // fetched from photo_class.aspx?id=5&page=2 and saved as
                // html/photo_class_5_2.html.
                phySdir = "/publish/photo_class.aspx?id=" + classid + "&page=" + s.ToString() + "";
                phyFilePath = Server.MapPath("~/html/") + "photo_class_" + classid + "_" + s.ToString() + ".html";
                //保存静态HTML文件
                System_object.MakeHtmlFile(httpHost + phySdir, phyFilePath);//自己定义的函数，静态化

                if (s > 2)
                {
                    if ((s % 20) == 0)
                    {
                        System.Threading.Thread.Sleep(2000); //Thread.sleep方法让服务器暂停2秒 
                    }
                }

            }//for s
        }
        catch (Exception ex)
        {
            // Only this type's remaining pages are skipped; Page_Load goes on with the next type.
            genFailed = true;
        }
    }





    //检查用户是否登陆

    protected bool checkedUlogin()
    {
        bool result = false;
        // A missing or empty Adm_EvvobexLoginID both become "" through Convert.ToString and count
        // as not logged in.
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
