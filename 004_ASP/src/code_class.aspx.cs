/*
 * Runs an admin page for the categories held in Lt_code_class. Every request first needs a
 * non-empty Adm_LantLoginID session value and a loaded set of page words. On first load the page
 * draws the category table, then reads cd and action from the query string: action=mdy fills the
 * edit form from that row, and action=del deletes the row. A postback through DordatoAction
 * inserts a new row when HiddenField1 is empty, or otherwise updates the row whose id HiddenField1
 * holds. Every successful change rebuilds the table through showDefault.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_code_class : System.Web.UI.Page
{
    /// <summary>
    /// Conn_class supplies the connection string through Return_Conn, and System_object supplies
    /// the page words, Add_MaxID and the statement runner 执行sql语句. The success or failure message
    /// shown depends only on the bool that 执行sql语句 returns.
    /// </summary>
    ConnClass Conn_class = new ConnClass();
    SysClass System_object= new SysClass();
    //公开变量
    public string[] pageWords;          //显示页面上的文字内容

    /// <summary>
    /// Each method that uses these page-level fields opens them and closes them again before it
    /// returns, so they carry nothing from one call to the next.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with a single argument ends the request, so nothing below runs for a
        // session without Adm_LantLoginID.
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
    
        // Ten words are requested. Indexes 3 to 8 serve as column headings, link texts and the
        // success (7) and failure (8) messages, so a null result must stop the page before any
        // index is read.
        pageWords = System_object.PageWords(10, "codetype.aspx", Server.MapPath("~/admin/xml/codetype.xml"));
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }
        
        // Postbacks skip this block, so the form values that DordatoAction reads are not
        // overwritten by a fresh load.
        if (!Page.IsPostBack)
        {
            // The table is drawn before any delete runs, which is why the delete branch calls
            // showDefault again after it succeeds.
            showDefault();

            if (Request.QueryString["cd"] != "" && Request.QueryString["cd"] != null)
            {
                if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null && Request.QueryString["action"] == "mdy")
                {
                    Conn = new SqlConnection(Conn_class.Return_Conn());
                    Conn.Open();
                    // The cd value goes in as a parameter, and the matching row is only read into
                    // the form.
                    Lt_SqlCommand = new SqlCommand("select * from Lt_code_class where ptypeid=@ptypeid", Conn);
                    Lt_SqlCommand.Parameters.AddWithValue("@ptypeid", Request.QueryString["cd"].ToString().Trim());
                    sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

                    // When no row matches, HiddenField1 stays empty, so the next save inserts a
                    // new category instead of updating one.
                    if (sql数据读取Reader.Read())
                    {
                        HiddenField1.Value = Request.QueryString["cd"].ToString().Trim();
                        product_typeorder.Text = sql数据读取Reader["product_typeorder"].ToString().Trim();
                        product_type.Text = sql数据读取Reader["product_type"].ToString().Trim();
                    }
                    sql数据读取Reader.Close();
                    Lt_SqlCommand.Dispose();

                    Conn.Close();
                    Conn = null;
                }

                if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null && Request.QueryString["action"]== "del")
                {
                    int cdValue;
                    // TryParse leaves cdValue at 0 for a non-numeric cd, so for example cd=abc
                    // deletes where ptypeid=0.
                    int.TryParse(Request.QueryString["cd"].ToString().Trim(), out cdValue);
                    // The && runs the second statement only when the delete returned true. That
                    // second statement resets tech_lang to '0' on Lt_source_data rows that pointed
                    // at this id, and only when both succeed is pageWords[7] shown.
                    if(System_object.执行sql语句("delete from Lt_code_class where ptypeid=" + cdValue + "") && System_object.执行sql语句("update Lt_source_data set tech_lang='0' where tech_lang='" + cdValue + "'"))
                    {
                        ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[7] + "</font>";
                        showDefault();
                    }
                    else
                    {
                        ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
                    }
                }
            }
        }
    }
    protected void DordatoAction(object sender, CommandEventArgs e) 
    {
        // An empty HiddenField1 means a new category; otherwise it holds the ptypeid that the mdy
        // branch loaded.
        String actionid = HiddenField1.Value;
        int product_typeorderValue;
        // Order text that does not parse becomes 0, so "abc" is written as 0 and the statement
        // always receives a number.
        int.TryParse(product_typeorder.Text.ToString().Trim(), out product_typeorderValue);
        String product_typeorders = product_typeorderValue.ToString();
        String product_types = System_object.我要替换字符串内容(product_type.Text.ToString().Trim());

        if (actionid == "" || actionid == null)
        {//添加到数据库
            // The insert writes ptypeid explicitly, using the value Add_MaxID returns for the
            // max(ptypeid) query.
            int ptypeid = System_object.Add_MaxID("select max(ptypeid) from Lt_code_class");
            String ptypeids = ptypeid.ToString();
            if (System_object.执行sql语句("insert into Lt_code_class(ptypeid,product_typeorder,product_type) values(" + ptypeids 
                                          + "," + product_typeorders + ",'" + product_types + "')"))
            {
                ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[7] + "</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
            }
        }
        else
        {
            int actionidValue;
            // A hidden value that does not parse becomes 0, so the update then targets ptypeid 0.
            int.TryParse(actionid, out actionidValue);
            if (System_object.执行sql语句("update Lt_code_class set product_typeorder=" + product_typeorders + ",product_type='" 
                                           + product_types + "' where ptypeid=" + actionidValue + ""))
            {
                ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[7] + "</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
            }
        }
    }
    //显示默认界面
    protected void showDefault()
    {
        // Builds the whole listing as one HTML string sorted by product_typeorder and places it in
        // ShowColumData. Each row links back to this page with its ptypeid as cd and action mdy or
        // del, which is what Page_Load reads.
        String HtmlBody = "";

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_code_class order by product_typeorder ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        HtmlBody += "<table width=\"98%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        // Header cells use pageWords[3] and [4]; the two blank cells sit above the edit and delete
        // link columns.
        HtmlBody += "<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;" + pageWords[4] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";
        while (sql数据读取Reader.Read())
        {
            HtmlBody += "<tr bgcolor=\"#E8F1FF\">";

            HtmlBody += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["product_type"].ToString().Trim() + "</td>";
            HtmlBody += "<td align=\"center\">&nbsp;" + sql数据读取Reader["product_typeorder"].ToString().Trim() + "</td>";
            HtmlBody += "<td align=\"center\">&nbsp;<a href=\"code_class.aspx?cd=" + sql数据读取Reader["ptypeid"].ToString().Trim() + "&action=mdy\">" + pageWords[5] + "</a></td>";
            HtmlBody += "<td align=\"center\">&nbsp;<a href=\"code_class.aspx?cd=" + sql数据读取Reader["ptypeid"].ToString().Trim() + "&action=del\">" + pageWords[6] + "</a></td>";

            HtmlBody += "</tr>";
        }
        // The reader is closed before the connection, which it needs while it is open.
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
        // Convert.ToString turns a missing session entry into an empty string, so an absent ID and
        // an empty ID both count as not logged in.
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
