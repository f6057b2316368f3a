/*
 * Runs an admin page for keyword links stored in Lt_keylinks, each with an order, keyword text and
 * link text. After the session and page-word checks, the first load draws the list and reads cd
 * with action mdy or del to load or delete one row. A postback through DordatoAction inserts when
 * HiddenField1 is empty and updates the row with the id it holds otherwise. Each successful change
 * redraws the list through showDefault.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_keylink : System.Web.UI.Page
{
    /// <summary>
    /// The connection string comes from Conn_class.Return_Conn, and the page words and statement
    /// runner 执行sql语句 come from System_object, whose bool result picks the message shown.
    /// </summary>
    ConnClass Conn_class = new ConnClass();
    SysClass System_object= new SysClass();
    //公开变量
    public string[] pageWords;          //显示页面上的文字内容

    /// <summary>
    /// Only the unsuffixed connection, command and reader are used here, each opened and closed
    /// within a single method call.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The single-argument Redirect ends the request, so an unauthenticated visitor never
        // reaches the page-word or database code.
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
    
        // Nine words are loaded. Indexes 1 to 7 cover headings, link texts and the success (6) and
        // failure (7) messages, so a null array must end the request first.
        pageWords = System_object.PageWords(9, "keylink.aspx", Server.MapPath("~/admin/xml/keylink.xml"));
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }
        
        // On a postback the form already holds the user's input, so this block is skipped to keep
        // it.
        if (!Page.IsPostBack)
        {
            // The list is drawn first, so a successful delete below has to redraw it.
            showDefault();

            if (Request.QueryString["cd"] != "" && Request.QueryString["cd"] != null)
            {
                if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null && Request.QueryString["action"] == "mdy")
                {
                    Conn = new SqlConnection(Conn_class.Return_Conn());
                    Conn.Open();
                    // The cd value is bound as @keyid rather than joined into the query text.
                    Lt_SqlCommand = new SqlCommand("select * from Lt_keylinks where keyid=@keyid", Conn);
                    Lt_SqlCommand.Parameters.AddWithValue("@keyid", Request.QueryString["cd"].ToString().Trim());
                    sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

                    // When no keyid matches, HiddenField1 stays empty and a later save adds a new
                    // row.
                    if (sql数据读取Reader.Read())
                    {
                        HiddenField1.Value = Request.QueryString["cd"].ToString().Trim();
                        keyorder.Text = sql数据读取Reader["keyorder"].ToString().Trim();
                        keywords.Text = sql数据读取Reader["keywords"].ToString().Trim();
                        keylink.Text = sql数据读取Reader["keylink"].ToString().Trim();
                    }
                    sql数据读取Reader.Close();
                    Lt_SqlCommand.Dispose();

                    Conn.Close();
                    Conn = null;
                }

                if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null && Request.QueryString["action"]== "del")
                {
                    int cdValue;
                    // A non-numeric cd gives cdValue 0, so the delete then targets keyid 0.
                    int.TryParse(Request.QueryString["cd"].ToString().Trim(), out cdValue);
                    if(System_object.执行sql语句("delete from Lt_keylinks where keyid=" + cdValue + ""))
                    {
                        ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[6] + "</font>";
                        showDefault();
                    }
                    else
                    {
                        ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[7] + "</font>";
                    }
                }
            }
        }
    }
    protected void DordatoAction(object sender, CommandEventArgs e) 
    {
        // HiddenField1 decides between insert and update, because the mdy branch is the only place
        // that fills it.
        String actionid = HiddenField1.Value;
        int keyorderValue;
        // Order text that does not parse is stored as 0; for example "12a" becomes 0.
        int.TryParse(keyorder.Text.ToString().Trim(), out keyorderValue);
        String keyorders = keyorderValue.ToString();
        // Both text fields pass through 我要替换字符串内容 before being placed inside quotes in the
        // statements below.
        String keywordss = System_object.我要替换字符串内容(keywords.Text.ToString().Trim());
        String keylinks = System_object.我要替换字符串内容(keylink.Text.ToString().Trim());

        if (actionid == "" || actionid == null)
        {//添加到数据库
            // The insert lists no keyid column, so the statement itself never chooses the new
            // row's id.
            if (System_object.执行sql语句("insert into Lt_keylinks(keyorder,keywords,keylink) values(" 
                                            + keyorders + ",'" + keywordss + "','" + keylinks + "')"))
            {
                ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[6] + "</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[7] + "</font>";
            }
        }
        else
        {
            int actionidValue;
            // A hidden id that does not parse becomes 0, so the update then matches keyid 0.
            int.TryParse(actionid, out actionidValue);
            if (System_object.执行sql语句("update Lt_keylinks set keyorder=" + keyorders + ",keywords='" + keywordss 
                                           + "',keylink='" + keylinks + "' where keyid=" + actionidValue + ""))
            {
                ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[6] + "</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[7] + "</font>";
            }
        }
    }
    //显示默认界面
    protected void showDefault()
    {
        // Builds the keyword table in keyorder order and writes it to ShowColumData. The mdy and
        // del links pass keyid as cd, which is how Page_Load finds the row again.
        String HtmlBody = "";

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_keylinks order by keyorder ASC",Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        HtmlBody += "<table width=\"98%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        // Headings come from pageWords[1] to [3]; the last two cells stay blank above the link
        // columns.
        HtmlBody += "<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[1] + "</td><td align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";
        while (sql数据读取Reader.Read())
        {
            HtmlBody += "<tr bgcolor=\"#E8F1FF\">";

            HtmlBody += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["keywords"].ToString().Trim() + "</td>";
            HtmlBody += "<td align=\"center\">&nbsp;" + sql数据读取Reader["keyorder"].ToString().Trim() + "</td>";
            HtmlBody += "<td align=\"center\">&nbsp;" + sql数据读取Reader["keylink"].ToString().Trim() + "</td>";
            HtmlBody += "<td align=\"center\">&nbsp;<a href=\"keylink.aspx?cd=" + sql数据读取Reader["keyid"].ToString().Trim() + "&action=mdy\">" + pageWords[4] + "</a></td>";
            HtmlBody += "<td align=\"center\">&nbsp;<a href=\"keylink.aspx?cd=" + sql数据读取Reader["keyid"].ToString().Trim() + "&action=del\">" + pageWords[5] + "</a></td>";

            HtmlBody += "</tr>";
        }
        // The reader must be closed before Conn.Close, and both are released before the HTML is
        // assigned.
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();

        HtmlBody += "</table>";

        Conn.Close();
        Conn = null;

        ShowColumData.Text = HtmlBody;

    }
    
    //是否登陆
    protected bool checkedUlogin()
    {
        bool adminchk = false;
        // A null session entry becomes an empty string through Convert.ToString, so one test
        // covers both the missing and the blank case.
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            adminchk = false;
        }
        else
        {
            adminchk = true;
        }
        return adminchk;

    }
}
