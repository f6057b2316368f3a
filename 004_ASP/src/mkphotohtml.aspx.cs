/*
 * Regenerates a static HTML copy of every row in Lt_photo_data on the first load, after the admin
 * session check. For each photoid it builds the publish/photo.aspx URL on the current server name.
 * It passes that URL, with html/photo_<id>.html as the target, to MakeHtmlFile, then shows a
 * success line.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_mkphotohtml : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false) Response.Redirect("login.aspx");

        if (!IsPostBack)
        {
            //生成图片页面
            Server.ScriptTimeout = 1800;
            // The pages are fetched from this same host over http, using the SERVER_NAME of the
            // current request.
            string urlaaa = "http://" + Request.ServerVariables["SERVER_NAME"];
            string url2bbb = null;
            string temphtmlpathzzz = null;
            int jishu = 0;
            System.Data.SqlClient.SqlConnection objconn2 = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn()); objconn2.Open(); System.Data.SqlClient.SqlCommand SqlCommand2 = new System.Data.SqlClient.SqlCommand("select * from Lt_photo_data", objconn2); System.Data.SqlClient.SqlDataReader SqlDataReader2 = SqlCommand2.ExecuteReader();
            while (SqlDataReader2.Read())
            {
                temphtmlpathzzz = null;
                // jishu counts the rows processed. Every twentieth row adds a two-second pause,
                // for example after rows 20, 40 and 60.
                jishu++;
                url2bbb = "/publish/photo.aspx?id=" + SqlDataReader2["photoid"].ToString().Trim() + "";
                temphtmlpathzzz = Server.MapPath("~/html/") + "photo_" + SqlDataReader2["photoid"].ToString().Trim() + ".html";
                System_object.MakeHtmlFile(urlaaa + url2bbb, temphtmlpathzzz);
                if (jishu > 0)
                {
                    if ((jishu % 20) == 0)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }
            SqlDataReader2.Close(); SqlCommand2.Dispose(); objconn2.Close(); objconn2 = null;
            // This is set only after the loop finishes. An exception during the loop leaves the
            // literal empty.
            Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }

    /// <summary>
    /// True only when the session entry Adm_EvvobexLoginID is non-empty. A missing entry converts
    /// to an empty string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool ex = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            ex = false;
        }
        else
        {
            ex = true;
        }
        return (ex);
    }
}
