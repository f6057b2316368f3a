/*
 * Regenerates the static article list pages for a logged-in admin. Page_Load reads every article
 * class and calls makeArticleClass once per class. That method writes the all-articles page and
 * then one page per screen of the class's articles, each by passing a live publish URL and a
 * target file under html/ to SysClass.MakeHtmlFile. An exception inside one class sets the shared
 * genFailed flag instead of stopping the run, so the other classes are still processed and the
 * final message reports the failure.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_mkarticlepage : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    /// <summary>
    /// Set by makeArticleClass on any exception and never reset during the request; Page_Load reads
    /// it once to choose the closing message.
    /// </summary>
    private bool genFailed = false;


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        if (!Page.IsPostBack)
        {
            Server.ScriptTimeout = 1800;
            System.Data.SqlClient.SqlConnection Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            System.Data.SqlClient.SqlCommand Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_article_class", Conn_);
            System.Data.SqlClient.SqlDataReader sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                makeArticleClass(sql数据读取Reader_["classid"].ToString().Trim());
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
            Literal1.Text = genFailed ? "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>failed: some pages were not generated.</strong>" : "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }

    }
    protected void makeArticleClass(string classid)
    {
        try
        {
            int pagesize, counts;
            int page;
            string Host_https_www = "http://" + Request.ServerVariables["SERVER_NAME"];
            string url = null;
            string filepath = null;
            url = "/publish/articles.aspx";
            filepath = Server.MapPath("~/html/") + "articles.html";
            // articles.html is rewritten on every call, so with N classes it is generated N times.
            System_object.MakeHtmlFile(Host_https_www + url, filepath);
            // The page size comes from the article_class_pageItems app setting. A missing or
            // non-numeric value throws here, and zero throws in the division below; either marks
            // the run as failed for this class.
            pagesize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["article_class_pageItems"].ToString());
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            System.Data.SqlClient.SqlCommand Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select count(articleid) as totalNo from Lt_article_data where classid=" + classid + "", Conn);
            System.Data.SqlClient.SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.Read())
            {

                counts = int.Parse(sql数据读取Reader["totalNo"].ToString());
            }
            else
            {
                counts = 0;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The page count is counts divided by pagesize, rounded up. At 20 per page, 45
            // articles give 2 full pages plus 1, so 3; 40 give exactly 2; 0 give no class pages.
            if ((counts % pagesize) == 0)
            {
                page = counts / pagesize;
            }
            else
            {
                page = counts / pagesize + 1;
            }
            for (int i = 1; i <= page; i++)
            {

                url = "/publish/article_class.aspx?id=" + classid + "&page=" + i + "";
                filepath = Server.MapPath("~/html/") + "article_class_" + classid + "_" + i + ".html";
                System_object.MakeHtmlFile(Host_https_www + url, filepath);

            }
        }
        catch (Exception)
        {
            genFailed = true;
        }

    }
    protected bool checkedUlogin()
    {
        bool AdminLoginEdition = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            AdminLoginEdition = false;
        }
        else
        {
            AdminLoginEdition = true;
        }
        return AdminLoginEdition;


    }
}
