/*
 * Lists the articles of one class for admins, one page at a time. Page_Load checks the session,
 * loads the page text, reads classid from the query string and counts that class's rows to work
 * out the page count. It then calls Second_DataBind to render the current page as an HTML table
 * and BuildPager to render the page links. Both helpers read the shared classid, PageSize,
 * PageCount and Conn fields, so Page_Load must set these and open Conn before calling them.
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
public partial class admin_article_list : System.Web.UI.Page
{
    /// <summary>
    /// Index 1 to 4 are the column headers, 5 and 6 the modify and delete link text, and 7 the
    /// previous and next link text.
    /// </summary>
    public string[] pageWords;
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Paging state that Page_Load sets and the helper methods read.
    /// </summary>
    public int PageCount;
    public int RecordCount;
    public int PageSize;
    public int Current_Page;
    public int current_view_page;
    public string classid;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        pageWords = System_object.PageWords(8, "article_list.aspx", Server.MapPath("~/admin/xml/article_list.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        if (!Page.IsPostBack)
        {
            // A missing or empty classid sends the admin back to article_cls.aspx.
            if (Request.QueryString["classid"] != null && Request.QueryString["classid"] != "")
            {
                classid = System_object.Check_Integer(Request.QueryString["classid"].ToString());
                PageSize = 15;
                current_view_page = 1;
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                SqlCommand cmd = new SqlCommand("select count(articleid) as totalNo from Lt_article_data where classid='" + classid + "'", Conn);
                SqlDataReader dr = cmd.ExecuteReader();
                // If the reader yields no row, the count falls back to 0.
                if (dr.Read()) RecordCount = int.Parse(dr["totalNo"].ToString());
                else RecordCount = 0;
                dr.Close();
                cmd.Dispose();
                // Ceiling division: 30 rows at 15 per page give 2 pages, 31 rows give 3, and 0
                // rows give 0.
                if (RecordCount % PageSize == 0)
                {
                    PageCount = RecordCount / PageSize;
                }
                else
                {
                    PageCount = RecordCount / PageSize + 1;
                }
                // The page defaults to 1, and a page value for which Check_Integer returns "0"
                // keeps that default.
                if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
                {
                    current_view_page = System.Convert.ToInt32(Request.QueryString["page"]);
                }
                // A request past the last page redirects to article_cls.aspx. With 0 rows
                // PageCount is 0, so even page 1 redirects and an empty class never shows a table.
                if (PageCount < current_view_page)
                {
                    Conn.Close();
                    Response.Redirect("article_cls.aspx");
                }
                LiteralPageText.Text = Second_DataBind(current_view_page);
                BuildPager(RecordCount, current_view_page, PageSize, classid);
                Conn.Close();
                Conn = null;
            }
            else
            {
                Response.Redirect("article_cls.aspx");
            }
        }
    }
    /// <summary>
    /// Asks the prodcu_PageList stored procedure for one page of Lt_article_data_view, keyed on
    /// articleid and filtered by the classid field, over the Conn opened by Page_Load. It builds a
    /// header row from pageWords 1 to 4, then one row per record with the class name, the linked
    /// title, an image link, the time, and modify and delete links that carry the articleid.
    /// </summary>
    protected string Second_DataBind(int current_page_)
    {
        string return_string = null;
        SqlDataAdapter myAdapter = new SqlDataAdapter("prodcu_PageList", Conn);
        myAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
        myAdapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
        myAdapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
        myAdapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_article_data_view");
        myAdapter.SelectCommand.Parameters.AddWithValue("@Tbid", "articleid");
        myAdapter.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");
        DataSet myDataSet = new DataSet();
        myAdapter.Fill(myDataSet);
        if (myDataSet != null)
        {
            return_string = return_string + "<table width=\"95%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
            return_string = return_string + "<tr bgcolor=\"#f6f6f6\">";
            return_string = return_string + "<td width=\"10%\" height=\"30\"><div align=\"center\">" + pageWords[1] + " </div></td>\r";
            return_string = return_string + "<td width=\"42%\"><div align=\"center\">" + pageWords[2] + "</div></td>\r";
            return_string = return_string + "<td width=\"14%\"><div align=\"center\">" + pageWords[3] + "</div></td>\r";
            return_string = return_string + "<td width=\"16%\"><div align=\"center\">" + pageWords[4] + "</div></td>\r";
            return_string = return_string + "<td width=\"8%\"><div align=\"center\">&nbsp;</div></td>\r";
            return_string = return_string + "<td width=\"8%\"><div align=\"center\">&nbsp;</div></td>\r";
            return_string = return_string + "</tr>\r";
            DataRow row;
            int count = myDataSet.Tables[0].Rows.Count;
            for (int i = 0; i < count; i++)
            {
                row = myDataSet.Tables[0].Rows[i];
                return_string = return_string + "<tr bgcolor=\"#E8F1FF\">\r";
                // The name, title and image text pass through HtmlEncode before going into the
                // markup; articleid and article_time are written as read.
                return_string = return_string + "<td width=\"10%\" height=\"30\"><div align=\"center\">" + HttpUtility.HtmlEncode(row["class_name"].ToString().Trim()) + "</div></td>\r";
                return_string = return_string + "<td width=\"42%\"><div align=\"left\"><a href=\"../article.aspx?id=" + row["articleid"].ToString().Trim() + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(row["article_title"].ToString().Trim()) + "</a></div></td>\r";
                return_string = return_string + "<td width=\"14%\"><div align=\"center\"><a href=\"" + HttpUtility.HtmlEncode(row["article_image1"].ToString().Trim()) + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(row["article_image1"].ToString().Trim()) + "</a></div></td>\r";
                return_string = return_string + "<td width=\"16%\"><div align=\"center\">" + row["article_time"].ToString().Trim() + "</div></td>\r";
                return_string = return_string + "<td width=\"8%\"><div align=\"center\"><a href=\"article_modify.aspx?id=" + row["articleid"].ToString().Trim() + "\">" + pageWords[5] + "</a></div></td>\r";
                return_string = return_string + "<td width=\"8%\"><div align=\"center\"><a href=\"article_delete.aspx?id=" + row["articleid"].ToString().Trim() + "\">" + pageWords[6] + "</a></div></td>\r";
                return_string = return_string + "</tr>\r";
            }
            return_string = return_string + "</table>\r";
        }
        return return_string;
    }
    /// <summary>
    /// Shows up to 8 page numbers on each side of the current one, kept within 1 to PageCount. With
    /// PageCount 20 and page 12 the links run 4 to 20; with PageCount 5 and page 3 they run 1 to 5.
    /// A previous link appears unless the current page is the first one shown, and a next link
    /// unless it is the last one shown.
    /// </summary>
    private void BuildPager(int totalRecords, int currentPage, int pageSize, string pid)
    {
        int int_step = 8;//#当前页左右两边各显示的页码数
        int startPage = 1;
        int endPage = currentPage + int_step;
        // Because totalPageCount is PageCount + 1, the clamp below sets endPage to PageCount at
        // most.
        int totalPageCount = PageCount + 1;
        if (currentPage > int_step)
        {
            startPage = currentPage - int_step;
        }
        if (endPage >= totalPageCount)
        {
            endPage = totalPageCount - 1;
        }
        // pid is already written into the template, so string.Format fills only {1}, the page
        // number, and {2}, the link text.
        string utl_string = "<a href='article_list.aspx?classid=" + pid + "&page={1}'>{2}</a>&nbsp;&nbsp;";
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        if (currentPage != startPage)
        {
            str.Append(string.Format(utl_string, pid, (currentPage - 1), pageWords[7] + ""));
        }
        for (int i = startPage; i <= endPage; i++)
        {
            if (currentPage == i)
            {
                str.Append("<font color=red>" + i + "</font>&nbsp;&nbsp;");
            }
            else
            {
                str.Append(string.Format(utl_string, pid, i, "[" + i + "]"));
            }
        }
        if (currentPage != endPage)
        {
            str.Append(string.Format(utl_string, pid, (currentPage + 1), pageWords[7] + ""));
        }
        page_links.Text = str.ToString();
    }
    protected bool checkedUlogin()
    {
        bool return_true = false;
        // Convert.ToString of a missing session entry gives an empty string, so a missing or empty
        // admin login id both give false.
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            return_true = false;
        }
        else
        {
            return_true = true;
        }
        return return_true;
    }
}
