/*
 * Builds the HTML for a product class page. On a first request, Page_Load reads the class row
 * chosen by the id query value and overrides the page title, keywords and description with it.
 * ProductList1 counts that class's products, works out the page count, checks the page query value
 * and then calls Second_DataBind. Second_DataBind pages through a stored procedure and fills a
 * template block once per row. ProductClass and NewsPro1Col fill other templates from catalog,
 * class and article queries. The classid field that ProductList1 and Second_DataBind filter by is
 * set only in Page_Load, and the connection, command and reader fields are shared by several
 * methods, each of which opens, uses and nulls them in turn.
 */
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
using System.Text.RegularExpressions;

public partial class _class : System.Web.UI.Page {
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Page meta strings from Conn_class. Page_Load overwrites slot 0 with the title, slot 4 with
    /// the keywords and slot 5 with the description when the class row supplies them.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    /// <summary>
    /// Conn and its command and reader serve the outer queries. The underscore pair serves the
    /// nested child-class query in ProductClass, because a connection carries only one open reader
    /// at a time.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Paging state filled by ProductList1 and passed to BuildPager for the navigation links.
    /// </summary>
    public int RecordCount = 0;
    public int PageCount = 0;
    public int CurrentPage;
    public int ItemIndex;
    public int PageSize = 0;//定义PageSize变量记录每页的数量
    public int current_view_page = 0;//定义current_view_page变量记录当前页数
    /// <summary>
    /// Class filter from the id query value. It stays unset unless Page_Load sees a non-empty id on
    /// a first request, and it is read by ProductList1, Second_DataBind and the pager link.
    /// </summary>
    public string classid;
    protected void Page_Load(object sender, EventArgs e)
    {
        //显示页面
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            //网页标题
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // What gets stored and bound later is the value returned by Check_Integer, not the
                // raw query text.
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where classid=@classid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // When no class row matches, the defaults from WebPageKeyWords() stay in place.
                if (sql数据读取Reader.Read())
                {
                    //标题
                    if (sql数据读取Reader["page_title"].ToString().Trim() != "")
                    {
                        // A blank page_title falls back to the class name, so once a row exists
                        // the title slot is set by one branch or the other.
                        WebPageKeyWords[0] = sql数据读取Reader["page_title"].ToString().Trim();
                    }
                    else
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["class_name"].ToString().Trim();
                    }
                    //关健词
                    if (sql数据读取Reader["page_keywords"].ToString().Trim() != "")
                    {
                        // Keywords and description are replaced only when the row has non-blank
                        // text, so the site defaults stay otherwise.
                        WebPageKeyWords[4] = sql数据读取Reader["page_keywords"].ToString().Trim();
                    }
                    //描述
                    if (sql数据读取Reader["page_description"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[5] = sql数据读取Reader["page_description"].ToString().Trim();
                    }


                }
                // The reader is closed before the connection because an open reader keeps the
                // connection busy.
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }

        }
    }

    #region 获取自定义页
    public string ProductList1(int Textlenth, int Pic_width, int Pic_height)
    {

        // Rows per page come from the product_class_pageItems app setting. It must parse as a
        // positive integer because it is the divisor in the page count below.
        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["product_class_pageItems"].ToString());
        current_view_page = 1; //当前页数
        //获取记录集的总页数
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();

        // Counts only the products in the current class, so the page count matches the filtered
        // list that Second_DataBind fetches.
        SqlCommand Lt_SqlCommand = new SqlCommand("select count(productid) as totalNo from Lt_products where classid=@classid", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
        SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read())
        {
            RecordCount = int.Parse(sql数据读取Reader["totalNo"].ToString());    //获取记录总数
        }
        else
        {
            RecordCount = 0;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();

        // This is ceiling division. With 23 products and PageSize 10, 23 % 10 = 3, so PageCount =
        // 2 + 1 = 3; with 20 products it is exactly 2.
        if ((RecordCount % PageSize) == 0)
        {
            PageCount = RecordCount / PageSize;
            //计算总页数
        }
        else
        {
            PageCount = (RecordCount / PageSize) + 1;
            //计算总页数
        }
        //获取page值，如果不存在或page不是数字类型，则将current_view_page设置为1；
        if (Request.QueryString["page"] != null)
        {
            // The page value is taken only when Check_Integer does not return "0". Convert.ToInt32
            // then runs on the raw query text, not on the checked value.
            if (System_object.Check_Integer(Request.QueryString["page"]) != "0")
            {
                current_view_page = Convert.ToInt32(Request.QueryString["page"]);
            }
        }
        //当前页数大于总页数时，跳转到首页
        if (PageCount < current_view_page && current_view_page > 1)
        {
            // A page past the end redirects to the site root, but page 1 never does, so an empty
            // class with PageCount 0 still renders its empty list. Conn is closed first because
            // Response.Redirect ends the request and the lines below would not run.
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }
        //数据库查询
        string StrList = null;
        // Second_DataBind opens its own connection, so Conn stays open beside it until the pager
        // is built.
        StrList = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);
        //绑定分页导航
        ProductsPgeLink.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "class.aspx?id=" + classid + "", "Pre", "Next");
        Conn.Close();
        Conn = null;
        return StrList;
    }

    /// <summary>
    /// Fetches one page of products and renders each row into the repeat block of
    /// ProductList1.html. The template is split at the &lt;!--&lt;1--&gt; and &lt;!--1&gt;--&gt;
    /// markers into a prefix, the block and a suffix, and a copy of the block has its $_item1 to
    /// $_item4 placeholders replaced per row. The result is prefix + rows + suffix, or null if any
    /// step throws. The PageSize parameter hides the field of the same name.
    /// </summary>
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string StrTemp;
        string StrTemp1 = null;
        string sqlpice = null;
        string sqlremark = null;
        string StrList = null;
        string Str_article = null;
        string StrLen = null;
        string StrEnd = null;
        string temp_string = null;

        try
        {
            #region 调用存储过程
            SqlConnection thisConnection = new SqlConnection(Conn_class.Return_Conn());
            thisConnection.Open();
            // The prodcu_PageList stored procedure receives the page number, the page size, the
            // view name, its key column and a where clause built from classid. Only the first
            // returned table is read.
            SqlDataAdapter adapter2 = new SqlDataAdapter("prodcu_PageList", thisConnection);
            adapter2.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter2.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            adapter2.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            adapter2.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_products_view");
            adapter2.SelectCommand.Parameters.AddWithValue("@Tbid", "productid");
            adapter2.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");
            DataSet ds = new DataSet();
            adapter2.Fill(ds);


            #endregion

            if (ds != null)
            {
                //读出数据
                temp_string = System_object.ReadFile(Server.MapPath(@"~/template/ProductList1.html"));
                // Str_article keeps its markers, so every copy carries them; they are stripped
                // once after the loop.
                Str_article = "<!--<1-->" + System_object.GetsubString(temp_string, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                StrLen = System_object.GetPreString(temp_string, "<!--<1-->");
                StrEnd = System_object.GetEndString(temp_string, "<!--1>-->");
                for (int rowCount = ds.Tables[0].Rows.Count, rowi = 0; rowi < rowCount; rowi++)
                {
                    StrTemp1 = Str_article;
                    DataRow dr = ds.Tables[0].Rows[rowi];

                    //图片
                    if (dr["product_pices"].ToString().Trim().Length > 2)
                    {
                        sqlpice = dr["product_pices"].ToString().Trim();
                        // Several pictures are stored pipe-separated and only the first is shown,
                        // so "a.jpg|b.jpg" becomes "a.jpg".
                        if (sqlpice.IndexOf("|") >= 0) sqlpice = sqlpice.Substring(0, sqlpice.IndexOf("|"));
                    }
                    else
                    {
                        sqlpice = "/product/images/product_demo.gif";
                    }
                    //简介
                    sqlremark = Regex.Replace(dr["product_remark"].ToString(), @"<[^>]*>", "");
                    if (sqlremark.Length > lenth)
                    {
                        sqlremark = sqlremark.Substring(0, lenth);
                    }

                    StrTemp = "<a href=\"product.aspx?id=" + dr["productid"].ToString() + "\" title=\"" + dr["product_name"].ToString().Trim() + "\"><img src=\"" + sqlpice + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["product_name"].ToString().Trim() + "\" /></a>";
                    StrTemp1 = StrTemp1.Replace("$_item1", StrTemp);
                    StrTemp1 = StrTemp1.Replace("$_item2", "<a href=\"product.aspx?id=" + dr["productid"].ToString() + "\" title=\"" + dr["product_name"].ToString().Trim() + "\">" + dr["product_name"].ToString().Trim() + "</a>");
                    StrTemp1 = StrTemp1.Replace("$_item3", sqlremark);
                    // Shows the stored price after a yen sign, with a literal ".00" appended.
                    StrTemp1 = StrTemp1.Replace("$_item4", "￥" + dr["product_price2"].ToString() + ".00");

                    StrList = StrList + StrTemp1; //整列表
                }
            }
            thisConnection.Close();
            thisConnection = null;
            // With no rows StrList is null, so ?? keeps the Replace calls from throwing and an
            // empty page still returns the prefix and suffix.
            StrList = (StrList ?? "").Replace("<!--<1-->", "");
            StrList = StrList.Replace("<!--1>-->", "");
            // Line breaks inside the repeated blocks are removed. The prefix and suffix, added
            // afterwards, keep theirs.
            StrList = StrList.Replace("\r\n", "");

            StrList = StrLen + StrList + StrEnd;
        }
        catch (Exception e)
        {
            // Failure gives callers null here, while ProductClass and NewsPro1Col return an empty
            // string.
            StrList = null;
        }
        return StrList;
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// 产品目录及分类导航
    /// </summary>
    public string ProductClass(int itemsBr, string StrBr)
    {
        // Builds catalog navigation from ProductClass.html. Block 1 is repeated per catalog, with
        // $_item0 as the catalog link, and block 2, which must sit inside block 1, is repeated per
        // class, with $_item1 as the class link. Catalogs, top-level classes and their children
        // are read by three nested readers, each on its own connection. Only two class levels are
        // rendered, and the children follow directly after their parent.
        string StrCatalog = null;
        string StrList = null;
        string StrList1 = null;
        string subClassId = null;
        string catalogName = null;
        string StrLen = null;
        string StrEnd = null;
        int items = 0;
        string temp_string;
        string Str_article;
        string Str_class;
        SqlConnection catalogConn;
        SqlCommand catalogCommand;
        SqlDataReader catalogReader;
        string Str_result;
        try
        {
            #region info
            temp_string = System_object.ReadFile(Server.MapPath(@"~/template/ProductClass.html"));
            StrLen = System_object.GetPreString(temp_string, "<!--<1-->");
            StrEnd = System_object.GetEndString(temp_string, "<!--1>-->");
            Str_article = "<!--<1-->" + System_object.GetsubString(temp_string, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            Str_class = "<!--<2-->" + System_object.GetsubString(temp_string, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            #endregion
            #region 导航
            catalogConn = new SqlConnection(Conn_class.Return_Conn());
            catalogConn.Open();
            catalogCommand = new SqlCommand("select * from Lt_catalog  order by catalog_order ASC", catalogConn);
            catalogReader = catalogCommand.ExecuteReader();
            while (catalogReader.Read())
            {
                // The counter and the class list restart for each catalog, so line breaks are
                // counted within one catalog only.
                items = 0;
                StrList1 = null;
                catalogName = catalogReader["catalog_name"].ToString().Trim();
                StrCatalog = Str_article.Replace("$_item0", "<a href=\"catalog.aspx?id=" + catalogReader["catalogid"].ToString().Trim() + "\" title=\"" + catalogName + "\">" + catalogName + "</a>");

                //一级分类
                Conn = new SqlConnection(Conn_class.Return_Conn());
                // A second connection is needed because catalogReader is still open on
                // catalogConn.
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid and parentid=0 order by class_order ASC", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@catalogid", catalogReader["catalogid"]);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    items += 1;
                    subClassId = sql数据读取Reader["classid"].ToString().Trim();
                    StrList1 = StrList1 + Str_class.Replace("$_item1", "<a href=\"class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                    // After every itemsBr-th link, StrBr and a carriage return are added and the
                    // counter resets; with itemsBr 3 a break follows links 3, 6 and 9. An itemsBr
                    // of 0 makes the modulo throw, and the catch returns an empty string.
                    if (items >= itemsBr && items % itemsBr == 0 && StrBr != "")
                    {
                        items = 0;
                        StrList1 = StrList1 + StrBr + "\r";
                    }

                    //二级分类
                    Conn_ = new SqlConnection(Conn_class.Return_Conn());
                    // Child classes are rows whose parentid is the current top-level classid. They
                    // share the same counter, so breaks fall across parent and child links alike.
                    Conn_.Open();
                    Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid and parentid=@parentid order by class_order ASC", Conn_);
                    Lt_SqlCommand_.Parameters.AddWithValue("@catalogid", catalogReader["catalogid"]);
                    Lt_SqlCommand_.Parameters.AddWithValue("@parentid", sql数据读取Reader["classid"]);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read())
                    {
                        items += 1;
                        StrList1 = StrList1 + Str_class.Replace("$_item1", "<a href=\"class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                        if (items >= itemsBr && items % itemsBr == 0 && StrBr != "")
                        {
                            items = 0;
                            StrList1 = StrList1 + StrBr + "\r";
                        }
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                    Conn_.Close();
                    Conn_ = null;
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;

                // The full block-2 template inside this catalog's copy is swapped for the
                // collected class links. A catalog with no classes leaves StrList1 null, and the
                // Replace then removes the block.
                StrList += StrCatalog.Replace(Str_class, StrList1);
            }
            catalogReader.Close();
            catalogCommand.Dispose();
            catalogConn.Close();
            catalogConn = null;
            #endregion
            // Markers for both blocks are removed before the list is wrapped in the prefix and
            // suffix.
            StrList = (StrList ?? "").Replace("<!--<1-->", "");
            StrList = StrList.Replace("<!--1>-->", "");
            StrList = StrList.Replace("\r\n", "");
            StrList = StrList.Replace("<!--<2-->", "");
            StrList = StrList.Replace("<!--2>-->", "");
            StrList = StrList.Replace("\r\n", "");

            Str_result = StrLen + StrList + StrEnd; //整列表
        }
        catch (Exception)
        {
            // Any failure yields empty navigation rather than an error page.
            Str_result = "";
        }
        return Str_result;
    }
    #endregion


    /// <summary>
    /// 输出新闻列表,无来源
    /// </summary>
    /// <param name="classid">分类ID</param>
    /// <param name="noclassid">去所指定的分类</param>
    /// <param name="showItem">记录数量</param>
    /// <returns>新闻列表</returns>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // Lists articles newest first by articleid, optionally limited to showItem rows with TOP,
        // kept to classid and kept away from noclassid. The classid parameter hides the field.
        // NewsPro1Col.html comes from getTemplate, and the code uses element 1 as the per-row
        // block and element 0 as the full text that contains it.
        string sqlstr = null;
        string sqlrecord = null;
        string Str_article;
        string StrList = null;
        string StrTemp1 = null;
        string StrTemp = null;
        bool getNoClassId = false;
        string[] temp_strings1;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                getNoClassId = true;//去特殊项
            }
            // A showItem of zero or less leaves sqlrecord null, which concatenates as nothing, so
            // every matching row is returned.
            if (showItem > 0)
            {
                sqlrecord = " top " + showItem + " ";
            }
            if (classid == "" || classid == null)
            {
                if (getNoClassId)
                {
                    // noclassid is placed in the query text as a single value compared with <>.
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view where classid<>" + noclassid + " order by articleid desc";
                }
                else
                {
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (getNoClassId)
                {
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view where classid=" + classid + " and classid<>" + noclassid + " order by articleid desc";
                }
                else
                {
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }
            }
            temp_strings1 = Conn_class.getTemplate(Server.MapPath(@"~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(sqlstr, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                StrTemp1 = temp_strings1[1];
                StrTemp1 = StrTemp1.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // An image link replaces the title link when image_title is not "0" and
                // article_image1 is non-blank. The image link carries only alt text, not a title
                // attribute.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    StrTemp = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    StrTemp1 = StrTemp1.Replace("$_item1", StrTemp);
                }
                else
                {
                    StrTemp1 = StrTemp1.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }

                // Rows are joined by a carriage return.
                StrList = StrList + StrTemp1 + "\r"; //整列表
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            Conn.Close();
            Conn = null;


            // The row block inside the full template is replaced by the joined rows. With no rows
            // StrList is null and the block is simply removed.
            temp_strings1[0] = temp_strings1[0].Replace(temp_strings1[1], StrList);
            Str_article = temp_strings1[0];
        }

        catch (Exception)
        {
            // Any failure returns an empty string.
            Str_article = "";
        }

        return Str_article;
    }
}
