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
using System.Text.RegularExpressions;

public partial class publish_catalog : System.Web.UI.Page     
{
    //实例化类
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    /// <summary>
    /// The connection, command and reader fields are reassigned by the methods below. ProductClass
    /// uses both pairs at once for nested queries, while ProductList2 and Second_DataBind hide some
    /// of them with locals of the same name.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    public int i;
    public int PageSize;
    public int current_view_page;
    /// <summary>
    /// The Check_Integer result for the id query value, read by ProductList2 and Second_DataBind.
    /// It stays null on a postback or when id is missing or empty.
    /// </summary>
    public string catalogid;


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            //
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                catalogid = System_object.Check_Integer(Request.QueryString["id"].ToString()); ;
                //
                Conn = new SqlConnection(Conn_class.Return_Conn()); Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_catalog"
                    + " where catalogid=@catalogid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@catalogid", catalogid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    if (sql数据读取Reader["catalog_title"].ToString().Trim() != "")
                    {
                        // The title wins when it is not blank and the name is used otherwise, so
                        // entry 0 is always overwritten once a row is found.
                        WebPageKeyWords[0] = sql数据读取Reader["catalog_title"].ToString().Trim();
                    }
                    else
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["catalog_name"].ToString().Trim();
                    }
                    if (sql数据读取Reader["catalog_keywords"].ToString().Trim() != "")
                    {
                        // Keywords and description replace entries 4 and 5 only when they are not
                        // blank. The array needs at least six entries, or these writes throw
                        // IndexOutOfRangeException.
                        WebPageKeyWords[4] = sql数据读取Reader["catalog_keywords"].ToString().Trim();
                    }
                    if (sql数据读取Reader["catalog_description"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[5] = sql数据读取Reader["catalog_description"].ToString().Trim();
                    }
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close(); Conn = null;

            }
        }
    }

    /*商品列表模板引擎2*/
    public string ProductList2(int Textlenth, int Pic_width, int Pic_height)
    {
        //设置分页参数
        PageSize = Convert.ToInt32(ConfigurationManager.AppSettings["product_class_pageItems"].ToString());
        // PageSize comes from the product_class_pageItems app setting and must be a positive
        // integer, because it is used as a divisor below.
        current_view_page = 1;
        //

        //获得记录总条数
        Conn = new SqlConnection(Conn_class.Return_Conn()); Conn.Open();
        SqlCommand Lt_SqlCommand = new SqlCommand("select count(productid)"
            + " as totalNo from Lt_products_view where catalogid=@catalogid", Conn);
        // A null catalogid is sent as an empty string rather than DBNull.
        Lt_SqlCommand.Parameters.AddWithValue("@catalogid", catalogid ?? "");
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
        //end

        //计算页码数
        if (RecordCount % PageSize == 0)
        {
            // Rounds up: 41 products at 20 per page gives 41 % 20 = 1, so 41 / 20 + 1 = 3 pages.
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }

        //当前页
        if ((Request.QueryString["page"] != null) && (System_object.Check_Integer(Request.QueryString["page"]) != "0"))
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }

        //判断当前页是否合法
        if (PageCount < current_view_page && current_view_page > 1)
        {
            // The shared connection is closed here because Response.Redirect(string) ends the
            // response, and the close further down would not run.
            Conn.Close(); Conn = null;
            Response.Redirect("/");
        }
        //数据绑定(使用存储过程）
        string strHtml = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);

        //返回页码链接
        ProductsPgeLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "catalog_" + catalogid + "", "Pre", "Next");
        // On the normal path the count connection stays open until the page rows and the pager
        // have been built.
        Conn.Close(); Conn = null;

        return strHtml;
    }

    //第二页面显示
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        // Renders one page of the catalog's products from Lt_products_view. For each row it fills
        // a copy of the <!--<1--> block of ProductList2.html with a picture link, a name link, a
        // plain-text remark and the price, then wraps the rows in the template's header and
        // footer. Any exception returns null.
        string table_td = null;
        string images_url = null;
        string date_title = null;
        string title = null;
        string remark = null;
        string str0 = null;
        string str1 = null;
        string str2 = null;
        string strReturn = null;

        try
        {
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn()); Conn.Open();
            SqlDataAdapter sqlComm = new SqlDataAdapter("prodcu_PageList", Conn);
            sqlComm.SelectCommand.CommandType = CommandType.StoredProcedure;
            sqlComm.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            sqlComm.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            sqlComm.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_products_view");
            sqlComm.SelectCommand.Parameters.AddWithValue("@Tbid", "productid");
            sqlComm.SelectCommand.Parameters.AddWithValue("@Where", "catalogid=" + catalogid + "");
            DataSet ds = new DataSet();
            sqlComm.Fill(ds);
            if (ds != null)
            {
                string sqlreadString = System_object.ReadFile(Server.MapPath("~/template/ProductList2.html"));
                // tableString is the row block with its markers put back. str1 and str2 are taken
                // from before and after those markers.
                string tableString = "<!--<1-->" + System_object.GetsubString(sqlreadString, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                str1 = System_object.GetPreString(sqlreadString, "<!--<1-->");
                str2 = System_object.GetEndString(sqlreadString, "<!--1>-->");
                for (int i = ds.Tables[0].Rows.Count, j = 0; j < i; j++)
                {
                    table_td = tableString;
                    DataRow dr = ds.Tables[0].Rows[j];
                    // product_pices can hold several paths separated by "|", and only the first is
                    // shown, so "a.jpg|b.jpg" gives "a.jpg". A trimmed value of two characters or
                    // fewer falls back to the demo picture.
                    if (dr["product_pices"].ToString().Trim().Length > 2)
                    {
                        images_url = dr["product_pices"].ToString().Trim();
                        if (images_url.IndexOf("|") >= 0) images_url = images_url.Substring(0, images_url.IndexOf("|"));
                    }
                    else
                    {
                        images_url = "/product/images/product_demo.gif";
                    }
                    if (dr["product_remark"].ToString().Length > lenth)
                    {
                        // Tags are stripped with the pattern <[^>]*>, but the length test uses the
                        // raw text, and Math.Min keeps Substring in range when stripping left
                        // fewer than lenth characters. For example, "<b>Hello world</b>" is 18
                        // long, so with lenth 5 it becomes "Hello".
                        remark = Regex.Replace(dr["product_remark"].ToString(), "<[^>]*>", ""); remark = remark.Substring(0, Math.Min(lenth, remark.Length));
                    }
                    else
                    {
                        remark = Regex.Replace(dr["product_remark"].ToString(), "<[^>]*>", "");
                    }
                    // The picture link and the name link both point to
                    // /html/product_{productid}.html, with the product name as tooltip and alt
                    // text.
                    title = "<a href=\"/html/product_" + dr["productid"].ToString() + ".html\" title=\"" + dr["product_name"].ToString().Trim() + "\"><img src=\"" + images_url + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["product_name"].ToString().Trim() + "\" /></a>";

                    table_td = table_td.Replace("$_item1", title); //标题
                    table_td = table_td.Replace("$_item2", "<a href=\"/html/product_" + dr["productid"].ToString() + ".html\" title=\"" + dr["product_name"].ToString().Trim() + "\">" + dr["product_name"].ToString().Trim() + "</a>");
                    table_td = table_td.Replace("$_item3", remark);  //备注
                    // The price is product_price2 as stored followed by a literal ".00", so a
                    // stored 99 shows as ￥99.00.
                    table_td = table_td.Replace("$_item4", "￥" + dr["product_price2"].ToString() + ".00");

                    str0 += table_td;
                }

            }
            Conn.Close();
            Conn = null;

            //过滤HTML标记
            str0 = (str0 ?? "").Replace("<!--<1-->", "");
            str0 = str0.Replace("<!--1>-->", "");
            // Markers and CRLF are removed from the joined rows only. Header and footer keep
            // theirs. When the page has no rows, str0 is still null here, and the list is then
            // empty.
            str0 = str0.Replace("\r\n", "");

            strReturn = str1 + str0 + str2;
        }
        catch (Exception ex)
        {
            strReturn = null;
        }

        return strReturn;
    }

    /*浏览器广告*/
    public string getPageAdv(string pageName) // 浏览器广告
    {
        return (Conn_class.getPageAdv(pageName));
    }

    //商品分类模板引擎
    public string ProductClass(int itemsBr, string StrBr)
    {
        // Builds the category menu as one copy of block 1 per catalog, in catalog_order. Inside
        // it, in place of block 2, comes one block-2 item per level-2 class (parentid 0), each
        // followed at once by that class's children (parentid equal to its classid). Both lists
        // are sorted by class_order.
        string table_td = null;//单元行
        string str0 = null;
        string str1 = null;
        string str2 = null;
        string classid = null;
        string IdString = null;
        string title = null;
        //
        int i = 0;
        string strReturn = null;
        SqlConnection catalogConn;
        SqlCommand catalogCommand;
        SqlDataReader catalogReader;

        try
        {
            //
            string sqlreadString = System_object.ReadFile(Server.MapPath("~/template/ProductClass.html"));
            str1 = System_object.GetPreString(sqlreadString, "<!--<1-->");
            str2 = System_object.GetEndString(sqlreadString, "<!--1>-->");
            // Block 2 must lie inside block 1 in ProductClass.html, because the finished item list
            // replaces tableString2 within each filled copy of tableString1.
            string tableString1 = "<!--<1-->" + System_object.GetsubString(sqlreadString, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            string tableString2 = "<!--<2-->" + System_object.GetsubString(sqlreadString, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            //

            //绑定数据
            catalogConn = new SqlConnection(Conn_class.Return_Conn());
            catalogConn.Open();
            catalogCommand = new SqlCommand("select * from Lt_catalog "
            + " order by catalog_order ASC", catalogConn);
            catalogReader = catalogCommand.ExecuteReader();
            while (catalogReader.Read())
            {
                // The item counter and the item list restart for each catalog, so separators and
                // items never carry over between catalogs.
                i = 0;
                IdString = null;
                title = catalogReader["catalog_name"].ToString().Trim();
                // Top-level links go to /html/catalog_{catalogid}_1.html, so catalog 4 gives
                // /html/catalog_4_1.html.
                table_td = tableString1.Replace("$_item0", "<a href=\"/html/catalog_" + catalogReader["catalogid"].ToString().Trim() + "_1.html\" title=\"" + title + "\">" + title + "</a>");//一级分类标题

                //循环生成二级结构
                Conn = new SqlConnection(Conn_class.Return_Conn());
                // Each nesting level opens its own connection because the outer readers stay open
                // while the inner queries run. Without multiple active result sets, a
                // SqlConnection allows only one open reader at a time.
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid"
                   + " and parentid=0 order by class_order ASC", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@catalogid", catalogReader["catalogid"]);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    i = i + 1;
                    classid = sql数据读取Reader["classid"].ToString().Trim();
                    IdString += tableString2.Replace("$_item1", "<a href=\"/html/class_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                    // i counts level-2 and level-3 items together and is reset after each
                    // separator, so StrBr follows every itemsBr items whatever their level. With
                    // itemsBr 4, a class with 2 children fills slots 1 to 3, and the next class's
                    // link is item 4. An itemsBr of 0 throws, and the method then returns an empty
                    // string.
                    if (i >= itemsBr && i % itemsBr == 0 && StrBr != "")
                    {
                        i = 0;
                        IdString += StrBr + "\r";
                    }

                    //循环生成三级结构
                    Conn_ = new SqlConnection(Conn_class.Return_Conn());
                    Conn_.Open();
                    Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid"
                    + " and parentid=@parentid order by class_order ASC", Conn_);
                    Lt_SqlCommand_.Parameters.AddWithValue("@catalogid", catalogReader["catalogid"]);
                    // classid is the level-2 id just read, and it serves as the parent for the
                    // third-level query.
                    Lt_SqlCommand_.Parameters.AddWithValue("@parentid", classid);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read())
                    {
                        i = i + 1;
                        IdString += tableString2.Replace("$_item1", "<a href=\"/html/class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                        if (i >= itemsBr && i % itemsBr == 0 && StrBr != "")
                        {
                            i = 0;
                            IdString += StrBr + "\r";
                        }
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                    Conn_.Close(); Conn_ = null;
                    // end 循环生成三级结构
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                // When a catalog has no level-2 classes, IdString stays null, and the Replace
                // below removes block 2 from that catalog's entry.
                Conn.Close(); Conn = null;
                //end 循环生成二级结构

                str0 += table_td.Replace(tableString2, IdString);
            }
            catalogReader.Close();
            catalogCommand.Dispose();
            catalogConn.Close(); catalogConn = null;
            //end

            /*过滤HTML标记*/
            str0 = (str0 ?? "").Replace("<!--<1-->", "");
            // All block markers and CRLF pairs are stripped from the joined catalog entries, while
            // the header and footer keep theirs.
            str0 = str0.Replace("<!--1>-->", "");
            str0 = str0.Replace("\r\n", "");
            str0 = str0.Replace("<!--<2-->", "");
            str0 = str0.Replace("<!--2>-->", "");
            str0 = str0.Replace("\r\n", "");

            strReturn = str1 + str0 + str2;

        }
        catch (Exception)
        {
            // On failure an empty string becomes the menu output.
            strReturn = "";
        }
        return strReturn;
    }

    //新闻1列（右)
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // Lists the newest articles from Lt_article_data_view by descending articleid. classid
        // keeps one section and noclassid drops one. showItem above 0 limits the rows with TOP. 0
        // or less lists all. Failures return an empty string.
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
                    // Here noclassid is compared with <>, so it must be a single id rather than a
                    // list.
                    SqlString = "select " + sqlTop + "* from Lt_article_data_view where classid<>" + noclassid + " order by articleid desc";
                }
                else
                {
                    SqlString = "select " + sqlTop + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (isnoclassid == true)//不显示的栏目
                {
                    SqlString = "select " + sqlTop + "* from Lt_article_data_view where classid=" + classid + " and classid<>" + noclassid + " order by articleid desc";
                }
                else
                {
                    SqlString = "select " + sqlTop + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }
            }
            //end
            //读取模板
            sqlArray = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            // getTemplate's [0] is the whole template and [1] the repeating row text. Every row is
            // built from [1] and later replaces it inside [0].
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(SqlString, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                table_td = sqlArray[1];
                table_td = table_td.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                //是否显示标题图片
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    // The picture link is used when image_title is not "0" and article_image1 is
                    // not blank. Otherwise the title becomes a text link to
                    // /html/article_{articleid}.html.
                    news_pic = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    table_td = table_td.Replace("$_item1", news_pic);//标题
                }
                else
                {
                    table_td = table_td.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");//标题
                }
                //end
                table_td = table_td + "\r";
                // Each filled row ends with a carriage return before it is appended.
                str0 = str0 + table_td;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            // With no rows, str0 is null, and the Replace below deletes the row section from the
            // template.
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
}
