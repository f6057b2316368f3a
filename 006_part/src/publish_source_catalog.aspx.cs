/*
 * Renders a page that lists downloadable source items for one category, plus a category menu and
 * an article list. Page_Load runs on the first request only: it reads the class named by the id
 * query value, overwrites parts of WebPageKeyWords with that class's name, keywords and
 * description, and builds classidData. SourceList1 relies on classid and classidData from
 * Page_Load. It counts matching rows, works out the page count, picks the page and has
 * Second_DataBind render that page into an HTML template. Each template marks a repeatable block
 * between <!--<n--> and <!--n>--> markers. That block is copied once per row with its $_item
 * placeholders filled, and the markers are stripped afterwards. Conn, Lt_SqlCommand and the reader
 * fields are shared by the methods, and each method opens and closes them itself.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Security;
using System.Web.Mail;
public class publish_source_catalog : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load writes indexes 0, 3 and 4, so the array from Conn_class.WebPageKeyWords() must
    /// hold at least five entries.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;
    /// <summary>
    /// SourceList1 sets RecordCount and PageCount; current_view_page is the 1-based page being
    /// shown.
    /// </summary>
    public int RecordCount, PageCount, CurrentPage, i, PageSize, current_view_page;
    /// <summary>
    /// classidData is the comma list put inside the IN(...) clauses of the source queries.
    /// </summary>
    public string classid, classidData;
    protected void Page_Load(object sender, EventArgs e)
    {
        // On a postback none of this runs, so classid and classidData keep their default null
        // values.
        if (!IsPostBack)
        {

            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            // Without an id nothing below runs, and the page keeps the keywords from Conn_class.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // The value returned by System_object.Check_Integer is what goes into the queries
                // below.
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_source_class where classid=" + classid + "", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is read; when no class matches, the default keywords
                // stay in place.
                if (sql数据读取Reader.Read())
                {
                    WebPageKeyWords[0] = sql数据读取Reader["class_name"].ToString().Trim();
                    WebPageKeyWords[4] = sql数据读取Reader["page_keywords"].ToString().Trim();
                    WebPageKeyWords[3] = sql数据读取Reader["page_description"].ToString().Trim();
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close(); Conn = null;

                // The list starts with "0," and ends with the class itself, so it is never empty
                // even when the class has no children.
                classidData = "0,";
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // Only direct children are collected; grandchildren of the class are not included.
                Lt_SqlCommand = new SqlCommand("select * from Lt_source_class where parentid=" + classid + "", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    classidData = classidData + sql数据读取Reader["classid"].ToString().Trim() + ",";
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close(); Conn = null;

                // Example: class 5 with children 7 and 9 gives "0,7,9,5".
                classidData = classidData + classid;
            }
        }
    }

    public string SourceList1(int Textlenth, int Pic_width, int Pic_height)
    {
        // PageSize comes from the source_class_pageItems app setting and must be above zero, since
        // it is used as a divisor below.
        PageSize = Convert.ToInt32(ConfigurationManager.AppSettings["source_class_pageItems"].ToString());
        current_view_page = 1;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand SumSqlCommand = new SqlCommand("select count(sourceid) as totalNo from Lt_source_data where classid in(" + classidData + ")", Conn);
        SqlDataReader reader = SumSqlCommand.ExecuteReader(); if (reader.Read()) { RecordCount = int.Parse(reader["totalNo"].ToString()); } else { RecordCount = 0; }
        reader.Close(); SumSqlCommand.Dispose();

        // PageCount is rounded up: 23 records at 10 per page give 23 / 10 + 1 = 3 pages, while 20
        // records give exactly 2.
        if (RecordCount % PageSize == 0)
        {
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = (RecordCount / PageSize) + 1;
        }

        // When there is no page value, or Check_Integer gives "0" for it, the page stays 1; any
        // other value is converted from the raw query string.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }
        // A page past the last one redirects to the site root; with 0 records PageCount is 0, and
        // page 1 shows the empty list.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close(); Conn = null;
            // Response.Redirect(string) ends the response, so the connection is closed before it
            // and nothing below runs.
            Response.Redirect("/");
        }


        string Html = Second_DataBind(PageSize, current_view_page,Textlenth,Pic_width,Pic_height);
        // The pager links are built from the base name "source_catalog_" plus classid, with "Pre"
        // and "Next" as labels.
        ProductsPageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "source_catalog_" + classid + "", "Pre", "Next");
        Conn.Close(); Conn = null;
        return Html;
    }
    /// <summary>
    /// Fetches one page of Lt_source_data through the prodcu_PageList stored procedure, passing the
    /// page number, page size, table, key column and the classidData filter. Each row is rendered
    /// into the repeatable block of SourceList1.html, and the result is the template prefix, the
    /// rows and the suffix, or null if anything throws.
    /// </summary>
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width,int Pic_height)
    {
        string resuitHtml, switchBlockStr, strHtml = null, block_item0, block_item1, block_prestr = null, block_endstr = null;
        try
        {
            SqlConnection sqlConn = new SqlConnection(Conn_class.Return_Conn());
            sqlConn.Open();
            SqlDataAdapter comm = new SqlDataAdapter("prodcu_PageList", sqlConn);
            comm.SelectCommand.CommandType = CommandType.StoredProcedure;
            comm.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            comm.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            comm.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_source_data");
            comm.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
            comm.SelectCommand.Parameters.AddWithValue("@Where", "classid in(" + classidData + ")");
            DataSet ds = new DataSet();
            comm.Fill(ds);
            if (ds != null)
            {

                switchBlockStr = System_object.ReadFile(Server.MapPath("~/template/SourceList1.html"));
                // The copied block keeps its markers, so the Replace calls below can strip them
                // from every row's copy.
                block_item1 = "<!--<1-->" + System_object.GetsubString(switchBlockStr, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                block_prestr = System_object.GetPreString(switchBlockStr, "<!--<1-->");
                block_endstr = System_object.GetEndString(switchBlockStr, "<!--1>-->");

                int i, count;
                DataRow dr;
                string imgHtml = "";
                string source_strtemp = null;
                for (i = 0, count = ds.Tables[0].Rows.Count; i < count; i++)
                {
                    // Each row starts from a fresh copy of the block, so placeholders filled for
                    // one row don't carry over to the next.
                    block_item0 = block_item1;
                    dr = ds.Tables[0].Rows[i];
                    // Rows with a blank source_image1 show the demo image instead.
                    if (dr["source_image1"].ToString().Trim() != "")
                    {
                        imgHtml = dr["source_image1"].ToString().Trim();
                    }
                    else
                    {
                        imgHtml = "/product/images/source_demo.gif";
                    }
                    

                    // Tags are removed before the text is cut, so lenth counts only plain text.
                    // With lenth 50, a 120-character description keeps its first 50 characters.
                    source_strtemp = System.Text.RegularExpressions.Regex.Replace(dr["source_content"].ToString(), "<[^>]*>", "");
                    if (source_strtemp.Length > lenth)
                    {
                        source_strtemp = source_strtemp.Substring(0, lenth);
                    }
                    // $_item1 is the image, sized Pic_width by Pic_height, linking to
                    // /html/source_{sourceid}.html with the title as tooltip and alt text.
                    string urlstr = "<a href=\"/html/source_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\"><img src=\"" + imgHtml + "\" width=\"" + Pic_width + "\" height=\""+Pic_height+"\" border=\"0\" alt=\"" + dr["source_title"].ToString().Trim() + "\" /></a>";
                    block_item0 = block_item0.Replace("$_item1", urlstr);
                    block_item0 = block_item0.Replace("$_item2", "<a href=\"/html/source_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\">" + dr["source_title"].ToString().Trim() + "</a>");
                    block_item0 = block_item0.Replace("$_item3", source_strtemp);
                    // $_item4 is a download link that passes the raw source_image2 value as the fp
                    // query value to downfile.aspx.
                    block_item0 = block_item0.Replace("$_item4", "[<a href=\"/downfile.aspx?fp=" + dr["source_image2"].ToString() + "\">DownLoad</a>]");
                    strHtml += block_item0;
                }
            }
            sqlConn.Close(); sqlConn = null;
            // When the page has no rows, strHtml is still null here, and the list is then empty.
            strHtml = (strHtml ?? "").Replace("<!--<1-->", "");
            strHtml = strHtml.Replace("<!--1>-->", "");
            // Line breaks are removed so the rows join into a single run of markup.
            strHtml = strHtml.Replace("\r\n", "");

            resuitHtml = block_prestr + strHtml + block_endstr;
        }
        catch (Exception)
        {
            // The catch gives back null in place of the HTML, and SourceList1 returns it as it is.
            resuitHtml = null;
        }
        return resuitHtml;
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// Builds the category menu: top-level classes in class_order, each with its child classes.
    /// After every itemsBr children StrBr is added. On failure an empty string is returned in
    /// place of the HTML.
    /// </summary>
    public string SourceClass(int itemsBr, string StrBr)
    {
        string classHtml, listHtml = null, subHtml, parentId, block_prestr, block_endstr, templateStr, block_item1, block_item2, resultHtml;
        int subCount = 0;
        try
        {
            templateStr = System_object.ReadFile(Server.MapPath("~/template/SourceClass.html"));
            block_prestr = System_object.GetPreString(templateStr, "<!--<1-->");
            block_endstr = System_object.GetEndString(templateStr, "<!--1>-->");
            block_item1 = "<!--<1-->" + System_object.GetsubString(templateStr, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            // Block 2 is the child-item block nested inside block 1. Its full text, markers
            // included, is later swapped out of each class copy.
            block_item2 = "<!--<2-->" + System_object.GetsubString(templateStr, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_source_class where parentid=0 order by class_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                subHtml = null;
                parentId = sql数据读取Reader["classid"].ToString().Trim();
                // Top-level classes link to /html/source_catalog_{classid}_1.html.
                classHtml = block_item1.Replace("$_item0", "<a href=\"/html/source_catalog_" + parentId + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                subCount = 0;
                // Children are read over a second connection because the outer reader keeps Conn
                // busy until it is closed.
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_source_class where parentid=@parentid order by class_order ASC", Conn_);
                Lt_SqlCommand_.Parameters.AddWithValue("@parentid", parentId);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                while (sql数据读取Reader_.Read())
                {
                    subCount++;
                    // Child classes link to /html/source_class_{classid}_1.html.
                    subHtml = subHtml + block_item2.Replace("$_item1", "<a href=\"/html/source_class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                    // With itemsBr 4, StrBr is added after the 4th, 8th and later children. An
                    // itemsBr of 0 throws on the modulo, and the catch then returns an empty
                    // string.
                    if (subCount >= itemsBr && subCount % itemsBr == 0 && StrBr != "")
                    {
                        subHtml = subHtml + StrBr + "\r";
                    }
                }
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                Conn_.Close(); Conn_ = null;
                // A class with no children leaves subHtml null, and String.Replace with a null
                // value removes the child block entirely.
                listHtml += classHtml.Replace(block_item2, subHtml);
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close(); Conn = null;
            // With no top-level classes listHtml is null, and the list is then empty.
            listHtml = (listHtml ?? "").Replace("<!--<1-->", "");
            listHtml = listHtml.Replace("<!--1>-->", "");
            listHtml = listHtml.Replace("\r\n", "");
            listHtml = listHtml.Replace("<!--<2-->", "");
            listHtml = listHtml.Replace("<!--2>-->", "");
            listHtml = listHtml.Replace("\r\n", "");
            resultHtml = block_prestr + listHtml + block_endstr;
        }
        catch (Exception)
        {
            // Closes whichever connection was still open when the exception happened.
            if (Conn_ != null) { Conn_.Close(); Conn_ = null; }
            if (Conn != null) { Conn.Close(); Conn = null; }
            resultHtml = "";
        }
        return resultHtml;
    }

    /// <summary>
    /// Lists articles newest first. showItem of 0 or less means no TOP limit. noclassid is a
    /// comma-separated list of class ids to leave out. Errors come back as an empty string.
    /// </summary>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string sqlStr, topStr = null, itemHtml, listHtml = null, imgHtml, noClassList = "", resultHtml;
        bool hasNoClass = false;
        string[] templateStr;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                hasNoClass = true;
            }
            if (showItem > 0)
            {
                // Example: showItem 5 gives " top 5 ", which is put right after "select".
                topStr = " top " + showItem + " ";
            }
            // The command is created before the SQL text so that the exclusion parameters can be
            // attached while that text is being built.
            Lt_SqlCommand = new SqlCommand();
            if (hasNoClass)
            {
                // Each id is trimmed and passed as its own parameter; "3, 8" becomes
                // "@noclassid0,@noclassid1" with values "3" and "8".
                string[] noIds = noclassid.Split(',');
                for (int n = 0; n < noIds.Length; n++)
                {
                    noClassList += (n > 0 ? "," : "") + "@noclassid" + n;
                    Lt_SqlCommand.Parameters.AddWithValue("@noclassid" + n, noIds[n].Trim());
                }
            }
            if (classid == "" || classid == null)
            {
                if (hasNoClass)
                {
                    sqlStr = "select " + topStr + "* from Lt_article_data_view where classid not in(" + noClassList + ") order by articleid desc";
                }
                else
                {
                    sqlStr = "select " + topStr + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
                if (hasNoClass)
                {
                    sqlStr = "select " + topStr + "* from Lt_article_data_view where classid=@classid and classid not in(" + noClassList + ") order by articleid desc";
                }
                else
                {
                    sqlStr = "select " + topStr + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }
            // The code uses index 1 as the block that is repeated for each article, and index 0 as
            // the full template in which that block is replaced.
            templateStr = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand.CommandText = sqlStr;
            Lt_SqlCommand.Connection = Conn;
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                itemHtml = templateStr[1];
                itemHtml = itemHtml.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // The image form is used only when image_title isn't "0" and article_image1 is not
                // blank; otherwise the article title is shown as a text link.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    imgHtml = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    itemHtml = itemHtml.Replace("$_item1", imgHtml);
                }
                else
                {
                    itemHtml = itemHtml.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                listHtml = listHtml + itemHtml + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close(); Conn = null;
            // When no article matches, listHtml is null and the item block is removed from the
            // template.
            templateStr[0] = templateStr[0].Replace(templateStr[1], listHtml);
            resultHtml = templateStr[0];
        }
        catch (Exception)
        {
            resultHtml = "";
        }
        return resultHtml;
    }

    protected System.Web.UI.WebControls.Literal ProductsPageLink;
    protected System.Web.UI.WebControls.Literal WebCopyRight;
    
    protected publish_webtop Pager1;

    /// <summary>
    /// Helper instances behind the connection strings, templates, pager, adverts and string
    /// handling used by the methods above.
    /// </summary>
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
}
