/*
 * Builds the HTML fragments of a video page: a paged video list, a two-level category menu and a
 * list of article titles. Each fragment is made the same way. The code reads a template file,
 * takes the block between its marker comments, fills that block's placeholders once per database
 * row and puts the result back between the template's leading and trailing text. VideoList1 works
 * out the record count, the page count and the current page, then calls Second_DataBind for that
 * page's rows and fills the pager literal. VideoList1, VideoClass and NewsPro1Col all use the
 * shared Conn field, and each one closes it and sets it to null before returning.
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
public class videos : System.Web.UI.Page
{
    protected publish_webtop Pager1;
    /// <summary>
    /// VideoList1 fills this with the pager markup, built from the counts it has just computed.
    /// </summary>
    protected Literal ProductsPageLink;
    protected Literal WebCopyRight;
    new ConnClass Conn_class = new ConnClass();
    new SysClass System_object = new SysClass();
    /// <summary>
    /// Set only on the first, non-postback request, so on postbacks it stays null.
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
    /// RecordCount and PageCount are shared paging state, set by VideoList1 before it builds the
    /// pager.
    /// </summary>
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    public int ItemIndex;
    public int PageSize;
    public int current_view_page;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageWords("videos.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }
    /// <summary>
    /// Textlenth is the maximum length of each intro text, and Pic_width and Pic_height size each
    /// thumbnail; all three are passed straight on to Second_DataBind.
    /// </summary>
    public string VideoList1(int Textlenth, int Pic_width, int Pic_height)
    {
        // If the appSettings key is missing, ToString throws; a non-numeric value makes the
        // conversion throw; a value of 0 makes the modulus below throw DivideByZeroException.
        PageSize = System.Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["video_class_pageItems"].ToString());
        current_view_page = 1;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // These are local variables that hide the fields of the same name, and they are disposed
        // right after the count is read.
        SqlCommand Lt_SqlCommand = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data", Conn);
        SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read())
        {
            RecordCount = int.Parse(sql数据读取Reader["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        // This is a ceiling division. For example, 25 records with PageSize 10 give 2 with
        // remainder 5, so 3 pages; 20 records give exactly 2 pages; 0 records give 0 pages.
        if (RecordCount % PageSize == 0)
        {
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }
        // The query-string page is used only when Check_Integer returns something other than "0";
        // otherwise page 1 is kept.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }
        // A request for a page past the last one goes to the site root. Page 1 is never
        // redirected, so 0 records (PageCount 0) still render an empty page 1.
        // Response.Redirect(url) ends the response, so the lines after it do not run.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close();
            Response.Redirect("/");
        }
        // Second_DataBind opens its own connection, so Conn here only served the count. If
        // Second_DataBind hits an exception it returns null, and so does this method.
        string ProductList = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);
        ProductsPageLink.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "videos.aspx?", "Pre", "Next");
        Conn.Close();
        Conn = null;
        return ProductList;
    }
    // 执行自定义存储过程prodcu_PageList，得到分页数据
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string OneLine = null;
        string temp_ = null;
        string products_image = null;
        string product_introduce = null;
        string ProductList = null;
        string sHTML_以下读取的模版内容 = null;
        string ap = null;
        string ae = null;
        try
        {
            // This local connection is separate from the Conn field, which VideoList1 still holds
            // open.
            SqlConnection Conn;
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlDataAdapter ad = new SqlDataAdapter("prodcu_PageList", Conn);
            ad.SelectCommand.CommandType = CommandType.StoredProcedure;
            ad.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            ad.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            ad.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_video_data");
            ad.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
            ad.SelectCommand.Parameters.AddWithValue("@Where", "");
            DataSet ds = new DataSet();
            ad.Fill(ds);
            if (ds != null)
            {
                // 读取VideoList1.html模版中的列表块产品显示,根据读取文件的条数,重复这一块 
                sHTML_以下读取的模版内容 = System_object.ReadFile(Server.MapPath("~/template/VideoList1.html"));
                // OneLine keeps both markers so that they can be stripped after the loop; ap is
                // everything before the start marker and ae everything after the end marker.
                OneLine = "<!--<1-->" + System_object.GetsubString(sHTML_以下读取的模版内容, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                ap = System_object.GetPreString(sHTML_以下读取的模版内容, "<!--<1-->");
                ae = System_object.GetEndString(sHTML_以下读取的模版内容, "<!--1>-->");
                int iCount = ds.Tables[0].Rows.Count;
                for (int i = 0; i < iCount; i++) // 这里使用for循环 为了是方便显示HTML格式化后的DIV
                {
                    temp_ = OneLine;
                    DataRow dr = ds.Tables[0].Rows[i];

                    // A trimmed image path of 2 characters or fewer, such as "" or "0", falls back
                    // to the default demo image.
                    if (dr["source_image1"].ToString().Trim().Length > 2)
                    {
                        products_image = dr["source_image1"].ToString().Trim();
                    }
                    else
                    {
                        products_image = "/video/ico/product_demo.gif";
                    }

                    // Tags are stripped before truncating, so markup does not count toward the
                    // limit. For example, lenth 50 and 120 characters of plain text keep the first
                    // 50.
                    product_introduce = Regex.Replace(dr["source_content"].ToString(), "<[^>]*>", ""); //去掉HTML标记
                    if (product_introduce.Length > lenth)
                    {
                        product_introduce = product_introduce.Substring(0, lenth);
                    }
                    // Sql语句内容,显示到模版中
                    string demostr = "<a href=\"video.aspx?id=" + dr["sourceid"].ToString() + "\" title=\"" + dr["source_title"].ToString().Trim() + "\"><img src=\"" + products_image + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["source_title"].ToString().Trim() + "\" /></a>";
                    temp_ = temp_.Replace("$_item1", demostr);
                    temp_ = temp_.Replace("$_item2", "<a href=\"video.aspx?id=" + dr["sourceid"].ToString() + "\" title=\"" + dr["source_title"].ToString().Trim() + "\">" + dr["source_title"].ToString().Trim() + "</a>");
                    temp_ = temp_.Replace("$_item3", product_introduce);
                    ProductList += temp_;
                }
            }
            Conn.Close();
            Conn = null;
            // 循环指定的行数之后,替换不需要阅读的块状内容
            ProductList = (ProductList ?? "").Replace("<!--<1-->", "");
            ProductList = ProductList.Replace("<!--1>-->", "");
            ProductList = ProductList.Replace("\r\n", "");
            string sHTML_读取的基础模版内容 = ap + ProductList + ae;
            return sHTML_读取的基础模版内容;
        }
        catch (Exception)
        {
            return null;
        }
    }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    // 视频分类
    public string VideoClass(int itemsBr, string StrBr)
    {
        string image_0 = null;
        string image_01 = null;
        string image_00_ = null;
        string image_1 = null;

        string ItemsHtml_2 = null;

        string Itemsap = null;
        string Itemsae = null;

        int i = 0;
        try
        {
            string sHTML_读取模版内容 = System_object.ReadFile(Server.MapPath("~/template/VideoClass.html"));
            Itemsap = System_object.GetPreString(sHTML_读取模版内容, "<!--<1-->");
            Itemsae = System_object.GetEndString(sHTML_读取模版内容, "<!--1>-->");
            string OneLine_Items_S1 = "<!--<1-->" + System_object.GetsubString(sHTML_读取模版内容, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            string OneLine_Items_S2 = "<!--<2-->" + System_object.GetsubString(sHTML_读取模版内容, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where parentid=0 order by class_order ASC", Conn);

            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // The child HTML is reset for each parent so children do not carry over between
                // parents.
                image_01 = null;
                image_00_ = sql数据读取Reader["classid"].ToString().Trim();
                image_0 = OneLine_Items_S1.Replace("$_item0", "<a href=\"video_catalog.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");

                i = 0;
                // A second connection lets the outer reader on Conn stay open while the children
                // are read.
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where parentid=@parentid order by class_order ASC", Conn_);
                Lt_SqlCommand_.Parameters.AddWithValue("@parentid", image_00_);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                while (sql数据读取Reader_.Read())
                {
                    i++;
                    image_1 = image_01;
                    image_01 = image_1 + OneLine_Items_S2.Replace("$_item1", "<a href=\"video_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                    // For example, itemsBr 3 with 7 children appends StrBr after the 3rd and 6th.
                    // An itemsBr of 0 makes the modulus throw, and the method then returns an
                    // empty string.
                    if (i >= itemsBr)
                    {
                        if (i % itemsBr == 0 && StrBr != "")
                        {
                            // The lone "\r" is not part of a "\r\n" pair, so the later "\r\n"
                            // removal leaves it in place.
                            image_01 = image_01 + StrBr + "\r";
                        }
                    }
                }
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                Conn_.Close();
                Conn_ = null;

                // The whole inner block, markers included, inside this parent's copy is swapped
                // for the gathered children. When a parent has no children image_01 is null, and
                // Replace with null simply removes the block.
                ItemsHtml_2 = ItemsHtml_2 + image_0.Replace(OneLine_Items_S2, image_01);
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            // 循环指定的行数之后,替换不需要阅读的块状内容
            ItemsHtml_2 = (ItemsHtml_2 ?? "").Replace("<!--<1-->", "");
            ItemsHtml_2 = ItemsHtml_2.Replace("<!--1>-->", "");
            ItemsHtml_2 = ItemsHtml_2.Replace("\r\n", "");

            ItemsHtml_2 = ItemsHtml_2.Replace("<!--<2-->", "");
            ItemsHtml_2 = ItemsHtml_2.Replace("<!--2>-->", "");
            ItemsHtml_2 = ItemsHtml_2.Replace("\r\n", "");

            string aa = Itemsap + ItemsHtml_2 + Itemsae;

            return aa;
        }
        catch (Exception)
        {
            return string.Empty;
        }

    }
    // 文章、新闻标题1列显示
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string sql = null;
        string demostr_ = null;
        string demostr2 = null;
        string temp_ = null;
        string hotel_showItem = null;

        bool im = false;

        string[] WebPubStr;
        try
        {
            // noclassid is put into the SQL only when it is a comma-separated list of integers
            // such as "3, 7,12"; otherwise it is ignored completely.
            if (noclassid != "" && noclassid != null && Regex.IsMatch(noclassid, @"^\s*\d+\s*(,\s*\d+\s*)*$"))
            {
                im = true;
            }
            // When showItem is 0 or less, hotel_showItem stays null and concatenates as nothing,
            // giving "select * ...". For example, showItem 5 gives "select  top 5 * ...".
            if (showItem > 0)
            {
                hotel_showItem = " top " + showItem + " ";
            }
            // This picks one of four queries from whether classid is set and whether the exclusion
            // list passed the check.
            if (classid == "" || classid == null)
            {
                if (im == true)
                {
                    sql = "select " + hotel_showItem + "* from Lt_article_data where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    sql = "select " + hotel_showItem + "* from Lt_article_data order by articleid desc";
                }

            }
            else
            {
                if (im == true)
                {
                    sql = "select " + hotel_showItem + "* from Lt_article_data where classid=@classid and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    sql = "select " + hotel_showItem + "* from Lt_article_data where classid=@classid order by articleid desc";
                }
            }
            // The code uses index 0 as the whole template and index 1 as the block repeated per
            // row.
            WebPubStr = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(sql, Conn);
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                demostr_ = WebPubStr[1];
                demostr_ = demostr_.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // An image link is shown when image_title is not "0" and the image path is not
                // blank; otherwise a text title link is used.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    demostr2 = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    demostr_ = demostr_.Replace("$_item1", demostr2);
                }
                else
                {
                    demostr_ = demostr_.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                temp_ = temp_ + demostr_ + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The repeated block inside the full template is replaced by all the rows joined with
            // "\r"; with no rows temp_ is null, so the block is removed.
            WebPubStr[0] = WebPubStr[0].Replace(WebPubStr[1], temp_);
            string a = WebPubStr[0];

            return a;
        }
        catch (Exception)
        {
            return "";
        }
    }
}
