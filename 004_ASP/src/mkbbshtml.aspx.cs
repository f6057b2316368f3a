/*
 * Regenerates a static HTML page for every row of Lt_bbs_data. For each post it requests
 * /publish/title.aspx on the same server name and has SysClass.MakeHtmlFile write the result to
 * ~/html/title_<bbsid>.html. Only a session that holds an admin login ID may run it, and the work
 * happens on the first GET only, not on postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public partial class admin_mkbbshtml : System.Web.UI.Page
{

    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        if (!this.Page.IsPostBack)
        {
            // ScriptTimeout is in seconds, so 0x708 gives the request 1800 seconds to work through
            // every row.
            Server.ScriptTimeout = (0x708);
            string indexUrl = ("http://" + Request.ServerVariables["SERVER_NAME"]);
            string urlpach = null;
            string pach = null;
            int intCount = 0;
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_data", Conn);
            SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {

                string id = sql数据读取Reader["bbsid"].ToString().Trim();
                pach = null;

                // intCount counts pages written; after every 20th page (counts 20, 40, and so on)
                // the thread sleeps 0x7d0 ms, which is two seconds, to space out the requests to
                // the site.
                intCount++;
                urlpach = "/publish/title.aspx?id=" + id + "";
                pach = Server.MapPath("~/html/") + "title_" + id + ".html";
                System_object.MakeHtmlFile((indexUrl + urlpach), pach);
                if (intCount > 0 && intCount % 20 == 0)
                {
                    System.Threading.Thread.Sleep((0x7d0));
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }

    /// <summary>
    /// A login counts as present when the session value converts to a non-empty string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool blag = false;
        if ((Convert.ToString(Session["Adm_EvvobexLoginID"]) == null) || (Convert.ToString(Session["Adm_EvvobexLoginID"]) == ""))
        {
            blag = false;
        }
        else
        {
            blag = true;
        }
        return blag;
    }
}
