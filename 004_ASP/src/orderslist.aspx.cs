/*
 * Lists undeleted orders (delid=0) to admins in pages of 15. Page_Load counts the rows, derives
 * the page count and checks the requested page. Then, while the shared Conn field is open, it
 * calls Second_DataBind to render the current page's rows as an HTML table and BuildPager to
 * render the page links; the connection is closed only after both. Column headers and link texts
 * come from pageWords, which is loaded from orderslist.xml on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
 
/// <summary>
/// admin_orderslist 的摘要说明
/// </summary>
public partial class admin_orderslist : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    /// <summary>
    /// Label texts from the page's XML file; indexes 1 to 7 are read below.
    /// </summary>
    public string[] pageWords;

    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    /// <summary>
    /// PageCount is set in Page_Load before BuildPager reads it to clamp the last page link.
    /// </summary>
    public int PageCount;
    public int RecordCount;
    public int PageSize;
    public int Current_Page;
    public int current_view_page;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false) { Response.Redirect("login.aspx"); }

        pageWords = System_object.PageWords(8, "orderslist.aspx", Server.MapPath("~/admin/xml/orderslist.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        if (!Page.IsPostBack)
        {
            PageSize = 15; current_view_page = 1;//每页显示的条数和当前默认页
            
            #region 计算总记录数
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();

            //记录数
            SqlCommand Sqlcmd = new SqlCommand("select count(orderid) as totalNo from Lt_orders_data where delid=0", Conn);//查询记录数
            SqlDataReader Datardr = Sqlcmd.ExecuteReader();
            if (Datardr.Read())
            {
                RecordCount = int.Parse(Datardr["totalNo"].ToString()); // 总的记录数保存在变量recordCount中
            }
            else
            {
                RecordCount = 0;
            }
            Datardr.Close();
            Sqlcmd.Dispose();

            // Rounds up: 31 orders give 31 / 15 = 2 full pages plus one, so 3 pages; 30 orders
            // give exactly 2, and 0 orders give 0.
            if (RecordCount % PageSize == 0) { PageCount = RecordCount / PageSize; }
            else { PageCount = RecordCount / PageSize + 1; }

            // The page value is used only when Check_Integer does not return "0" for it; otherwise
            // page 1 stays.
            if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0") { current_view_page = Convert.ToInt32(Request.QueryString["page"]); }
            // A page past the last one redirects to the unnumbered list. Page 1 is exempt, so an
            // empty list still renders. Conn is closed first because Redirect ends the request
            // here.
            if (PageCount < current_view_page && current_view_page > 1) { Conn.Close(); Conn = null; Response.Redirect("orderslist.aspx"); }

            LiteralPageText.Text = Second_DataBind(current_view_page); //显示数据记录的函数
            BuildPager(RecordCount, current_view_page, PageSize, "");  //创建页码导航函数
            Conn.Close();
            Conn = null;
            #endregion
        }
    }
    #region Second_DataBind() 显示记录
    /// <summary>
    /// Fetches one page of rows through the prodcu_PageList stored procedure on the already open
    /// Conn, passing page number, page size, table, key column and filter as parameters. It returns
    /// the table HTML: a header row from pageWords[1] to [5], then one row per order.
    /// </summary>
    protected string Second_DataBind(int current_page_)
    {
        string show_str = null;
        SqlDataAdapter da = new SqlDataAdapter("prodcu_PageList", Conn);
        da.SelectCommand.CommandType = CommandType.StoredProcedure;

        da.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);//当前页码
        da.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);//每页记录数
        da.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_orders_data");  //表名
        da.SelectCommand.Parameters.AddWithValue("@Tbid", "orderid");        //要显示的字段名
        da.SelectCommand.Parameters.AddWithValue("@Where", "delid=0");  //查询条件 (注意: 不要加 where)

        DataSet ds = new DataSet(); da.Fill(ds);
        if (ds != null)
        {
            show_str += "<table width=\"95%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
                show_str += "<tr bgcolor=\"#f6f6f6\">";

                show_str = show_str + "<td width=\"16%\" height=\"30\"><div align=\"center\">" + pageWords[1] + " </div></td>\r";
                show_str = show_str + "<td width=\"16%\"><div align=\"center\">" + pageWords[2] + "</div></td>\r";
                show_str = show_str + "<td width=\"16%\"><div align=\"center\">" + pageWords[3] + "</div></td>\r";
                show_str = show_str + "<td width=\"16%\"><div align=\"center\">" + pageWords[4] + "</div></td>\r";
                show_str = show_str + "<td width=\"16%\"><div align=\"center\">" + pageWords[5] + "</div></td>\r";
                show_str += "<td width=\"16%\"><div align=\"center\">&nbsp;</div></td>\r";
                show_str += "</tr>\r";
                DataRow myrow;
                int myint = ds.Tables[0].Rows.Count; int i_ = 0;
                for (; i_ < myint; i_++)
                {
                    myrow = ds.Tables[0].Rows[i_];
                    show_str += "<tr bgcolor=\"#E8F1FF\">\r";
                    // The order id goes into the view link and the session id is the link text;
                    // database values are HTML-encoded before output.
                    show_str = show_str + "<td width=\"16%\" height=\"30\"><div align=\"center\"><a href=\"orderview.aspx?id=" + HttpUtility.HtmlAttributeEncode(myrow["orderid"].ToString().Trim()) + "\">" + HttpUtility.HtmlEncode(myrow["sessionid"].ToString().Trim()) + "</a></div></td>\r";
                    show_str = show_str + "<td width=\"16%\"><div align=\"left\">￥ " + HttpUtility.HtmlEncode(myrow["total_price"].ToString().Trim()) + "</div></td>\r";
                    show_str = show_str + "<td width=\"16%\"><div align=\"center\"><a href=\"user.aspx?id=" + HttpUtility.HtmlAttributeEncode(myrow["userid"].ToString().Trim()) + "\">" + HttpUtility.HtmlEncode(myrow["user_name"].ToString().Trim()) + "</a></div></td>\r";
                    show_str = show_str + "<td width=\"16%\"><div align=\"center\">" + HttpUtility.HtmlEncode(myrow["user_telephone"].ToString().Trim()) + "</div></td>\r";
                    show_str = show_str + "<td width=\"16%\"><div align=\"center\">" + HttpUtility.HtmlEncode(myrow["order_time"].ToString().Trim()) + "</div></td>\r";
                    // The delete link to doinfo.aspx carries the order id and a token from
                    // DeleteToken("doinfo_token"), with pageWords[6] as its text.
                    show_str = show_str + "<td width=\"17%\"><div align=\"center\"><a href=\"doinfo.aspx?id=" + myrow["orderid"].ToString().Trim() + "&action=delorder&token=" + System_object.DeleteToken("doinfo_token") + "\">" + pageWords[6] + "</a></div></td>\r";
                    show_str += "</tr>\r";

                }
            show_str += "</table>\r";
        }
        return show_str;
    }
    #endregion
    /// <summary>
    /// Writes page links into page_links. The window runs from currentPage − 8 (not below 1) to
    /// currentPage + 8 (not above PageCount), with the current page in red and the others as [n]
    /// links. With 20 pages and page 12 the window is 4 to 20; on page 3 it is 1 to 11.
    /// </summary>
    private void BuildPager(int totalRecords, int currentPage, int pageSize, string pid)//主求页码导航
    {
        int ShowPageCount_ = 8;
        int startPageNumber = 1;
        int endPageNumber = currentPage + ShowPageCount_;
        int tempCount = PageCount + 1;
        if (currentPage > ShowPageCount_) { startPageNumber = currentPage - ShowPageCount_; }
        if (endPageNumber > tempCount) { endPageNumber = tempCount - 1; }
        // Placeholder {1} receives the target page number and {2} the link text.
        string myLinkPath = "<a href='orderslist.aspx?page={1}'>{2}</a>&nbsp;&nbsp;";

        System.Text.StringBuilder myPager = new System.Text.StringBuilder("");
        // A previous link labelled pageWords[7] appears unless the current page opens the window.
        // The next link below, with the same label, appears unless the current page closes it.
        if (currentPage != startPageNumber) { myPager.Append(string.Format(myLinkPath, pid, currentPage - 1, "" + pageWords[7] + "")); }
        for (int i = startPageNumber; i <= endPageNumber; i++)
        {
            if (currentPage == i) { myPager.Append("<font color=red>" + i + "</font>&nbsp;&nbsp;"); }
            else { myPager.Append(string.Format(myLinkPath, pid, i, "[" + i + "]")); }
        }
        if (currentPage != endPageNumber) { myPager.Append(string.Format(myLinkPath, pid, currentPage + 1, "" + pageWords[7] + "")); }
        page_links.Text = myPager.ToString();
    }
    #region checkedUlogin 检测用户是否登陆（check whether the user is land and authenticated)
    /// <summary>
    /// Returns true only when Session["Adm_LantLoginID"] holds a value that is non-empty once
    /// converted to a string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool flag = false;
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            flag = false;
        }
        else
        {
            flag = true;
        }
        return flag;
    }
    #endregion
}
