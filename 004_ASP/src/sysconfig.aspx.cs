/*
 * Admin settings page for the Lt_sys_config row. The first load sets the button and message texts
 * from pageWords and fills four text boxes from the first row returned. Button1_Click saves the
 * four values to the row with id 1 and, depending on html, deletes or rebuilds the static
 * default.html. Button2_Click clears all generated static pages.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_sysconfig : System.Web.UI.Page
{
    /// <summary>
    /// Words from admin/xml/sysconfig.xml. Indexes 4, 5, 6, 10 and 12 are used for messages and
    /// button texts.
    /// </summary>
    public string[] pageWords;
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlConnection Conn_;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;

    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;


    public string userid;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false) Response.Redirect("login.aspx");

        pageWords = System_object.PageWords(14, "sysconfig.aspx", Server.MapPath("~/admin/xml/sysconfig.xml"));
        if (pageWords == null) Response.Redirect("message.aspx?err=pagecfg");

        if (!IsPostBack) //第一次加载页面
        {
            Button1.Text = pageWords[12];
            Button2.Text = pageWords[10];
            Literal1.Text = pageWords[6];

            Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open(); Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_sys_config", Conn_); sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            // Only the first row read is shown, while the save always targets id=1. Both refer to
            // the same record only if that row comes first.
            if (sql数据读取Reader_.Read())
            {
                user_say.Text = sql数据读取Reader_["user_say"].ToString().Trim();
                thecart.Text = sql数据读取Reader_["thecart"].ToString().Trim();
                subtitle.Text = sql数据读取Reader_["subtitle"].ToString().Trim();
                html.Text = sql数据读取Reader_["html"].ToString().Trim();
            }
            sql数据读取Reader_.Close(); Lt_SqlCommand_.Dispose(); Conn_.Close(); Conn_ = null;
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Each value passes through Check_Integer. If any of them comes back empty after Trim,
        // nothing is written and pageWords[5] is shown.
        string user_say_ = System_object.Check_Integer(user_say.Text);
        string thecart_ = System_object.Check_Integer(thecart.Text);
        string subtitle_ = System_object.Check_Integer(subtitle.Text);
        string html_ = System_object.Check_Integer(html.Text);

        if (user_say_.Trim() != "" && thecart_.Trim() != "" && subtitle_.Trim() != "" && html_.Trim() != "")
        {
            // An html value of "1" removes default.html. Any other value rebuilds it from
            // publish/default.aspx.
            if (html_ == "1")
            {
                System_object.DeleteFile(Server.MapPath("~/") + "default.html");
            }
            else
            {
                string urlaaa = "http://" + Request.ServerVariables["SERVER_NAME"];
                string url2bbb = "/publish/default.aspx";
                string temphtmlpathzzz = Server.MapPath("~/") + "default.html";
                // The rebuild runs before the update below, so the page is fetched while the old
                // settings are still stored.
                System_object.MakeHtmlFile(urlaaa + url2bbb, temphtmlpathzzz);
            }
            Conn_class.执行sql语句("update Lt_sys_config set user_say='" + user_say_ + "',thecart='" + thecart_ + "',subtitle='" + subtitle_ + "',html='" + html_ + "' where id=1");
            Literal1.Text = "<font color=\"#0000ff\">" + pageWords[4] + "</font>";
        }
        else
        {
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[5] + "</font>";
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
    /// <summary>
    /// Deletes default.html and the whole html folder, waits half a second, then recreates the
    /// folder empty. That folder is where photo pages are written. Any exception shows
    /// pageWords[5].
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        try
        {
            System_object.DeleteFile(Server.MapPath("~/") + "default.html");
            System_object.DeleteFolder(Server.MapPath("~/html/"));
            System.Threading.Thread.Sleep(500);
            System_object.CreatDirectory(Server.MapPath("~/html/"));
            Literal1.Text = "<font color=\"#0000ff\">" + pageWords[4] + "</font>";
        }
        catch (Exception ex)
        {
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[5] + "</font>";
        }
    }
    protected void Button3_Click(object sender, EventArgs e)
    {
        string sqlstr = sqlstring.Text;
        if (Conn_class.执行sql语句(sqlstr) == true)
        {
            Literal1.Text = "<font color=\"#0000ff\">" + pageWords[4] + "</font>";
        }
        else
        {
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[5] + "</font>";
        }
    }
}
