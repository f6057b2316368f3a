/*
 * Renders a product category page. Page_Load reads the id query value into the classid field and
 * replaces the default title, keyword and description slots with values from that category's
 * Lt_catalog_class row. ProductList1 counts the category's products and works out the page count
 * and current page. It then gets the list markup from Second_DataBind and writes the pager links
 * through ConnClass. ProductClass builds a catalog menu and NewsPro1Col builds an article list,
 * each by filling repeated blocks cut from an HTML template between comment markers. ProductList1
 * and Second_DataBind read the classid field, so they only reflect the category when called after
 * Page_Load has set it.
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


/// <summary>
/// Page whose Conn, Lt_SqlCommand and reader fields are shared by several methods, each of which
/// opens, uses and closes them in turn. ProductClass also uses the underscored second set for its
/// innermost query while the first set is still open.
/// </summary>
public class publish_class : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected publish_webtop Pager1;
    protected System.Web.UI.WebControls.Literal ProductsPgeLink;
    protected System.Web.UI.WebControls.Literal WebCopyRight;
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Slot array from ConnClass.WebPageKeyWords. Page_Load overwrites slot 0 with the category
    /// title and slots 4 and 5 with its keywords and description when those columns are non-blank.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public System.Data.SqlClient.SqlConnection Conn = null;
    public System.Data.SqlClient.SqlConnection Conn_ = null;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand = null;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand_ = null;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader = null;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader_ = null;
    /// <summary>
    /// Paging state filled by ProductList1: PageSize comes from configuration, RecordCount from the
    /// count query, and PageCount is derived from both.
    /// </summary>
    public int RecordCount, PageCount, CurrentPage, i, PageSize;
    public int current_view_page;
    /// <summary>
    /// Category id as returned by Check_Integer in Page_Load. It stays null when the id query value
    /// is missing or empty, and the product count then finds nothing.
    /// </summary>
    public string classid;
#region Generated Code

  protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
#endregion
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight(); //获取系统中的版权输出

            // A missing id gives null and an "id=" with no value gives an empty string. In both
            // cases the lookup is skipped and the ConnClass defaults stay in place.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_catalog_class where classid=@classid", Conn);
                // If Check_Integer yields null, DBNull is sent, so the query still runs and finds
                // no row.
                Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is used. The title falls back to class_name when
                // page_title is blank, while keywords and description keep their defaults when
                // blank.
                if (sql数据读取Reader.Read())
                {
                    //修改网页标题、网页关键词、网页描述
                    if (sql数据读取Reader["page_title"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["page_title"].ToString().Trim();
                    }
                    else
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["class_name"].ToString().Trim();
                    }
                    if (sql数据读取Reader["page_keywords"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[4] = sql数据读取Reader["page_keywords"].ToString().Trim();
                    }
                    if (sql数据读取Reader["page_description"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[5] = sql数据读取Reader["page_description"].ToString().Trim();
                    }
                }
                // The reader, command and connection are released in that order. Conn is reset to
                // null because ProductList1, ProductClass and NewsPro1Col each put a new
                // connection in the same field.
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
        }

    }
    /// <summary>
    /// Returns the markup for one page of the category's products and, as a side effect, writes the
    /// pager links into ProductsPgeLink. Textlenth caps the summary length, and Pic_width and
    /// Pic_height size each thumbnail.
    /// </summary>
    public string ProductList1(int Textlenth, int Pic_width, int Pic_height)
    {
        //初始化基本参数
        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["product_class_pageItems"].ToString());
        // PageSize comes from the product_class_pageItems app setting and must be a positive
        // integer because RecordCount is divided by it below. The view starts at page 1 unless a
        // usable page value is given.
        current_view_page = 1;

        Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // Conn serves only this count and the redirect path; Second_DataBind opens its own
        // connection for the rows.
        System.Data.SqlClient.SqlCommand aa = new System.Data.SqlClient.SqlCommand("select count(productid) as totalNo from Lt_products where classid=@classid", Conn);
        aa.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
        System.Data.SqlClient.SqlDataReader rs = aa.ExecuteReader();
        if (rs.Read())
        {
            RecordCount = int.Parse(rs["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }
        rs.Close();
        aa.Dispose();

        // Ceiling division: 23 products with PageSize 10 leave remainder 3, so PageCount is 2 + 1
        // = 3, while exactly 20 products give PageCount 2.
        if (RecordCount % PageSize == 0)
        {
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }

        // The page value is taken only when Check_Integer does not return "0". The query string is
        // then converted with Convert.ToInt32, so page=3 gives current_view_page 3.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }

        // A category with no products gives PageCount 0, and its page 1 shows the empty list; a page
        // past the last goes to the site root. Redirect ends the response here, so nothing below runs.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }
        //使用存储过程显示
        String pList;
        // Second_DataBind returns null if anything fails, and that null becomes this method's
        // result.
        pList = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);
        // The pager gets the counts, the current page, the "class_" + classid link prefix and the
        // Pre/Next labels, and its markup goes straight into the ProductsPgeLink literal.
        ProductsPgeLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "class_" + classid + "", "Pre", "Next");

        Conn.Close();
        Conn = null;

        return pList;
    }

    //使用存储过程分页
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        // Fills one page of products from the prodcu_PageList stored procedure into the
        // ProductList1.html template. Any exception is caught and null is returned instead of a
        // partial list.
        String strHtmlBoby = null;
        String template_body = null;
        String product_pic = null;
        String product_content = null;
        String product_pic_menu = null;

        String StrHtml = null;
        String StrHtmlHead = null;
        String StrHtmlEnd = null;

        System.Data.SqlClient.SqlConnection SqlConn;
        System.Data.SqlClient.SqlDataAdapter adapter;
        System.Data.DataSet ds;
        System.Data.DataRow dr;
        string b_template, n_template;
        int row_, i;

        try
        {
            SqlConn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            SqlConn.Open();
            // The procedure takes the page number and size, the view name and its key column, and
            // a WHERE clause passed as text; classid 7 gives "classid=7".
            adapter = new System.Data.SqlClient.SqlDataAdapter("prodcu_PageList", SqlConn);
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            adapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            adapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_products_view");
            adapter.SelectCommand.Parameters.AddWithValue("@Tbid", "productid");
            adapter.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");
            ds = new DataSet();
            adapter.Fill(ds);


            if (ds != null)
            {
                // The template is split three ways: the head before <!--<1-->, the repeat block
                // between the markers (with both markers put back), and the end after <!--1>-->.
                // Only the repeat block is copied for each row.
                b_template = System_object.ReadFile(Server.MapPath("~/template/ProductList1.html"));
                n_template = "<!--<1-->" + System_object.GetsubString(b_template, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                StrHtmlHead = System_object.GetPreString(b_template, "<!--<1-->");
                StrHtmlEnd = System_object.GetEndString(b_template, "<!--1>-->");
                row_ = ds.Tables[0].Rows.Count;
                for (i = 0; i < row_; i++)
                {
                    template_body = n_template;
                    dr = ds.Tables[0].Rows[i];

                    // A picture value of three or more characters is read as a "|"-separated list
                    // and only its first entry is shown, so "a.jpg|b.jpg" gives "a.jpg". Shorter
                    // values fall back to the demo image.
                    if (dr["product_pices"].ToString().Trim().Length > 2)
                    {
                        product_pic = dr["product_pices"].ToString().Trim();
                        if (product_pic.IndexOf("|") >= 0) product_pic = product_pic.Substring(0, product_pic.IndexOf("|"));
                    }
                    else
                    {
                        product_pic = "/product/images/product_demo.gif";
                    }
                    // The summary is the remark with every tag stripped by the regex. Truncation
                    // is decided on the raw length including tags, and then the stripped text is
                    // cut to at most lenth characters. For example, "<p>Hello world</p>" (18
                    // characters) with lenth 5 becomes "Hello".
                    product_content = System.Text.RegularExpressions.Regex.Replace(dr["product_remark"].ToString(), "<[^>]*>", "");
                    if (dr["product_remark"].ToString().Length > lenth)
                    {
                        String product_remark = System.Text.RegularExpressions.Regex.Replace(dr["product_remark"].ToString(), "<[^>]*>", "");
                        product_content = product_remark.Substring(0, Math.Min(lenth, product_remark.Length));
                    }
                    // $_item1 receives the linked thumbnail and $_item2 the linked name; both link
                    // to /html/product_{productid}.html.
                    product_pic_menu = "<a href=\"/html/product_" + dr["productid"].ToString() + ".html\" title=\"" + dr["product_name"].ToString().Trim() + "\"><img src=\"" + product_pic + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["product_name"].ToString().Trim() + "\" /></a>";
                    template_body = template_body.Replace("$_item1", product_pic_menu);
                    template_body = template_body.Replace("$_item2", "<a href=\"/html/product_" + dr["productid"].ToString() + ".html\" title=\"" + dr["product_name"].ToString().Trim() + "\">" + dr["product_name"].ToString().Trim() + "</a>");
                    // $_item3 takes the summary and $_item4 the price as "￥" + product_price2 +
                    // ".00", so a price of 120 shows as ￥120.00.
                    template_body = template_body.Replace("$_item3", product_content);
                    template_body = template_body.Replace("$_item4", "￥" + dr["product_price2"].ToString() + ".00");
                    strHtmlBoby = strHtmlBoby + template_body;
                }
            }
            SqlConn.Close();
            SqlConn = null;
            // With no rows strHtmlBoby is still null, and the list is then empty.
            strHtmlBoby = (strHtmlBoby ?? "").Replace("<!--<1-->", "");
            // Marker comments and CRLF pairs are removed from the joined rows before the template
            // head and end are put around them.
            strHtmlBoby = strHtmlBoby.Replace("<!--1>-->", "");
            strHtmlBoby = strHtmlBoby.Replace("\r\n", "");
            StrHtml = StrHtmlHead + strHtmlBoby + StrHtmlEnd;
        }
        catch (Exception)
        {
            // Any failure while reading the template, querying or filling yields null.
            StrHtml = null;
        }
        return StrHtml;
    }

    /// <summary>
    /// Passes the page name to ConnClass.getPageAdv and returns its markup unchanged.
    /// </summary>
    public string getPageAdv(string pageName)
    {   //获取页面广告图片
        return Conn_class.getPageAdv(pageName);
    }
    /*产品大类展示子程序*/
    public string ProductClass(int itemsBr, string StrBr)
    {
        //itemsBr为换行单位
        String template_catalog = null;
        // Builds the catalog menu from ProductClass.html. Block 1 repeats once per catalog and
        // contains block 2, which repeats once per category link. itemsBr is the number of links
        // between breaks and StrBr is the break text; an empty StrBr turns breaks off.
        String catalog_body = null;
        String template_body = null;
        String strHtmlBoby = null;
        // This local classid shadows the page field, so building the menu leaves the value used by
        // ProductList1 unchanged.
        String classid = null;
        String first_title = null;
        String StrHtml, StrHtmlHead, StrHtmlEnd, p_template, p_template_body;
        int lines = 0; //行数统计

        System.Data.SqlClient.SqlConnection SqlConn;
        System.Data.SqlClient.SqlCommand SqlCmd;
        System.Data.SqlClient.SqlDataReader SqlRdr;

        try
        {
            p_template = System_object.ReadFile(Server.MapPath("~/template/ProductClass.html"));
            StrHtmlHead = System_object.GetPreString(p_template, "<!--<1-->");
            StrHtmlEnd = System_object.GetEndString(p_template, "<!--1>-->");
            // Block 2 sits inside block 1 in the template, so each catalog copy still holds the
            // block-2 text that is swapped for the collected category links at the end of that
            // catalog.
            template_catalog = "<!--<1-->" + System_object.GetsubString(p_template, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            p_template_body = "<!--<2-->" + System_object.GetsubString(p_template, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

            SqlConn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            SqlConn.Open();
            // Catalogs are read in catalog_order. The open reader keeps SqlConn busy, so the
            // nested category queries open Conn and then Conn_ as separate connections.
            SqlCmd = new System.Data.SqlClient.SqlCommand("select * from Lt_catalog  order by catalog_order ASC", SqlConn);
            SqlRdr = SqlCmd.ExecuteReader();
            while (SqlRdr.Read())
            {
                // The break counter and the collected links start over for each catalog.
                lines = 0;
                template_body = null;
                first_title = SqlRdr["catalog_name"].ToString().Trim();
                catalog_body = template_catalog.Replace("$_item0", "<a href=\"/html/catalog_" + SqlRdr["catalogid"].ToString().Trim() + "_1.html\" title=\"" + first_title + "\">" + first_title + "</a>");

                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();

                // This query fetches the catalog's top-level categories (parentid 0) in
                // class_order, using the catalog id from the outer reader.
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_catalog_class where catalogid=" + SqlRdr["catalogid"].ToString().Trim() + " and parentid=0 order by class_order ASC", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    lines = lines + 1;
                    classid = sql数据读取Reader["classid"].ToString().Trim();
                    template_body = template_body + p_template_body.Replace("$_item1", "<a href=\"/html/class_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                    // A break follows every itemsBr links and the counter then resets, so the test
                    // passes only when lines reaches itemsBr; with itemsBr 3, StrBr follows the
                    // 3rd, 6th and later links. An itemsBr of 0 makes the modulo throw, and the
                    // catch turns that into an empty menu.
                    if (lines >= itemsBr && lines % itemsBr == 0 && StrBr != "")
                    {
                        lines = 0;
                        // StrBr is followed by a lone "\r", which the later "\r\n" removal leaves
                        // in place.
                        template_body = template_body + StrBr + "\r";
                    }
                    Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                    Conn_.Open();
                    // This query fetches the children of the current top-level category, one level
                    // deep only. They are listed right after their parent and share the same break
                    // counter.
                    Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_catalog_class where catalogid=" + SqlRdr["catalogid"].ToString().Trim() + " and parentid=" + classid + " order by class_order ASC", Conn_);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read())
                    {
                        lines = lines + 1;
                        template_body = template_body + p_template_body.Replace("$_item1", "<a href=\"/html/class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                        if (lines >= itemsBr && lines % itemsBr == 0 && StrBr != "")
                        {
                            lines = 0;
                            template_body = template_body + StrBr + "\r";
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

                // The block-2 text in the catalog copy is replaced by the collected links. When a
                // catalog has no categories, template_body is null and String.Replace removes the
                // block.
                strHtmlBoby = strHtmlBoby + catalog_body.Replace(p_template_body, template_body);
            }
            SqlRdr.Close();
            SqlCmd.Dispose();
            SqlConn.Close();
            SqlConn = null;
            // Both marker pairs and CRLF pairs are stripped before the template head and end are
            // put around the menu.
            strHtmlBoby = (strHtmlBoby ?? "").Replace("<!--<1-->", "");
            strHtmlBoby = strHtmlBoby.Replace("<!--1>-->", "");
            strHtmlBoby = strHtmlBoby.Replace("\r\n", "");

            strHtmlBoby = strHtmlBoby.Replace("<!--<2-->", "");
            strHtmlBoby = strHtmlBoby.Replace("<!--2>-->", "");
            strHtmlBoby = strHtmlBoby.Replace("\r\n", "");

            StrHtml = StrHtmlHead + strHtmlBoby + StrHtmlEnd;
        }
        catch (Exception)
        {
            // On failure an empty string is returned in place of the menu.
            StrHtml = "";
        }
        return StrHtml;
    }
    /// <summary>
    /// Lists articles from Lt_article_data_view with the highest articleid first, optionally
    /// limited to one class and optionally excluding one class. The classid parameter shadows the
    /// page field, and any failure returns an empty string.
    /// </summary>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        String myClassSql = null;
        String myBody = null;
        String myBodyTemp = null;
        String noclasssql = null;
        String temp_item1 = null;
        String[] pTemple;
        bool tgNoclass = false;

        try
        {
            //判断是否含有排除栏目
            if (noclassid != "" && noclassid != null)
            {
                tgNoclass = true;
            }

            //推荐个数    
            if (showItem > 0)
            {
                // A showItem above 0 adds a TOP clause, so 5 gives "select  top 5 * ...".
                // Otherwise noclasssql stays null, which concatenates as nothing, and every
                // matching row is returned.
                noclasssql = " top " + showItem + " ";
            }
            // Four query shapes are chosen from two tests: whether a class filter is given and
            // whether an excluded class is given.
            if (classid == "" || classid == null)
            { //全站中排除产品推荐
                if (tgNoclass == true)
                {
                    myClassSql = "select " + noclasssql + "* from Lt_article_data_view where classid<>@noclassid order by articleid desc";
                }
                else
                { //不含排除栏目
                    myClassSql = "select " + noclasssql + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            { //分类推荐
                if (tgNoclass == true)
                {  //排除栏目ID
                    myClassSql = "select " + noclasssql + "* from Lt_article_data_view where classid=@classid and classid<>@noclassid order by articleid desc";
                }
                else
                {  //不含排除栏目ID
                    myClassSql = "select " + noclasssql + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }

            // getTemplate with 1 returns an array used here as [0], the whole template, and [1],
            // the repeated row block, which is replaced by the rows at the end.
            pTemple = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand(myClassSql, Conn);
            // Both parameters are always added, even when the chosen query uses neither; null
            // arguments are sent as empty strings.
            Lt_SqlCommand.Parameters.AddWithValue("@classid", classid ?? "");
            Lt_SqlCommand.Parameters.AddWithValue("@noclassid", noclassid ?? "");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                myBodyTemp = pTemple[1];
                myBodyTemp = myBodyTemp.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // An image is shown when image_title is not "0" and article_image1 is non-empty.
                // It links to /html/article_{id}.html with only the width set; otherwise $_item1
                // is a plain title link.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    temp_item1 = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    myBodyTemp = myBodyTemp.Replace("$_item1", temp_item1);
                }
                else
                {
                    myBodyTemp = myBodyTemp.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                // Rows are joined with "\r". With no rows, myBody stays null and the Replace below
                // removes the row block.
                myBody = myBody + myBodyTemp + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            pTemple[0] = pTemple[0].Replace(pTemple[1], myBody);
            return pTemple[0];
        }
        catch (Exception)
        {
            // On failure an empty string is returned and shown in place of the list.
            return "";
        }
    }

}
