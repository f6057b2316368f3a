/*
 * Regenerates a static HTML file for every article, for a logged-in admin. Each row of
 * Lt_article_data gives an article id. The page passes the live publish/article.aspx URL for that
 * id, on this server, and the target path html/article_<id>.html to SysClass.MakeHtmlFile. After
 * all rows it shows a success message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_mkarticlehtml : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        if (!Page.IsPostBack)
        {
            //make html limit time!
            Server.ScriptTimeout =1800;
            // The base URL is always plain http and uses the host name the request came in on;
            // SERVER_NAME carries no port.
            string Host_https_www = "http://" + Request.ServerVariables["SERVER_NAME"];
            string url = null;
            string filepath = null;
            int n = 0;
            System.Data.SqlClient.SqlConnection Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            System.Data.SqlClient.SqlCommand Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_article_data", Conn_);
            System.Data.SqlClient.SqlDataReader sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                filepath = null;
                n++;
                url = "/publish/article.aspx?id=" + sql数据读取Reader_["articleid"].ToString().Trim() + "";
                filepath = Server.MapPath("~/html/") + "article_" + sql数据读取Reader_["articleid"].ToString().Trim() + ".html";
                System_object.MakeHtmlFile(Host_https_www + url, filepath);
                // The loop pauses two seconds after every 20th article. For example, 65 articles
                // pause after articles 20, 40 and 60, six seconds in all.
                if ((n > 0) && (n % 20 == 0))
                {
                    System.Threading.Thread.Sleep(2000);
                }

            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
            Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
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
