/*
 * Shows one page of photos in a chosen category as a grid with view, modify, delete and reply
 * links, plus page-number links. Page_Load validates ptypeid, counts the Lt_photo_data rows for
 * that class on the connection held in the Conn field, and works out PageCount. It then calls
 * Second_DataBind and BuildPager on that same open connection and page state before closing it.
 * Second_DataBind reads Conn, PageSize and ptypeid from fields, and BuildPager reads PageCount, so
 * these must be set first. Missing or non-numeric input sends the user back to photo_cls.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text;//数据分页

using System.Data.SqlClient;//数据库
public partial class admin_photo_list : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] pageWords;
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;

    public DataSet ds;
    public DataRow LANRow;
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    public int i;

    //翻页代码开始
    public int PageSize;
    //翻页代码结束

    public int current_view_page;//当前页
    /// <summary>
    /// Holds the category id after it has been parsed as an integer and written back as text. The
    /// count query, the stored procedure's WHERE text and the pager links all build on this value.
    /// </summary>
    public string ptypeid;//图片类别ID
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
        pageWords = System_object.PageWords(4, "photo_list.aspx", Server.MapPath("~/admin/xml/photo_list.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        //2、开始填充数据
        if (!Page.IsPostBack)
        {
            // Redirect already ends the response; the return makes the exit explicit.
            if (Request.QueryString["ptypeid"] == "" || Request.QueryString["ptypeid"] == null)
            {
                Response.Redirect("photo_cls.aspx");
                return;
            }

            //取得传递参数值
            ptypeid = Request.QueryString["ptypeid"].ToString().Trim();

            int ptypeidValue;
            // Parsing and writing back through int keeps only the integer, so ' 007 ' becomes '7',
            // while 'abc' returns the user to the category list.
            if (!int.TryParse(ptypeid, out ptypeidValue))
            {
                Response.Redirect("photo_cls.aspx");
                return;
            }
            ptypeid = ptypeidValue.ToString();

            //以下是分页代码
            PageSize = 15;//定义每页的条数

            // Defaults to the first page when no usable page value is given.
            current_view_page = 1;

            
            
            //打开数据连接
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();

            //构造sql语句，取得记录总数
            SqlCommand Mycommand = new SqlCommand("select count(photoid) as totalNo from Lt_photo_data where classid=" + ptypeid + "", Conn);
            // The count query returns one row even for an empty class, so the else branch only
            // supplies a fallback of zero.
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
                // This is ceiling division. With 31 photos at 15 per page, 31 % 15 = 1, so
                // PageCount = 2 + 1 = 3. With 30 photos PageCount is exactly 2, and with 0 photos
                // it is 0.
                PageCount = (int)(RecordCount / PageSize);
            }
            else
            {
                PageCount = (int)(RecordCount / PageSize + 1);
            }

            //如果有传值，将值赋与当前页
            if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
            {
                // The page value is used only when Check_Integer does not return "0"; otherwise
                // page 1 stays.
                current_view_page = Convert.ToInt32(Request.QueryString["page"]);
            }

            //如果当前页大于总页数则转到首页
            if (PageCount < current_view_page)
            {
                // With PageCount 0 (an empty class), page 1 already exceeds it, so an empty
                // category also lands here. The connection is closed first because the redirect
                // ends the response before the close further down.
                Conn.Close();
                Conn = null;
                Response.Redirect("photo_cls.aspx");
            }


            //动态数据绑定
            LiteralPageText.Text = Second_DataBind(current_view_page);


            //翻页连接
            BuildPager(RecordCount, current_view_page, PageSize, ptypeid);
            //以上是分页代码


            //关闭数据连接
            Conn.Close();
            Conn = null;
           
        }
    }


    //填充记录

    //第二种方法_DataBind()
    protected string Second_DataBind(int current_page_)
    {
        // Starts as null, and += treats a null string as empty, so the first append works.
        string Allow_ = null;

        //存储过程返回一个表（分页）
        SqlDataAdapter Command1 = new SqlDataAdapter("prodcu_PageList", Conn);
        Command1.SelectCommand.CommandType = CommandType.StoredProcedure;
        // prodcu_PageList takes the page number, page size, table name, key column and a WHERE
        // text. The WHERE text is built from ptypeid, which Page_Load has already reduced to an
        // integer.
        Command1.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
        Command1.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
        Command1.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_photo_data");
        Command1.SelectCommand.Parameters.AddWithValue("@Tbid", "photoid");
        Command1.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + ptypeid + "");

        DataSet ds1 = new DataSet();
        // The rows for the requested page are read from the first table of ds1.
        Command1.Fill(ds1);


        if (ds1 != null)
        {
            Allow_ += "<table width=\"99%\" border=\"1\" cellpadding=\"0\" cellspacing=\"0\" bordercolor=\"#dedede\">\r";
            Allow_ += "<tr>";
            DataRow Row;

            int sdatalength = ds1.Tables[0].Rows.Count;//获取本次DataTable数据总数
            string img_url = "";

            for (int i = 0; i < sdatalength; i++)
            {
                Row = ds1.Tables[0].Rows[i];

                img_url = Row["photo_image1"].ToString().Trim();

                Allow_ += "<td><table width=\"160\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr><td><div align=\"center\">";
                Allow_ = Allow_ + "<a href=\"../photo.aspx?id=" + Row["photoid"] + "\" target=\"_blank\"><img src=\"" + HttpUtility.HtmlAttributeEncode(img_url) + "\" width=\"150\" alt=\"" + Row["photo_title"] + "\"  border=\"0\" /></a>";
                Allow_ = Allow_ + "<br /><a href=\"../photo.aspx?id=" + Row["photoid"] + "\" title=\"" + Row["photo_title"] + "\" target=\"_blank\">" + Row["photo_title"] + "</a>";
                Allow_ = Allow_ + "<br /><a href=\"photo_modify.aspx?id=" + Row["photoid"] + "\"><font color=\"#0000CC\">Modify</font></a>";
                Allow_ = Allow_ + "、<a href=\"delphoto.aspx?id=" + Row["photoid"] + "&ptypeid=" + ptypeid + "\"><font color=\"#FF0000\">Delete</font></a>";
                Allow_ = Allow_ + "、<a href=\"preplylist.aspx?id=" + Row["photoid"] + "&ptypeid=" + ptypeid + "\"><font color=\"#0000cc\">" + pageWords[3] + "</font></a></div></td></tr></table></td>";

                // A new table row starts after cells 5, 11 and so on, giving six photos per row.
                // With PageSize 15, a full page fills rows of 6, 6 and 3.
                switch (i)
                {
                    case 5: Allow_ += "</tr><tr>"; break;
                    case 11: Allow_ += "</tr><tr>"; break;
                    case 17: Allow_ += "</tr><tr>"; break;
                    case 23: Allow_ += "</tr><tr>"; break;
                    case 29: Allow_ += "</tr><tr>"; break;
                    case 35: Allow_ += "</tr><tr>"; break;
                }
            }

            Allow_ += "</tr></table>\r";
        }

        return Allow_;
    }



    /// <summary>
    /// Writes previous, numbered and next links into page_links, showing at most 8 page numbers
    /// either side of the current page. pageCount is raised by one and later lowered by one, so
    /// endIndex ends as the smaller of currentPage + 8 and PageCount. For example, page 12 of 25
    /// gives pages 4 to 20 with both previous and next links, and page 3 of 3 gives pages 1 to 3
    /// with a previous link but no next link.
    /// </summary>
    private void BuildPager(int totalRecords, int currentPage, int pageSize, string pid)
    {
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

        // The template uses only {1} (page) and {2} (label). pid is concatenated in directly, so
        // the first format argument is never referenced.
        string linkTemplate = "<a href='photo_list.aspx?ptypeid=" + pid + "&page={1}'>{2}</a>&nbsp;&nbsp;";
        System.Text.StringBuilder html = new System.Text.StringBuilder("");

        // No previous link appears when the current page is the first number shown; on page 1
        // beginIndex is 1, so there is none.
        if (currentPage != beginIndex)
        {
            html.Append(string.Format(linkTemplate, pid,(currentPage - 1), "" + pageWords[1] + ""));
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

        // No next link appears when the current page is the last number shown, which near the end
        // means the final page.
        if (currentPage != endIndex)
        {
            html.Append(string.Format(linkTemplate, pid, (currentPage + 1), "" + pageWords[2] + ""));
        }

        page_links.Text = html.ToString();
    }//页面分页连接结束


    //检测用户栏目权限
    protected bool checkedUlogin()
    {
        bool check = false;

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
