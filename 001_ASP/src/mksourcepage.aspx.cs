/*
 * Regenerates the site's static HTML pages for the source listings for a logged-in admin.
 * Page_Load first checks the session, then writes the paged list of all sources, the pages for
 * each second-level class, and the pages for each top-level catalog. Each generator counts rows in
 * Lt_source_data, turns the count into a page total using the source_class_pageItems app setting,
 * and passes one dynamic /publish URL and one ~/html/ file path per page to MakeHtmlFile. The
 * Conn, Lt_SqlCommand and reader fields are shared by these methods, and each call replaces them.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Configuration;
using System.Web.UI.MobileControls;

public partial class admin_mksourcepage : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Opened again by each generator method and closed before its page loop, so no connection is
    /// held while files are written.
    /// </summary>
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    protected Literal Literal1;
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect(string) ends the response, so nothing below runs for a session with no
        // login.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        if (!Page.IsPostBack)
        {
            // The timeout is in seconds, so this allows 30 minutes, since each generated page is a
            // separate request plus periodic sleeps.
            Server.ScriptTimeout = 1800;
            makeSources();
            SqlConnection connt = new SqlConnection(Conn_class.Return_Conn());
            connt.Open();
            // The outer reader stays open for the whole loop, which is why the nested child query
            // below opens a second connection rather than reusing connt.
            SqlCommand sqlcomt = new SqlCommand("select * from Lt_source_class where parentid=0", connt);
            SqlDataReader sqldataort = sqlcomt.ExecuteReader();
            while (sqldataort.Read())
            {
                SqlConnection connt_cls = new SqlConnection(Conn_class.Return_Conn());
                connt_cls.Open();
                SqlCommand sqlcomt_cls = new SqlCommand("select * from Lt_source_class where parentid=@parentid", connt_cls);
                sqlcomt_cls.Parameters.AddWithValue("@parentid", sqldataort["classid"].ToString().Trim());
                SqlDataReader sqldataort_cls = sqlcomt_cls.ExecuteReader();
                while (sqldataort_cls.Read())
                {
                    // Each child class of the current top-level row gets its own page set before
                    // its parent's catalog pages are built.
                    makeSourceClass(sqldataort_cls["classid"].ToString().Trim());
                }
                sqldataort_cls.Close();
                sqlcomt_cls.Dispose();
                connt_cls.Close();
                connt_cls = null;

                // The catalog count covers this top-level id and its direct children, so it is
                // built after the children's pages.
                makeSourceCatalog(sqldataort["classid"].ToString().Trim());
            }
            sqldataort.Close();
            sqlcomt.Dispose();
            connt.Close();
            connt = null;
            // Each generator catches its own exceptions, so this text appears once the loops
            // finish, even if some pages were not written.
            Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }
	/// <summary>
	///  生成分页网站文件
	/// </summary>
    protected void makeSources()
    {
        try
        {
            int pageitem;
            int totalpage;
            int pages;
            string weburl = "http://" + Request.ServerVariables["SERVER_NAME"];
            string url;
            string webpath;
            pageitem = System.Convert.ToInt32(ConfigurationManager.AppSettings["source_class_pageItems"].ToString());
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand lt_sqlcommand = new SqlCommand("select count(sourceid) as totalNo from Lt_source_data", Conn);
            SqlDataReader lt_sqldatareader = lt_sqlcommand.ExecuteReader();
            if (lt_sqldatareader.Read())
            {
                totalpage = int.Parse(lt_sqldatareader["totalNo"].ToString());
            }
            else
            {
                totalpage = 0;
            }
            lt_sqldatareader.Close();
            lt_sqlcommand.Dispose();
            Conn.Close();
            // Ceiling division, for example 45 rows with 20 per page gives 45 / 20 + 1 = 3 pages,
            // while 40 rows gives exactly 2, and 0 rows gives 0 pages with no files written.
            if (totalpage % pageitem == 0)
            {
                pages = totalpage / pageitem;
            }
            else
            {
                pages = totalpage / pageitem + 1;
            }
            for (int page_i = 1; page_i <= pages; page_i++)
            {
                url = "/publish/sources.aspx?page=" + page_i + "";
                webpath = Server.MapPath("~/html/") + "sources_" + page_i + ".html";
                // Page numbers start at 1, so file names run sources_1.html through
                // sources_N.html.
                System_object.MakeHtmlFile(weburl + url, webpath );
                // Pauses two seconds after pages 20, 40, 60 and so on, which spaces out the
                // requests during a long run.
                if (page_i > 2)
                {
                    if (page_i % 20 == 0)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }
        }
        catch (Exception)
        {

        }
    }
	/// <summary>
	///  生成指定的栏目文件
	/// </summary>
    protected void makeSourceCatalog(string catalogid)
    {
        try
        {
            int pageitem;
            int totalpage;
            int pages;
            string weburl = "http://" + Request.ServerVariables["SERVER_NAME"];
            string url;
            string webpath;
            pageitem = System.Convert.ToInt32(ConfigurationManager.AppSettings["source_class_pageItems"].ToString());
            string strcata;
            // Starts the IN list with a literal 0 so the list is never empty; the child ids and
            // the catalog id are added as parameters, not as text.
            strcata = "0,";
            List<string> subclassids = new List<string>();
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_source_class where parentid=@parentid", Conn);
            Lt_SqlCommand.Parameters.AddWithValue("@parentid", catalogid);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                subclassids.Add(sql数据读取Reader["classid"].ToString().Trim());
                // Each child gets a numbered placeholder matching its index in subclassids, for
                // example two children give "0,@classid0,@classid1,@catalogid" once the catalog id
                // is appended.
                strcata += "@classid" + (subclassids.Count - 1) + ",";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            strcata = strcata + "@catalogid";
            
            SqlCommand lt_sqlcommand = new SqlCommand("select count(sourceid) as totalNo from Lt_source_data where classid in("+strcata+")", Conn);
            // Binds values in the same order the placeholders were numbered, so @classidN receives
            // subclassids[N].
            for (int cls_i = 0; cls_i < subclassids.Count; cls_i++)
            {
                lt_sqlcommand.Parameters.AddWithValue("@classid" + cls_i, subclassids[cls_i]);
            }
            lt_sqlcommand.Parameters.AddWithValue("@catalogid", catalogid);
            SqlDataReader lt_sqldatareader = lt_sqlcommand.ExecuteReader();
            if (lt_sqldatareader.Read())
            {
                totalpage = int.Parse(lt_sqldatareader["totalNo"].ToString());
            }
            else
            {
                totalpage = 0;
            }
            lt_sqldatareader.Close();
            lt_sqlcommand.Dispose();
            Conn.Close();
            // Same ceiling division as makeSources, applied to the rows under this catalog and its
            // direct children.
            if (totalpage % pageitem == 0)
            {
                pages = totalpage / pageitem;
            }
            else
            {
                pages = totalpage / pageitem + 1;
            }
            Conn.Close();
            Conn = null;
            for (int page_i = 1; page_i <= pages; page_i++)
            {
                url = "/publish/source_catalog.aspx?id=" + catalogid + "&page=" + page_i + "";
                // The catalog id and page number are both in the file name, for example id 5, page
                // 2 gives source_catalog_5_2.html.
                webpath = Server.MapPath("~/html/")+"source_catalog_" + catalogid + "_" + page_i + ".html";
                System_object.MakeHtmlFile(weburl + url, webpath );
                if (page_i > 2)
                {
                    if (page_i % 20 == 0)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }
        }
        catch (Exception)
        {

        }
    }
	/// <summary>
	///  生成指定的栏目文件
	/// </summary>
    protected void makeSourceClass(string classid)
    {
        try
        {
            int pageitem;
            int totalpage;
            int pages;
            string weburl = "http://" + Request.ServerVariables["SERVER_NAME"];
            string url;
            string webpath;
            pageitem = System.Convert.ToInt32(ConfigurationManager.AppSettings["source_class_pageItems"].ToString());
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // Counts only rows whose classid equals this class exactly; descendants are not
            // included here, unlike makeSourceCatalog.
            SqlCommand lt_sqlcommand = new SqlCommand("select count(sourceid) as totalNo from Lt_source_data where classid=@classid", Conn);
            lt_sqlcommand.Parameters.AddWithValue("@classid", classid);
            SqlDataReader lt_sqldatareader = lt_sqlcommand.ExecuteReader();
            if (lt_sqldatareader.Read())
            {
                totalpage = int.Parse(lt_sqldatareader["totalNo"].ToString());
            }
            else
            {
                totalpage = 0;
            }
            lt_sqldatareader.Close();
            lt_sqlcommand.Dispose();
            Conn.Close();
            if (totalpage % pageitem == 0)
            {
                pages = totalpage / pageitem;
            }
            else
            {
                pages = totalpage / pageitem + 1;
            }
            for (int page_i = 1; page_i <= pages; page_i++)
            {
                url = "/publish/source_class.aspx?id=" + classid + "&page=" + page_i + "";
                // Named source_class_{classid}_{page}.html, in a separate namespace from the
                // catalog files, even when the same id is used.
                webpath = Server.MapPath("~/html/") + "source_class_" + classid + "_" + page_i + ".html";
                System_object.MakeHtmlFile(weburl + url, webpath );
                if (page_i > 2)
                {
                    if (page_i % 20 == 0)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }
        }
        catch (Exception)
        {

        }
    }
    protected bool checkedUlogin()
    {
        bool isChecked = false;
        // Convert.ToString returns an empty string for a null object, so a missing session entry
        // fails the check through the "" comparison.
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            isChecked = false;
        }
        else
        {
            isChecked = true;
        }

        return isChecked;
    }
}
