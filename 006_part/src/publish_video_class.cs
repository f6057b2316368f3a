/*
 * Renders a public video category page in ASP.NET Web Forms by filling HTML templates with rows
 * read from SQL Server. On the first request, Page_Load reads the category id from the query
 * string into classid and replaces the title, keywords and description in WebPageKeyWords with
 * that category's values. VideoList1 relies on that classid: it counts the category's videos,
 * works out the page count, checks the requested page, asks Second_DataBind for that page's rows
 * and sets the pager links. VideoClass builds a two-level category menu and NewsPro1Col builds an
 * article list; each opens and closes its own connections through the shared Conn fields.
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

public class publish_video_class : System.Web.UI.Page
{
    protected global::publish_webtop Pager1;
    protected global::System.Web.UI.WebControls.Literal ProductsPageLink;
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;

    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Filled from Conn_class defaults. Page_Load may overwrite index 0 (title), 4 (keywords) and 5
    /// (description).
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    /// <summary>
    /// Set only by Page_Load on a non-postback request that has an id. It stays null otherwise, and
    /// the video list then filters on an empty value.
    /// </summary>
    public string classid;
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    /// <summary>
    /// Unused here: Second_DataBind declares its own loop variable i.
    /// </summary>
    public int i;
    public int PageSize;
    public int current_view_page;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == false)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            this.WebCopyRight.Text = Conn_class.getWebCopyRight();
            // A missing or empty id skips the lookup, so the site-wide defaults from Conn_class
            // stay in place.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where classid=@classid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is read. With no match, every default is kept.
                if (sql数据读取Reader.Read())
                {
                    // A blank page_title falls back to the category name. Blank keywords or
                    // description keep the defaults.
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
                // Reader, command, then connection are released. Conn is nulled so later methods
                // start from a fresh connection.
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
        }
    }

    public string VideoList1(int Textlenth, int Pic_width, int Pic_height)
    {
        // The page size comes from appSettings. A missing key throws on ToString, and a value of 0
        // makes the modulo below throw DivideByZeroException.
        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["video_class_pageItems"].ToString());
        current_view_page = 1;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand Rs_Pro = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data where classid=@classid", Conn);
        Rs_Pro.Parameters.AddWithValue("@classid", classid);
        SqlDataReader RsPro_Reader = Rs_Pro.ExecuteReader();
        if (RsPro_Reader.Read())
        {
            RecordCount = int.Parse(RsPro_Reader["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }
        RsPro_Reader.Close();
        Rs_Pro.Dispose();
        // Ceiling division. With 25 records and PageSize 10, 25 % 10 = 5, so 2 + 1 = 3 pages. With
        // 20 records it is exactly 2, and with 0 records it is 0.
        if ((RecordCount % PageSize) == 0)
        {
            PageCount = (RecordCount / PageSize);
        }
        else
        {
            PageCount = (RecordCount / PageSize) + 1;
        }
        // The raw page string is converted only when Check_Integer does not report "0"; otherwise
        // page 1 is shown.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }
        // A page past the last one sends the visitor to the site root. Page 1 always passes, so an
        // empty category still renders. Conn is closed first because Response.Redirect ends the
        // request by default.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }
        // Second_DataBind opens its own connection; Conn here only served the count query.
        string str1 = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);
        // The pager builds its links from the prefix "video_class_" plus classid.
        ProductsPageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "video_class_" + classid + "", "Pre", "Next");
        Conn.Close();
        Conn = null;
        return str1;
    }

    /// <summary>
    /// Returns null on any exception; otherwise returns the template header, the rendered rows and
    /// the footer.
    /// </summary>
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string f0 = null;
        string f1 = null;
        string f3 = null;
        string f4 = null;
        string f = null;
        string f2 = null;
        string f5 = null;
        try
        {
            SqlConnection conn = new SqlConnection(Conn_class.Return_Conn());
            conn.Open();
            // The stored procedure receives the page number, page size, table, key column and a
            // where clause. Its rows are read from the first table of the DataSet.
            SqlDataAdapter adp = new SqlDataAdapter("prodcu_PageList", conn);
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;
            adp.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            adp.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            adp.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_video_data");
            adp.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
            adp.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");
            DataSet ds = new DataSet();
            adp.Fill(ds);
            if (ds != null)
            {
                // The text before "<!--<1-->" becomes the header and the text after "<!--1>-->"
                // the footer. The block between them, with its markers kept, is copied once per
                // row.
                string fstrTemp = System_object.ReadFile(Server.MapPath("~/template/VideoList1.html"));
                string ftempLoop = "<!--<1-->" + System_object.GetsubString(fstrTemp, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                f = System_object.GetPreString(fstrTemp, "<!--<1-->");
                f2 = System_object.GetEndString(fstrTemp, "<!--1>-->");
                int iRow = ds.Tables[0].Rows.Count; //获得从数据库得到的记录集
                for (int i = 0; i < iRow; i++)//数据库记录的循环开始
                {
                    f1 = ftempLoop;
                    DataRow q = ds.Tables[0].Rows[i];
                    // Image paths of two characters or fewer are treated as empty and replaced by
                    // the default icon.
                    if (q["source_image1"].ToString().Trim().Length > 2)
                    {
                        f3 = q["source_image1"].ToString().Trim();
                    }
                    else
                    {
                        f3 = "/video/ico/product_demo.gif";
                    }
                    // Tags are stripped before truncating, so the length counts visible text only.
                    // For example, "<p>Hello world</p>" with lenth 5 gives "Hello".
                    f4 = System.Text.RegularExpressions.Regex.Replace(q["source_content"].ToString(), "<[^>]*>", "");
                    if (f4.Length > lenth)
                    {
                        f4 = f4.Substring(0, lenth);
                    }
                    f0 = "<a href=\"/html/video_" + q["sourceid"].ToString() + ".html\" title=\"" + q["source_title"].ToString().Trim() + "\"><img src=\"" + f3 + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + q["source_title"].ToString().Trim() + "\" /></a>";
                    // $_item1 gets an image link, $_item2 a title link and $_item3 the summary,
                    // all pointing at /html/video_{sourceid}.html.
                    f1 = f1.Replace("$_item1", f0);
                    f1 = f1.Replace("$_item2", "<a href=\"/html/video_" + q["sourceid"].ToString() + ".html\" title=\"" + q["source_title"].ToString().Trim() + "\">" + q["source_title"].ToString().Trim() + "</a>");
                    f1 = f1.Replace("$_item3", f4);
                    f5 = f5 + f1;
                }
            }
            conn.Close();
            conn = null;
            // f5 is still null when no rows came back, hence the coalesce. The loop markers and
            // CRLF pairs are then removed from the joined rows.
            f5 = (f5 ?? "").Replace("<!--<1-->", "");
            f5 = f5.Replace("<!--1>-->", "");
            f5 = f5.Replace("\r\n", "");
            return f + f5 + f2;
        }
        catch
        {
            return null;
        }
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// Lists top-level categories (parentid 0) in class_order, each with its child categories.
    /// StrBr is inserted after every itemsBr-th child.
    /// </summary>
    public string VideoClass(int itemsBr, string StrBr)
    {
        string f0 = null;
        string f1 = null;
        string f3 = null;
        string f4 = null;
        string f5 = null;
        string f = null;
        int itemHr = 0;
        try
        {
            string fstrTemp = System_object.ReadFile(Server.MapPath("~/template/VideoClass.html"));
            f5 = System_object.GetPreString(fstrTemp, "<!--<1-->");
            f = System_object.GetEndString(fstrTemp, "<!--1>-->");
            // Loop 2 sits inside loop 1 in the template. The markers are kept so
            // f0.Replace(tempLoop2, f3) can find the nested block in each category's copy.
            string tempLoop1 = "<!--<1-->" + System_object.GetsubString(fstrTemp, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            string tempLoop2 = "<!--<2-->" + System_object.GetsubString(fstrTemp, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where parentid=0 order by class_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                f3 = null;
                f4 = sql数据读取Reader["classid"].ToString().Trim();
                f0 = tempLoop1.Replace("$_item0", "<a href=\"/html/video_catalog_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                itemHr = 0;
                // A second connection is needed because the outer reader is still open on Conn,
                // and a SqlConnection without MARS allows only one open reader.
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where parentid=" + f4 + " order by class_order ASC", Conn_);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                while (sql数据读取Reader_.Read())
                {
                    itemHr = itemHr + 1;
                    f3 = f3 + tempLoop2.Replace("$_item1", "<a href=\"/html/video_class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                    // With itemsBr 3, StrBr follows children 3, 6, 9 and so on. itemsBr must be
                    // positive: 0 makes the modulo throw, and the catch then returns null.
                    if (itemHr.CompareTo(itemsBr) >= 0 && itemHr % itemsBr == 0 && StrBr != "")
                    {
                        f3 = f3 + StrBr + "\r";
                    }
                }
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                Conn_.Close();
                Conn_ = null;
                // When a category has no children, f3 is null, and Replace with null removes the
                // nested block.
                f1 = f1 + f0.Replace(tempLoop2, f3);
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // Both sets of markers and all CRLF pairs are removed before the header f5 and footer
            // f are added back.
            f1 = (f1 ?? "").Replace("<!--<1-->", "");
            f1 = f1.Replace("<!--1>-->", "");
            f1 = f1.Replace("\r\n", "");
            f1 = f1.Replace("<!--<2-->", "");
            f1 = f1.Replace("<!--2>-->", "");
            f1 = f1.Replace("\r\n", "");
            return f5 + f1 + f;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Lists articles newest first, optionally limited to classid, excluding the comma-separated
    /// ids in noclassid, and capped at showItem rows when showItem is positive.
    /// </summary>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string fstrTemp = null;
        string showHr = null;
        string tempLoop = null;
        string f0 = null;
        string f1 = null;
        bool exist_ = false;
        if (noclassid != "" && noclassid != null)
        {
            exist_ = true;
        }
        // When showItem is 0 or less, showHr stays null and concatenates as empty, so no row limit
        // is applied.
        if (showItem > 0)
        {
            showHr = " top " + showItem + " ";
        }
        // Chooses one of four query shapes from whether classid and noclassid were supplied.
        if (classid == "" || classid == null)
        {
            if (exist_)
            {
                fstrTemp = "select " + showHr + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
            }
            else
            {
                fstrTemp = "select " + showHr + "* from Lt_article_data_view order by articleid desc";
            }
        }
        else if (exist_)
        {
            fstrTemp = "select " + showHr + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
        }
        else
        {
            fstrTemp = "select " + showHr + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
        }
        try
        {
            // By its use below, index 0 holds the whole template and index 1 the repeated block
            // inside it.
            string[] haveClass = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(fstrTemp, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                tempLoop = haveClass[1];
                tempLoop = tempLoop.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // An image link is used only when image_title is not "0" and article_image1 is
                // non-empty; otherwise a plain title link replaces $_item1.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    f0 = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    tempLoop = tempLoop.Replace("$_item1", f0);
                }
                else
                {
                    tempLoop = tempLoop.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");

                }
                // Rows are joined with "\r". When no rows are found, f1 stays null and the Replace
                // below removes the block.
                f1 = f1 + tempLoop + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            haveClass[0] = haveClass[0].Replace(haveClass[1], f1);
            return haveClass[0];
        }
        catch (Exception)
        {
            // Releases Conn if the failure happened while it was still open, then returns null.
            if (Conn != null)
            {
                Conn.Close();
                Conn = null;
            }
            return null;
        }
    }
}
