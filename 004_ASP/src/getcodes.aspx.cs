/*
 * Renders one page of the Lt_free_code records as an HTML table for a signed-in admin session,
 * with a pager beneath it. Page_Load checks the session, loads the label words, counts the
 * records, works out the page count, reads the requested page and opens the shared connection
 * Conn. Second_DataBind then reuses that open connection to fetch one page through a stored
 * procedure and builds the table markup row by row. The connection is closed on each exit path of
 * the first-load branch.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public partial class admin_getcodes : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    /// <summary>
    /// Labels from getcodelist.xml. Indices 1–5 head the table columns and index 6 is the delete
    /// link text.
    /// </summary>
    public string[] pageWords;
    /// <summary>
    /// Opened in Page_Load and read by Second_DataBind, so it must be open before that method runs.
    /// </summary>
    public SqlConnection Conn = null;
    public SqlConnection Conn_ = null;
    public SqlCommand Lt_SqlCommand = null;
    public SqlCommand Lt_SqlCommand_ = null;
    public SqlDataReader sql数据读取Reader = null;
    public SqlDataReader sql数据读取Reader_ = null;

    public int PageCount;   //页码总数
    public int RecordCount;   //记录总数
    public int PageSize;   //定义一个分页大小
    public int Current_Page;
    public int current_view_page;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the request, so nothing below runs without a login.
        if (!checkedUlogin())
            Response.Redirect("login.aspx");

        pageWords = System_object.PageWords(8, "getcodelist.aspx", Server.MapPath("~/admin/xml/getcodelist.xml"));
        // Without page words the table could not be labelled, so the request is redirected to
        // message.aspx instead.
        if (pageWords == null) { Response.Redirect("message.aspx?err=pagecfg"); }

        // Output is built only on the first request. A postback leaves both literals as they were.
        if (!this.Page.IsPostBack)
        {
            PageSize = 15;
            current_view_page = 1;

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand myCommand = new SqlCommand("select count(codeid) as totalNo from Lt_free_code", Conn);
            SqlDataReader myReader = myCommand.ExecuteReader();
            // An aggregate count query always yields one row; the else branch just keeps
            // RecordCount at 0.
            if (myReader.Read())
                RecordCount = int.Parse(myReader["totalNo"].ToString());
            else
                RecordCount = 0;
            myReader.Close();
            myCommand.Dispose();

            //计算总页数
            if (RecordCount % PageSize == 0)
                PageCount = RecordCount / PageSize;
            else
                PageCount = RecordCount / PageSize + 1;


            // The page number is used only when present and Check_Integer does not return "0";
            // otherwise page 1 is kept.
            if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
            {
                current_view_page = System.Convert.ToInt32(Request.QueryString["page"]);
            }


            // Example with 31 records: 31 % 15 is 1, so PageCount is 31 / 15 + 1 = 3, and page 4
            // redirects here. With zero records PageCount is 0, so even page 1 is redirected.
            if (PageCount < current_view_page)
            {
                // Closed here because the redirect ends the request and the close below would not
                // run.
                Conn.Close(); Conn = null;
                Response.Redirect("right.aspx");
            }

            //显示列表
            LiteralPageText.Text = Second_DataBind(current_view_page);
            page_links.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "getcodes.aspx?", "pre", "next");

            Conn.Close(); Conn = null;
        }
    }//page load end

    protected string Second_DataBind(int current_page_)
    {
        string str_back = null;

        // The procedure takes the page number, size, table, key column and an empty filter. Its
        // first table must carry every column read below.
        SqlDataAdapter myCommand = new SqlDataAdapter("prodcu_PageList", Conn);
        myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
        myCommand.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
        myCommand.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
        myCommand.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_free_code");
        myCommand.SelectCommand.Parameters.AddWithValue("@Tbid", "codeid");
        myCommand.SelectCommand.Parameters.AddWithValue("@Where", "");

        DataSet ds1 = new DataSet();

        myCommand.Fill(ds1);

        if (ds1 != null)
        {
            str_back += "<table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";

            str_back += "<tr bgcolor=\"#f6f6f6\">";
            str_back += "<td width=\"35%\" height=\"30\"><div align=\"left\">" + pageWords[1] + " </div></td>\r";
            str_back += "<td width=\"10%\"><div align=\"center\">" + pageWords[2] + "</div></td>\r";
            str_back += "<td width=\"10%\"><div align=\"center\">" + pageWords[3] + "</div></td>\r";
            str_back += "<td width=\"10%\"><div align=\"center\">" + pageWords[4] + "</div></td>\r";
            str_back += "<td width=\"15%\"><div align=\"center\">" + pageWords[5] + "</div></td>\r";
            str_back += "<td width=\"10%\"><div align=\"center\">&nbsp;</div></td>\r";
            str_back += "<td width=\"10%\"><div align=\"center\">&nbsp;</div></td>\r";
            str_back += "</tr>\r";


            // Each row links its title to getfreeview.aspx and its user name to user.aspx, and
            // HTML-encodes both texts.
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                str_back += "<tr bgcolor=\"#E8F1FF\">\r";
                str_back += "<td width=\"35%\" height=\"30\"><div align=\"left\"><a href=\"getfreeview.aspx?id=" + dr1["codeid"].ToString().Trim() + "\">" + Server.HtmlEncode(dr1["code_title"].ToString().Trim()) + "</a></div></td>\r";
                str_back += "<td width=\"10%\"><div align=\"center\">" + dr1["code_time"].ToString().Trim() + "</div></td>\r";
                str_back += "<td width=\"10%\"><div align=\"center\">￥" + dr1["code_money"].ToString().Trim() + "</div></td>\r";
                str_back += "<td width=\"10%\"><div align=\"center\"><a href=\"user.aspx?id=" + dr1["userid"].ToString().Trim() + "\">" + Server.HtmlEncode(dr1["user_name"].ToString().Trim()) + "</a></div></td>\r";
                str_back += "<td width=\"15%\"><div align=\"center\">" + dr1["code_now"].ToString().Trim() + "</div></td>\r";
                // A code_confirm of "0" shows a red unhandled link sending cfg=1. Any other value
                // shows a blue handled link sending cfg=0, so each click asks doinfo.aspx for the
                // opposite state.
                if (dr1["code_confirm"].ToString().Trim() == "0")
                {
                    // Every link calls DeleteToken("doinfo_token") again and embeds whatever value
                    // that call returns.
                    str_back += "<td width=\"10%\"><div align=\"center\">&nbsp;<a href=\"doinfo.aspx?id=" + dr1["codeid"].ToString().Trim() + "&cfg=1&action=cfgfcode&token=" + System_object.DeleteToken("doinfo_token") + "\"><font color=\"#ff0000\">未处理</font></a></div></td>\r";
                }
                else
                {
                    str_back += "<td width=\"10%\"><div align=\"center\">&nbsp;<a href=\"doinfo.aspx?id=" + dr1["codeid"].ToString().Trim() + "&cfg=0&action=cfgfcode&token=" + System_object.DeleteToken("doinfo_token") + "\"><font color=\"#0000cc\">已处理</font></a></div></td>\r";
                }
                // The delete link also carries the record's code_file value, URL-encoded, as fp.
                str_back += "<td width=\"10%\"><div align=\"center\"><a href=\"doinfo.aspx?id=" + dr1["codeid"].ToString().Trim() + "&action=delfcode&token=" + System_object.DeleteToken("doinfo_token") + "&fp=" + Server.UrlEncode(dr1["code_file"].ToString().Trim()) + "\">" + pageWords[6] + "</a></div></td>\r";
                str_back += "</tr>\r";

            }
            str_back += "</table>\r";
        }
        return str_back;
    }


    protected bool checkedUlogin()
    {
        bool of;
        // Convert.ToString on a missing session value gives an empty string, so both a missing and
        // an empty login ID count as not logged in.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
            of = false;
        else
            of = true;
        return of;
    }

}
