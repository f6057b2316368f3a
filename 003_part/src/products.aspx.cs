/*
 * Renders a paged product listing, a category menu and an article list as HTML strings built from
 * templates. ProductList1 counts the products and works out the page count. It reads the page
 * number from the query string, calls Second_DataBind to fetch that page through a stored
 * procedure, then fills the pager label. Each template marks a repeated block between <!--<n-->
 * and <!--n>-->; the block is filled once per row and wrapped in the text before and after it.
 * ProductClass and NewsPro1Col reuse the page-level connection, command and reader fields, and
 * each opens and clears them itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class products : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Filled only on the first request, so it stays null on postbacks.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;
    /// <summary>
    /// RecordCount, PageCount, PageSize and current_view_page are set by ProductList1 and then
    /// passed to the pager.
    /// </summary>
    public int RecordCount, PageCount, CurrentPage, LoopIndex, PageSize, current_view_page;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the initial request, not on postbacks.
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageWords("products.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }

    public string ProductList1(int Textlenth, int Pic_width, int Pic_height)
    {
        // Page size comes from the product_class_pageItems app setting; a missing key throws here,
        // and a value of 0 makes the modulo below throw DivideByZeroException.
        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["product_class_pageItems"].ToString());
        current_view_page = 1;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // Counts every row in Lt_products; this count drives the page total even though the rows
        // shown are read from Lt_products_view.
        SqlCommand Lt_SqlCommand_total = new SqlCommand("select count(productid) as totalNo from Lt_products", Conn);
        SqlDataReader sql_total = Lt_SqlCommand_total.ExecuteReader();
        if (sql_total.Read())
        {
            RecordCount = int.Parse(sql_total["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }
        sql_total.Close();
        Lt_SqlCommand_total.Dispose();
        // Ceiling division: 25 records with PageSize 10 gives 2 + 1 = 3 pages, 20 records gives
        // exactly 2, and 0 records gives 0 pages.
        if (RecordCount % PageSize == 0)
        {
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }
        // The page number is taken only when Check_Integer does not return "0"; otherwise the
        // default of 1 set above remains.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }
        // A page past the last one sends the visitor to the site root. Page 1 is exempt, so an
        // empty catalogue with 0 pages still renders. The connection is closed first because
        // Response.Redirect ends the request.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }
        // The rows are built before the pager. Second_DataBind opens its own connection, so Conn
        // here served only the count query.
        string htmltxt = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);
        ProductsPageLink.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "products.aspx?", "Pre", "Next");
        Conn.Close();
        Conn = null;
        return htmltxt;
    }

    /// <summary>
    /// Its parameters shadow the PageSize field. It asks the stored procedure for one page of
    /// Lt_products_view keyed by productid with an empty filter, and returns null if any step
    /// throws.
    /// </summary>
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string thisItem = null;
        string thisHtmlItem = null;
        string mypic = null;
        string remark_txt = null;
        string myhtmltxt1 = null;
        string myhtmlpre = null;
        string myhtmlend = null;
        string htmltxt = null;

        try
        {
            SqlConnection SqlCon = new SqlConnection(Conn_class.Return_Conn());
            SqlCon.Open();
            SqlDataAdapter bindDataAdapter = new SqlDataAdapter("prodcu_PageList", SqlCon);
            bindDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            bindDataAdapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            bindDataAdapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            bindDataAdapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_products_view");
            bindDataAdapter.SelectCommand.Parameters.AddWithValue("@Tbid", "productid");
            bindDataAdapter.SelectCommand.Parameters.AddWithValue("@Where", "");
            DataSet bindDataSet = new DataSet();
            bindDataAdapter.Fill(bindDataSet);
            if (bindDataSet != null)
            {
                // Splits the template into the marked repeat block (kept with its markers) and the
                // text before and after it.
                string htmltxt1 = System_object.ReadFile(Server.MapPath("~/template/ProductList1.html"));
                string htmltxt3 = "<!--<1-->" + System_object.GetsubString(htmltxt1, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                myhtmlpre = System_object.GetPreString(htmltxt1, "<!--<1-->");
                myhtmlend = System_object.GetEndString(htmltxt1, "<!--1>-->");
                DataRow myRow;
                myhtmltxt1 = htmltxt3;
                int numi = bindDataSet.Tables[0].Rows.Count;
                for (int j = 0; j < numi; j++)
                {
                    // Each row starts from an unfilled copy of the block.
                    thisItem = myhtmltxt1;
                    myRow = bindDataSet.Tables[0].Rows[j];
                    //产品图片
                    if (myRow["product_pices"].ToString().Trim().Length > 2)
                    {
                        mypic = myRow["product_pices"].ToString().Trim();
                        if (mypic.IndexOf("|") >= 0) mypic = mypic.Substring(0, mypic.IndexOf("|"));
                    }
                    else
                    {
                        mypic = "/product/images/product_demo.gif";
                    }
                    // Tags are stripped in both branches, but truncation is checked only when the
                    // raw text exceeds lenth. Example: lenth 50 and raw length 80 that strips to
                    // 40 leaves 40 characters uncut. Because stripping never lengthens text, the
                    // else branch is already within lenth.
                    if (myRow["product_remark"].ToString().Length > lenth)
                    {
                        remark_txt = System.Text.RegularExpressions.Regex.Replace(myRow["product_remark"].ToString(), @"<[^>]*>", "");
                        if (remark_txt.Length > lenth)
                        {
                            remark_txt = remark_txt.Substring(0, lenth);
                        }
                    }
                    else
                    {
                        remark_txt = System.Text.RegularExpressions.Regex.Replace(myRow["product_remark"].ToString(), @"<[^>]*>", "");
                    }
                    // $_item1 becomes the image linked to the product page, sized by the caller's
                    // width and height, with the trimmed name as title and alt.
                    thisHtmlItem = "<a href=\"product.aspx?id=" + myRow["productid"].ToString() + "\" title=\"" + myRow["product_name"].ToString().Trim() + "\"><img src=\"" + mypic + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + myRow["product_name"].ToString().Trim() + "\" /></a>";
                    thisItem = thisItem.Replace("$_item1", thisHtmlItem);
                    //产品名称
                    thisItem = thisItem.Replace("$_item2", "<a href=\"product.aspx?id=" + myRow["productid"].ToString() + "\" title=\"" + myRow["product_name"].ToString().Trim() + "\">" + myRow["product_name"].ToString().Trim() + "</a>");
                    //说明
                    thisItem = thisItem.Replace("$_item3", remark_txt);
                    //价格
                    thisItem = thisItem.Replace("$_item4", "￥" + myRow["product_price2"].ToString() + ".00");

                    htmltxt = htmltxt + thisItem;
                }


            }
            SqlCon.Close();
            SqlCon = null;
            // After the loop, the block markers and CRLF pairs are removed and the rows are
            // wrapped in the surrounding template text. With no rows, only that surrounding text
            // is returned.
            htmltxt = (htmltxt ?? "").Replace("<!--<1-->", "");
            htmltxt = htmltxt.Replace("<!--1>-->", "");
            htmltxt = htmltxt.Replace("\r\n", "");
            htmltxt = myhtmlpre + htmltxt + myhtmlend;
        }
        catch (Exception)
        {
            htmltxt = null;
        }
        return htmltxt;
    }


    /// <summary>
    /// 各页面广告
    /// </summary>
    public string getPageAdv(string pageName)
    {
        // Passes straight through to Conn_class.getPageAdv.
        return Conn_class.getPageAdv(pageName);
    }


    /// <summary>
    /// For each catalog in catalog_order, it queries that catalog's top-level classes (parentid=0).
    /// For each of those it opens another connection to list the child classes. Both levels are
    /// rendered flat with block 2. itembr_i counts items across both levels, and every itemsBr
    /// items StrBr plus "\r" is appended and the count restarts. With itemsBr 3, the break follows
    /// items 3, 6 and so on. An empty StrBr disables breaks, and itemsBr 0 makes the modulo throw,
    /// which yields "".
    /// </summary>
    public string ProductClass(int itemsBr, string StrBr)
    {
        string cataloghtml = null;
        string thisStr = null;
        string classhtml = null;
        string thisclasshtml = null;
        string thisclass = null;
        string myhtmlpre = null;
        string myhtmlend = null;
        int itembr_i = 0;
        try
        {
            //编译模板；
            string htmltxt = System_object.ReadFile(Server.MapPath("~/template/ProductClass.html"));
            myhtmlpre = System_object.GetPreString(htmltxt, "<!--<1-->");
            myhtmlend = System_object.GetEndString(htmltxt, "<!--1>-->");
            string htmltxt1 = "<!--<1-->" + System_object.GetsubString(htmltxt, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            string htmltxt2 = "<!--<2-->" + System_object.GetsubString(htmltxt, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            //执行sql语句
            SqlConnection SqlCon0 = new SqlConnection(Conn_class.Return_Conn());
            SqlCon0.Open();
            SqlCommand SqlCom0 = new SqlCommand("select * from Lt_catalog  order by catalog_order ASC", SqlCon0);
            SqlDataReader sql_read = SqlCom0.ExecuteReader();
            while (sql_read.Read())
            {
                // Break counting and the class markup restart for each catalog.
                itembr_i = 0; thisclasshtml = null;
                thisStr = sql_read["catalog_name"].ToString().Trim();
                // Block 1 still contains the literal block 2 text, so the built class items can
                // later be swapped in for it.
                cataloghtml = htmltxt1.Replace("$_item0", "<a href=\"catalog.aspx?id=" + sql_read["catalogid"].ToString().Trim() + "\" title=\"" + thisStr + "\">" + thisStr + "</a>");
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where catalogid=" + sql_read["catalogid"].ToString().Trim() + " and parentid=0 order by class_order ASC", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    itembr_i++;
                    thisclass = sql数据读取Reader["classid"].ToString().Trim();
                    thisclasshtml = thisclasshtml + htmltxt2.Replace("$_item1", "<a href=\"class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                    if (itembr_i >= itemsBr && itembr_i % itemsBr == 0 && StrBr != "")
                    {
                        itembr_i = 0;
                        thisclasshtml = thisclasshtml + StrBr + "\r";
                    }

                    //二级分类
                    Conn_ = new SqlConnection(Conn_class.Return_Conn());
                    Conn_.Open();
                    // The child query filters on both the catalog and the current top-level
                    // classid.
                    Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where catalogid=" + sql_read["catalogid"].ToString().Trim() + " and parentid=" + thisclass + " order by class_order ASC", Conn_);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read())
                    {
                        itembr_i++;
                        thisclasshtml = thisclasshtml + htmltxt2.Replace("$_item1", "<a href=\"class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                        if (itembr_i >= itemsBr && itembr_i % itemsBr == 0 && StrBr != "")
                        {
                            itembr_i = 0;
                            thisclasshtml = thisclasshtml + StrBr + "\r";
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


                // Replaces the block 2 template text inside this catalog's markup with its class
                // items. When a catalog has no classes, thisclasshtml is null and the block is
                // simply removed.
                classhtml = classhtml + cataloghtml.Replace(htmltxt2, thisclasshtml);
            }
            sql_read.Close();
            SqlCom0.Dispose();
            SqlCon0.Close();
            SqlCon0 = null;
            // Strips both marker pairs and CRLF pairs. The lone "\r" added after each StrBr is
            // kept.
            classhtml = (classhtml ?? "").Replace("<!--<1-->", "");
            classhtml = classhtml.Replace("<!--1>-->", "");
            classhtml = classhtml.Replace("\r\n", "");
            classhtml = classhtml.Replace("<!--<2-->", "");
            classhtml = classhtml.Replace("<!--2>-->", "");
            classhtml = classhtml.Replace("\r\n", "");
            return myhtmlpre + classhtml + myhtmlend;
        }
        catch (Exception)
        {
            // Any failure, including a missing template or database error, renders nothing.
            return "";
        }
    }

    /// <summary>
    /// 新闻产品式模板-1列方式
    /// </summary>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // Builds a query on Lt_article_data_view, newest articleid first. A positive showItem adds
        // TOP n; otherwise all rows are returned, and the null topic concatenates as nothing.
        string sql_ = null;
        string topic = null;
        string picstr = null;
        string listItemStr = null;
        string htmltxt = null;
        bool NO = false;
        try
        {
            // noclassid is inserted verbatim inside NOT IN(...), so it is expected to be a
            // comma-separated id list such as "3,7".
            if (noclassid != "" && noclassid != null)
            {
                NO = true;
            }
            if (showItem > 0)
            {
                topic = " top " + showItem + " ";
            }
            //******************全部查询*****************
            if (classid == "" || classid == null)
            {
                if (NO)
                {
                    sql_ = "select " + topic + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    sql_ = "select " + topic + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (NO)
                {
                    sql_ = "select " + topic + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    sql_ = "select " + topic + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }
            }
            // The result is used with index 0 as the whole template and index 1 as the block
            // repeated per article.
            string[] htmlleft2 = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(sql_, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                listItemStr = htmlleft2[1];
                //日期
                listItemStr = listItemStr.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                //内容
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    picstr = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    listItemStr = listItemStr.Replace("$_item1", picstr);
                }
                else
                {
                    listItemStr = listItemStr.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                // Filled blocks are joined with "\r".
                htmltxt = htmltxt + listItemStr + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // Swaps the repeat block inside the full template for the built rows. With no rows,
            // htmltxt is null and the block is removed.
            htmlleft2[0] = htmlleft2[0].Replace(htmlleft2[1], htmltxt);
            return htmlleft2[0];
        }
        catch (Exception)
        {
            // Errors yield an empty string rather than propagating.
            return "";
        }
    }
}
