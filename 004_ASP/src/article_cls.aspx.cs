/*
 * Builds the admin list of article categories as one HTML table and puts it in Class_Label.
 * Page_Load checks the admin session, loads the label words from admin/xml/article_cls.xml and
 * builds the table only on the first request. showArticle_class reads the top-level classes in
 * class_order. For each one it opens a second connection to list that class's children directly
 * below it. Only two levels appear: a class whose parent is itself a child is never listed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_article_cls : System.Web.UI.Page
{
    /// <summary>
    /// Words from the page's XML file. Indexes 1 to 6 are used as column headings and link text, so
    /// the array must hold at least seven entries.
    /// </summary>
    public string[] pageWords;
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlConnection Conn_;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;

    /// <summary>
    /// The plain connection, command and reader serve the outer query for top-level classes. The
    /// underscore versions serve the child query that runs once per parent row.
    /// </summary>
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response, so nothing below runs when no admin is logged in.
        if (checkedUlogin() == false) Response.Redirect("login.aspx");

        pageWords = System_object.PageWords(7, "article_cls.aspx", Server.MapPath("~/admin/xml/article_cls.xml"));
        // A missing word list leads to the error page before any pageWords index is read.
        if (pageWords == null) Response.Redirect("message.aspx?err=pagecfg");
        if (!IsPostBack)
        {
            showArticle_class();
        }
    }

    protected void showArticle_class()
    {
        // Holds the classid of the current parent row, which becomes @parentid for the child
        // query.
        string idid = null;
        Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn.Open(); Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_article_class where classid<>0 and parentid=0 order by class_order ASC", Conn); sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        string strlist = "";
        strlist += "<table width=\"95%\" align=\"center\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        strlist += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[1] + "</td>";
        strlist += "<td align=\"center\">&nbsp;" + pageWords[2] + "</td>";
        strlist += "<td align=\"center\">&nbsp;" + pageWords[3] + "</td>";
        strlist += "<td align=\"center\">&nbsp;" + pageWords[4] + "</td>";
        // The last header cell links to article_list.aspx with classid=0, a value the class query
        // itself leaves out.
        strlist += "<td align=\"center\">&nbsp;<a href=\"article_list.aspx?classid=0\"><font color=\"#0000ff\">" + pageWords[5] + "</font></a></td>";
        strlist += "</tr>";
        while (sql数据读取Reader.Read())
        {
            // Example: a parent row with classid 3 lists itself, then every class whose parentid
            // is 3, ordered by class_order.
            idid = sql数据读取Reader["classid"].ToString();
            strlist += "<tr bgcolor=\"#f6f6f6\">";
            strlist += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["classid"].ToString().Trim() + "</td>";
            strlist += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_name"].ToString().Trim() + "</td>";
            strlist += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_order"].ToString().Trim() + "</td>";
            // class_ico is written as the image src exactly as stored, after Trim.
            strlist += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader["class_ico"].ToString().Trim() + "\" /></td>";
            strlist += "<td align=\"center\">&nbsp;<a href=\"article_list.aspx?classid=" + sql数据读取Reader["classid"].ToString().Trim() + "\">" + pageWords[6] + "</a></td>";
            strlist += "</tr>";

            // A separate connection is opened because the outer reader still holds Conn while it
            // reads.
            Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open(); Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_article_class where classid<>0 and parentid=@parentid order by class_order ASC", Conn_); Lt_SqlCommand_.Parameters.AddWithValue("@parentid", idid); sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                strlist += "<tr bgcolor=\"#E8F1FF\">";
                // Child rows show a dot in place of their id and use a different background, which
                // sets them apart under their parent.
                strlist += "<td height=\"30\" align=\"center\">&nbsp;·</td>";
                strlist += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_name"].ToString().Trim() + "</td>";
                strlist += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_order"].ToString().Trim() + "</td>";
                strlist += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader_["class_ico"].ToString().Trim() + "\" /></td>";
                strlist += "<td align=\"center\">&nbsp;<a href=\"article_list.aspx?classid=" + sql数据读取Reader_["classid"].ToString().Trim() + "\">" + pageWords[6] + "</a></td>";
                strlist += "</tr>";
            }
            // The inner reader and connection are closed on every pass, so no more than two
            // connections are open at once.
            sql数据读取Reader_.Close(); Lt_SqlCommand_.Dispose(); Conn_.Close(); Conn_ = null;
        }
        sql数据读取Reader.Close(); Lt_SqlCommand.Dispose();
        strlist += "</table>";
        Conn.Close(); Conn = null;

        // The label receives raw HTML, so any markup in class_name or class_ico is emitted as it
        // is.
        Class_Label.Text = strlist;
    }
    /// <summary>
    /// Returns true only when the session entry Adm_EvvobexLoginID converts to a non-empty string.
    /// A missing entry converts to an empty string and gives false.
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
