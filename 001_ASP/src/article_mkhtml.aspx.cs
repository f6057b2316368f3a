/*
 * Regenerates a static HTML copy of every article. After the admin session check, a first
 * (non-postback) load opens one reader over all rows of Lt_article_data. For each articleid it
 * hands SysClass.MakeHtmlFile the public article URL on the current host and a matching target
 * path under ~/html/. The connection stays open for the whole loop, and the loop pauses every
 * twentieth row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


public partial class admin_article_mkhtml : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader_;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        if (this.Page.IsPostBack == false)
        {
            // Only the server name is used, so the URL always uses http and the default port,
            // however this request arrived.
            string baseUrl = "http://" + Request.ServerVariables["SERVER_NAME"];

            int rowsInc = 0;

            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_data", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();


            while (sql数据读取Reader_.Read())
            {
                rowsInc++;
                // The same trimmed articleid forms both the query string and the file name. For
                // example, id 57 pairs /publish/article.aspx?id=57 with ~/html/article_57.html.
                System_object.MakeHtmlFile(baseUrl + "/publish/article.aspx?id=" + sql数据读取Reader_["articleid"].ToString().Trim(), Server.MapPath("~/html/") + "article_" + sql数据读取Reader_["articleid"].ToString().Trim() + ".html");
                //处理资大数据的时候 需要暂停 否则服务器会卡死
                if (rowsInc % 20 == 0)
                {
                    // The counter is incremented before the test, so the one-second pause follows
                    // rows 20, 40, 60 and so on. With 45 rows it sleeps twice.
                    System.Threading.Thread.Sleep(1000);
                }
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;

            Response.Write("<br />&nbsp;success.");
        }
    }

    /// <summary>
    /// Returns true only when the admin login ID stored in session converts to a non-empty string.
    /// Page_Load sends every other visitor to login.aspx.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool loginState = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
            loginState = false;
        else
            loginState = true;
        return loginState;
    }
}
