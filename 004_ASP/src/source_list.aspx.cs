/*
 * Shows one page of source records in a category as a table with modify and delete links, plus
 * page links. Page_Load takes classid through Check_Integer, counts its Lt_source_data rows, and
 * derives PageCount and current_view_page. On the still-open Conn field it then calls
 * Second_DataBind, which reads the Lt_source_data_view page through prodcu_PageList, and
 * BuildPager, which reads PageCount. Both helpers depend on Conn, PageSize, classid and PageCount
 * being set first. A missing classid or an out-of-range page sends the user to source_cls.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;//构建分页数

using System.Data.SqlClient;//数据库
public partial class admin_source_list : System.Web.UI.Page
{

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] pageWords;
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;


    //翻页代码开始
    public int PageCount;
    public int RecordCount;
    public int PageSize;
    public int Current_Page;
    //翻页代码结束

    public int current_view_page;//当前页
    /// <summary>
    /// Category id as returned by Check_Integer. It is used in the count query, the stored
    /// procedure's WHERE text and the pager links.
    /// </summary>
    public string classid;//文章类别

    //初始化

    protected void Page_Load(object sender, EventArgs e)
    {
        //检测用户登陆
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        //1、获取xml页面语言
        //实例化语言
        pageWords = System_object.PageWords(8, "source_list.aspx", Server.MapPath("~/admin/xml/source_list.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        //2、开始填充数据
        if (!Page.IsPostBack)
        {
            //检测传递参数
            if (Request.QueryString["classid"] != null && Request.QueryString["classid"] != "")
            {
                //检测传递参数
                classid = System_object.Check_Integer(Request.QueryString["classid"].ToString());

                //以下是分页代码
                PageSize = 15;//定义每页的条数

                // Page 1 is used unless a usable page value follows.
                current_view_page = 1;


                //打开数据连接
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();

                //构造sql语句，取得记录总数
                SqlCommand Mycommand = new SqlCommand("select count(sourceid) as totalNo from Lt_source_data where classid='" + classid + "'", Conn);
                // The count query compares classid as quoted text, while the WHERE text passed to
                // the stored procedure later uses it unquoted.
                SqlDataReader MyDataReader = Mycommand.ExecuteReader();

                //构造sql语句，取得记录总数
                if (MyDataReader.Read())
                {
                    RecordCount = int.Parse(MyDataReader["totalNo"].ToString());
                }
                else
                {
                    RecordCount = 0;
                }
                MyDataReader.Close();
                Mycommand.Dispose();


                //计算总页数
                if ((RecordCount % PageSize) == 0)
                {
                    // This is ceiling division: 16 records at 15 per page give 1 + 1 = 2 pages, 15
                    // records give 1, and none give 0.
                    PageCount = (int)(RecordCount / PageSize);
                }
                else
                {
                    PageCount = (int)(RecordCount / PageSize + 1);
                }

                //如果有传值，将值赋与当前页
                if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
                {
                    // Reached only when Check_Integer does not return "0" for the page value.
                    current_view_page = Convert.ToInt32(Request.QueryString["page"]);
                }

                //如果当前页大于总页数则转到首页
                if (PageCount < current_view_page)
                {
                    // The connection is closed before redirecting because the redirect ends the
                    // response and the close further down would not run. An empty category
                    // (PageCount 0) also takes this path, since page 1 exceeds 0.
                    Conn.Close();
                    Response.Redirect("source_cls.aspx");
                }


                //动态数据绑定
                LiteralPageText.Text = Second_DataBind(current_view_page);

                //翻页连接

                BuildPager(RecordCount, current_view_page, PageSize, classid);
                //以上是分页代码

                //关闭数据连接
                Conn.Close();
                Conn = null;
            }
            else
            {
                Response.Redirect("source_cls.aspx");
            }
        }
    }

    //填充记录

    //第二种方法_DataBind()
    protected string Second_DataBind(int current_page_)
    {
        // A null string acts as empty under +=, so the header append starts the string.
        string listShow = null;

        //存储过程返回一个表（分页）
        SqlDataAdapter Command1 = new SqlDataAdapter("prodcu_PageList", Conn);
        Command1.SelectCommand.CommandType = CommandType.StoredProcedure;
        // The parameters mirror the photo list: page number, page size, the view to read, its key
        // column and the WHERE text.
        Command1.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
        Command1.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
        Command1.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_source_data_view");
        Command1.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
        Command1.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");


        DataSet ds1 = new DataSet();
        // The rows for the requested page come back in the first table of ds1.
        Command1.Fill(ds1);


        //有数据则开始运行		
        if (ds1 != null)
        {
            // Header labels come from pageWords[1] to [4]. The last two header cells stay blank
            // above the modify and delete columns.
            listShow += "<table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
            listShow += "<tr bgcolor=\"#f6f6f6\">";
            listShow = listShow + "<td width=\"10%\" height=\"30\"><div align=\"center\">" + pageWords[1] + " </div></td>\r";
            listShow = listShow + "<td width=\"45%\"><div align=\"center\">" + pageWords[2] + "</div></td>\r";
            listShow = listShow + "<td width=\"14%\"><div align=\"center\">" + pageWords[3] + "</div></td>\r";
            listShow = listShow + "<td width=\"16%\"><div align=\"center\">" + pageWords[4] + "</div></td>\r";
            listShow += "<td width=\"6%\"><div align=\"center\">&nbsp;</div></td>\r";
            listShow += "<td width=\"7%\"><div align=\"center\">&nbsp;</div></td>\r";
            listShow += "</tr>\r";


            DataRow Row;

            int sdatalength = ds1.Tables[0].Rows.Count;//获取本次DataTable数据总数

            for (int i = 0; i < sdatalength; i++)
            {

                Row = ds1.Tables[0].Rows[i];
                //其它内容为Row["字段名"].ToString().Trim()

                listShow += "<tr bgcolor=\"#E8F1FF\">\r";
                // Each record fills six cells: the class name, a title link to ../source.aspx by
                // sourceid, and the source_image1 path as both link target and text. These are
                // followed by the time and by links to source_modify.aspx and source_delete.aspx,
                // labelled pageWords[5] and [6].
                listShow = listShow + "<td width=\"10%\" height=\"30\"><div align=\"center\">" + Row["class_name"].ToString().Trim() + "</div></td>\r";

                listShow = listShow + "<td width=\"45%\"><div align=\"left\"><a href=\"../source.aspx?id=" + Row["sourceid"].ToString().Trim() + "\" target=\"_blank\">" + Row["source_title"].ToString().Trim() + "</a></div></td>\r";
                listShow = listShow + "<td width=\"14%\"><div align=\"center\"><a href=\"" + Row["source_image1"].ToString().Trim() + "\" target=\"_blank\">" + Row["source_image1"].ToString().Trim() + "</a></div></td>\r";

                listShow = listShow + "<td width=\"16%\"><div align=\"center\">" + Row["source_time"].ToString().Trim() + "</div></td>\r";
                listShow = listShow + "<td width=\"6%\"><div align=\"center\"><a href=\"source_modify.aspx?id=" + Row["sourceid"].ToString().Trim() + "\">" + pageWords[5] + "</a></div></td>\r";
                listShow = listShow + "<td width=\"7%\"><div align=\"center\"><a href=\"source_delete.aspx?id=" + Row["sourceid"].ToString().Trim() + "\">" + pageWords[6] + "</a></div></td>\r";


                listShow += "</tr>\r";
            }

            // A page with no rows still yields the header row and a closed table.
            listShow += "</table>\r";
        }
        return listShow;
    }

    //设置数据分页跳转连接
    private void BuildPager(int totalRecords, int currentPage, int pageSize, string pid)
    {
        // Shows at most 8 page numbers either side of currentPage. After the +1 and -1 on
        // pageCount, endIndex is the smaller of currentPage + 8 and PageCount. For example, page 5
        // of 7 gives pages 1 to 7 with both previous and next links.
        int currentIndex = 8;
        int beginIndex = 1;
        int endIndex = currentPage + currentIndex;

        int pageCount = PageCount;
        pageCount = pageCount + 1;

        if (currentPage > currentIndex)
        {
            beginIndex = currentPage - currentIndex;
        }

        if (endIndex > pageCount)
        {
            endIndex = pageCount - 1;
        }

        // Only {1} and {2} appear in the template; pid is joined in directly, so the first format
        // argument goes unused.
        string linkTemplate = "<a href='source_list.aspx?classid=" + pid + "&page={1}'>{2}</a>&nbsp;&nbsp;";
        System.Text.StringBuilder html = new System.Text.StringBuilder("");

        if (currentPage != beginIndex)
        {
            // The previous and next links both show pageWords[7] as their label; only the page
            // number in the URL differs.
            html.Append(string.Format(linkTemplate, pid,(currentPage - 1), "" + pageWords[7] + ""));
        }

        for (int i = beginIndex; (i <= endIndex); i++)
        {
            if (currentPage == i)
            {
                html.Append("<font color=red>" + i + "</font>&nbsp;&nbsp;");
            }
            else
            {
                html.Append(string.Format(linkTemplate, pid, i, ("[" + i + "]")));
            }
        }

        // No next link appears when the current page is the last number shown.
        if (currentPage != endIndex)
        {
            html.Append(string.Format(linkTemplate,pid, (currentPage + 1), "" + pageWords[7] + ""));
        }

        page_links.Text = html.ToString();
    }//页面分页连接结束

    //检测用户栏目权限
    protected bool checkedUlogin()
    {
        bool check = false;

        // A missing session entry converts to an empty string, so both missing and empty mean not
        // logged in.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            check = false;
        }
        else
        {
            check = true;

        }
        return check;
    }
}
