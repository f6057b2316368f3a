using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

public partial class publish_article_class : System.Web.UI.Page        
{
    //实例化类
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    /// <summary>
    /// The connection, command and reader fields are reassigned inside the methods below, which
    /// open and close them within the same call. ArticleClass2Col and Second_DataBind also declare
    /// locals with the same names, and these hide some of the fields.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Holds the Check_Integer result for the id query value. It stays null when id is missing or
    /// empty, or when the request is a postback.
    /// </summary>
    public string classid;
    /// <summary>
    /// RecordCount, PageCount, PageSize and current_view_page are set by ArticleClass2Col, which
    /// then passes them to Second_DataBind and to the pager builder.
    /// </summary>
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    public int i;
    public int PageSize;
    public int current_view_page;


    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything here runs only on the first request. Fields start at their defaults on every
        // request, so a postback leaves classid null.
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords(); WebCopyRight.Text = Conn_class.getWebCopyRight();
            //
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // The stored string is later concatenated into the stored procedure's where text
                // and into the pager base name, as well as being sent as a parameter.
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
            }
        }
    }

    /*浏览器广告*/
    public string getPageAdv(string pageName) // 浏览器广告
    {
        return (Conn_class.getPageAdv(pageName));
    }

    //新闻1列（右)
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // Returns the ArticleList1Col.html template with its repeating row section replaced by one
        // filled copy per article, newest articleid first. classid keeps one section, and
        // noclassid goes inside NOT IN (...), so it can be a comma list such as "3,7". A showItem
        // above 0 adds TOP, so 5 gives "select  top 5 * from ...". Any exception returns an empty
        // string.
        string table_td = null;//单元行
        //
        string SqlString = null;
        string sqlTop = null;
        string str0 = null;
        string news_pic = null;
        bool isnoclassid = false;//是否开启不显示的栏目
        //end
        string[] sqlArray;
        string strReturn;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                isnoclassid = true;
            }
            if (showItem > 0)
            {
                sqlTop = " top " + showItem + " ";
            }

            //生成SQL语句
            if (classid == "" || classid == null)
            {
                if (isnoclassid == true)//不显示的栏目
                {
                    SqlString = "select " + sqlTop + "* from Lt_article_data where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlString = "select " + sqlTop + "* from Lt_article_data order by articleid desc";
                }
            }
            else
            {
                if (isnoclassid == true)//不显示的栏目
                {
                    SqlString = "select " + sqlTop + "* from Lt_article_data where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlString = "select " + sqlTop + "* from Lt_article_data where classid=" + classid + " order by articleid desc";
                }
            }
            //end
            //读取模板
            sqlArray = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1);
            // getTemplate's result is used as [0], the whole template, and [1], the repeating row
            // text. After the loop, every row replaces [1] inside [0].
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(SqlString, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // Each row starts from a fresh copy of the row text, so placeholders filled for
                // one article never carry into the next.
                table_td = sqlArray[1];
                table_td = table_td.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                //是否显示标题图片
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    // The picture variant is used when image_title is anything but "0" and
                    // article_image1 is not blank. The title then appears only as the img alt
                    // text, and the width comes from Pic_width.
                    news_pic = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    table_td = table_td.Replace("$_item1", news_pic);//标题
                }
                else
                {
                    // Otherwise $_item1 becomes a text link, so articleid 42 links to
                    // /html/article_42.html with the title as both tooltip and text.
                    table_td = table_td.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");//标题
                }
                //end
                table_td = table_td + "\r";
                // Each filled row ends with a carriage return before it is appended.
                str0 = str0 + table_td;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            // The reader and connection are released before the template is put together. With no
            // rows, str0 is still null, and string.Replace with a null replacement deletes the row
            // section, leaving only the surrounding markup.
            Conn.Close(); Conn = null;

            //合成模板
            sqlArray[0] = sqlArray[0].Replace(sqlArray[1], str0);

            //赋值返回变量
            strReturn = sqlArray[0];
        }
        catch (Exception)
        {
            strReturn = "";
        }

        return strReturn;
    }

    //新闻分类模板引擎2
    public string ArticleClass2Col(int itemsBr, string StrBr)
    {
        //设置分页参数
        PageSize = Convert.ToInt32(ConfigurationManager.AppSettings["article_class_pageItems"].ToString());
        // PageSize comes from the article_class_pageItems app setting. It must be present and a
        // positive integer: a missing key throws on ToString, and zero makes the modulo below
        // throw DivideByZeroException.
        current_view_page = 1;
        //

        //获得记录总条数
        Conn = new SqlConnection(Conn_class.Return_Conn()); Conn.Open();
        // A null classid is sent as DBNull, which matches no rows, so RecordCount becomes 0. The
        // finally block closes the connection even when the query throws, and that exception then
        // leaves this method.
        try
        {
            SqlCommand Lt_SqlCommand = new SqlCommand("select count(articleid)"
                + " as totalNo from Lt_article_data where classid=@classid", Conn);
            Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
            SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.Read())
            {
                RecordCount = int.Parse(sql数据读取Reader["totalNo"].ToString());
            }
            else
            {
                RecordCount = 0;
            }
            sql数据读取Reader.Close(); Lt_SqlCommand.Dispose();
        }
        finally
        {
            Conn.Close();
        }
        //end

        //计算页码数
        if (RecordCount % PageSize == 0)
        {
            // Rounds up: 25 records at 10 per page gives 25 % 10 = 5, so 25 / 10 + 1 = 3 pages. 20
            // records gives exactly 2.
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }

        //当前页
        if ((Request.QueryString["page"] != null) && (System_object.Check_Integer(Request.QueryString["page"]) != "0"))
        {
            // The page value is used only when present and when Check_Integer does not return "0".
            // The raw query text, not the checked string, is what gets converted.
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }

        //判断当前页是否合法
        if (PageCount < current_view_page && current_view_page > 1)
        {
            // A page past the last one sends the browser to the site root, and Redirect(string)
            // ends the response, so nothing below runs. Page 1 is never redirected, so an empty
            // section with PageCount 0 still renders page 1.
            Response.Redirect("/");
        }
        //数据绑定(使用存储过程）
        string strHtml = Second_DataBind(PageSize, current_view_page, itemsBr, StrBr);

        //返回页码链接
        ArticlePageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "article_class_" + classid + "", "Pre", "Next");
        // The connection was already closed in the finally block, so this only clears the field.
        Conn.Close(); Conn = null;

        return strHtml;
    }

    //第二页面显示
    public string Second_DataBind(int PageSize, int current_page_, int itemsBr, string StrBr)
    {
        // Builds one page of a section. prodcu_PageList receives the page number, page size, table
        // name, key column and a where clause, and the first table of the filled DataSet is taken
        // as that page's rows. The section name fills $_item0 in the header, each row fills a copy
        // of the marked block, and the footer follows.
        string str0 = null;
        string str1 = null;
        string str2 = null;
        string tr = null;
        int br;
        string table_td = null;
        string str_0 = null;
        string strHTMLPate = null;

        try
        {
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn()); Conn.Open();
            SqlDataAdapter sqlComm = new SqlDataAdapter("prodcu_PageList", Conn);
            sqlComm.SelectCommand.CommandType = CommandType.StoredProcedure;
            sqlComm.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            sqlComm.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            sqlComm.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_article_data");
            sqlComm.SelectCommand.Parameters.AddWithValue("@Tbid", "articleid");
            sqlComm.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");
            DataSet ds = new DataSet();
            sqlComm.Fill(ds);
            if (ds != null)
            {
                br = 0;
                // str1 is taken from before the <!--<2--> marker and str2 from after <!--2>-->.
                // td2 is the text between them with both markers restored, and those markers stay
                // in every rendered row because this method never strips them.
                string sqlreadString = System_object.ReadFile(Server.MapPath("~/template/article_class.html"));
                str1 = System_object.GetPreString(sqlreadString, "<!--<2-->");
                str2 = System_object.GetEndString(sqlreadString, "<!--2>-->");
                string td2 = "<!--<2-->" + System_object.GetsubString(sqlreadString, "<!--<2-->", "<!--2>-->") + "<!--2>-->";//文章标题
                //表格行
                //绑定数据
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                // A second connection is opened for the section lookup while the local Conn is
                // still open. On the normal path both are closed before returning.
                Conn_.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_article_class"
                    + " where classid=@classid", Conn_);
                Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    //栏目名称
                    tr = str1.Replace("$_item0", sql数据读取Reader["class_name"].ToString().Trim());
                    // i is the row count captured once when the loop starts, and j walks the rows
                    // in DataSet order.
                    for (int i = ds.Tables[0].Rows.Count, j = 0; j < i; j++)
                    {
                        DataRow dr = ds.Tables[0].Rows[j];
                        br = br + 1;
                        table_td = td2.Replace("$_item1", "<a href=\"/html/article_" + dr["articleid"].ToString().Trim() + ".html\" title=\"" + dr["article_title"].ToString().Trim() + "\">" + dr["article_title"].ToString().Trim() + "</a>");
                        str_0 += table_td;
                        // br counts rendered rows, and StrBr plus a carriage return follows every
                        // itemsBr-th row; with itemsBr 3, that is after rows 3, 6 and 9. An empty
                        // StrBr adds nothing. An itemsBr of 0 makes the modulo throw, and the
                        // catch turns that into a null result.
                        if (br >= itemsBr && br % itemsBr == 0 && StrBr != "")
                        {
                            str_0 += StrBr + "\r";
                        }
                    }
                    // Header, rows and footer are joined only when the section row exists.
                    // Otherwise str0 stays null and the method returns null.
                    str0 = str0 + tr + str_0 + str2;
                }
                //end
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn_.Close(); Conn_ = null;
                //end
            }
            Conn.Close();
            Conn = null;
            strHTMLPate = str0;
        }
        catch (Exception ex)
        {
            strHTMLPate = null;
        }

        return strHTMLPate;
    }
}
