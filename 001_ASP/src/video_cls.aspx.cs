/*
 * Renders the admin list of video categories as one HTML table string set on Class_Label. The page
 * requires an admin session and a label set from SysClass.PageWords read from video_cls.xml.
 * Top-level categories (parentid 0) are read in class_order on one connection. While that reader
 * stays open, a second connection fetches each parent's direct children, so children are listed
 * right after their parent. Categories more than two levels deep are never shown. Each row links
 * to video_list.aspx with its classid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_video_cls : System.Web.UI.Page
{
    private ConnClass Conn_class = new  ConnClass();
    private SysClass System_object = new SysClass();

    /// <summary>
    /// Labels read at indexes 1 to 6 when the table is built. They are reloaded on every request
    /// before showsource_class runs.
    /// </summary>
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;


    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the request, so a visitor without a session never reaches the
        // label load or the queries.
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        pageWords = System_object.PageWords(7, "video_cls.aspx", Server.MapPath("~/admin/xml/video_cls.xml"));
        // A null label set redirects to the error message page before any index into it is
        // attempted.
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (this.Page.IsPostBack == false)
        {
            showsource_class();
        }
    }

    protected void showsource_class()
    {
        // Receives each top-level classid in turn and is concatenated into the child query.
        string parentId = null;
        string Rt_Text = "";

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // classid 0 is filtered out at both levels. The header link to video_list.aspx?classid=0
        // is the only place this page uses it.
        Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where classid<>0 and parentid=0 order by class_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        
        Rt_Text = Rt_Text + "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        // Header row: labels 1 to 4 title the id, name, order and icon columns, and label 5 titles
        // the classid 0 link.
        Rt_Text = Rt_Text + "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[1] + "</td><td align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;" + pageWords[4] + "</td><td align=\"center\">&nbsp;<a href=\"video_list.aspx?classid=0\"><font color=\"#0000ff\">" + pageWords[5] + "</font></a></td></tr>";
       
        while (sql数据读取Reader.Read())
        {
            parentId = sql数据读取Reader["classid"].ToString();
            Rt_Text = Rt_Text + "<tr bgcolor=\"#f6f6f6\">";
            Rt_Text = Rt_Text + "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["classid"].ToString().Trim() + "</td>";
            Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_name"].ToString().Trim() + "</td>";
            Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_order"].ToString().Trim() + "</td>";
            Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader["class_ico"].ToString().Trim() + "\" /></td>";
            Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;<a href=\"video_list.aspx?classid=" + sql数据读取Reader["classid"].ToString().Trim() + "\">" + pageWords[6] + "</a></td>";
            Rt_Text = Rt_Text + "</tr>";

            // Conn is still busy with the outer reader, so each parent needs its own connection.
            // Three parents mean four connections over the call, at most two open together.
            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where classid<>0 and parentid=" + parentId + " order by class_order ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();

            while (sql数据读取Reader_.Read())
            {
                Rt_Text = Rt_Text + "<tr bgcolor=\"#E8F1FF\">";
                // A child row shows a dot instead of its classid and takes the header colour,
                // which marks it as belonging to the parent above.
                Rt_Text = Rt_Text + "<td height=\"30\" align=\"center\">&nbsp;·</td>";
                Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_name"].ToString().Trim() + "</td>";
                Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_order"].ToString().Trim() + "</td>";
                Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader_["class_ico"].ToString().Trim() + "\" /></td>";
                Rt_Text = Rt_Text + "<td align=\"center\">&nbsp;<a href=\"video_list.aspx?classid=" + sql数据读取Reader_["classid"].ToString().Trim() + "\">" + pageWords[6] + "</a></td>";
                Rt_Text = Rt_Text + "</tr>";
            }
            // The child reader and its connection are released before the next parent is read.
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        // The closing tag is added after both loops end, so an empty category table still shows
        // its header row.
        Rt_Text = Rt_Text + "</table>";

        Conn.Close();
        Conn = null;
        Class_Label.Text = Rt_Text;
    }

    /// <summary>
    /// True only when the admin login ID in session converts to a non-empty string. Page_Load
    /// redirects to login.aspx otherwise.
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
