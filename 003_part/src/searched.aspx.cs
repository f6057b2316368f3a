/*
 * Renders a site search page: the posted keyword is matched with LIKE against the titles of
 * articles, products, photos, videos and forum posts, and each table becomes its own section of
 * the search_class.html template. Page_Load first loads the page labels into pageWords and
 * redirects if they are missing; on the first request it also stores the cleaned keyword and the
 * html configuration value in the keywords and htmlid fields, which the section methods read.
 * Results2Col calls the five section methods in a fixed order and concatenates their output. Each
 * section reuses the shared Conn_, Lt_SqlCommand and sql数据读取Reader fields in turn, and returns
 * null on any failure, which concatenation treats as empty. htmlid "1" makes links point at .aspx
 * pages, and any other value points them at static /html/ files.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class searched : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    /// <summary>
    /// Reads template and configuration files and cuts templates apart around their markers.
    /// </summary>
    SysClass System_object = new SysClass();

    /// <summary>
    /// Filled only on the first request.
    /// </summary>
    public string[] WebPageKeyWords;
    /// <summary>
    /// Section headings; the section methods read entries 1 to 5, so the array must have at least
    /// six elements.
    /// </summary>
    public string[] pageWords;
    public SqlConnection Conn;       //文章列表显示数据库链接
    public SqlConnection Conn_;

    public SqlCommand Lt_SqlCommand;      //文章列表显示数据读取
    public SqlCommand Lt_SqlCommand_;

    public SqlDataReader sql数据读取Reader;       //文章列表显示数据读取Read
    public SqlDataReader sql数据读取Reader_;

    /// <summary>
    /// Both are set only on the first request; on a postback they stay null, so every search
    /// matches "%%" and htmlid selects the static /html/ links.
    /// </summary>
    public string keywords;
    public string htmlid;



    protected void Page_Load(object sender, EventArgs e)
    {
       // Loaded on every request, postbacks included, because the section headings are needed
       // whenever results are rendered.
       pageWords = System_object.PageWords(6, "searched.aspx", Server.MapPath("~/xml/searched.xml"));
       if (pageWords == null)
       {
           // Redirect ends the response, so nothing later runs when the configuration could not be
           // read.
           Response.Redirect("message.aspx?err=pagecfg");
       }
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();

            // Only the posted form field is read, not the query string; a missing field becomes ""
            // before cleaning, which makes every LIKE pattern "%%" and lists every row with a
            // non-null title.
            keywords = System_object.我要替换字符串内容((Request.Form["keywords"] ?? "").ToString());
            // Compared with "1" below to choose between .aspx links and static /html/ pages.
            htmlid = Conn_class.getColum_value("select html from Lt_sys_config");
        }
    }
    /// <summary>
    /// 读取页面默认广告
    /// </summary>
    /// <param name="pageName"></param>
    /// <returns></returns>
    public string getPageAdv(string pageName)
    {
        // Passes straight through to ConnClass.
        return Conn_class.getPageAdv(pageName);
    }
    /// <summary>
    /// 文本,1列展开显示
    /// </summary>
    /// <param name="classid">栏目号</param>
    /// <param name="noclassid">不显示栏目号</param>
    /// <param name="showItem">显示条数</param>
    /// <param name="Pic_width">图片缩放显示的宽度</param>
    /// <returns></returns>
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string SQLstr;
        string SqlShowItem = null;
        string buf_print = null;
        string display_print = null;
        string SqlClassID=null;
        string page_Img = null;
        // Set when a non-empty exclusion list is given, selecting the query shapes that add "not
        // in(...)".
        bool noclass = false;
        string[] StrtemPort;             //模板
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                noclass = true;
            }

            // A showItem of 0 or less reads every row; 5 gives "select  top 5 * ...".
            if (showItem>0)
            {
                SqlShowItem = " top " + showItem + " ";
            }

            // Four query shapes over Lt_article_data_view: all rows, one class, all but the
            // excluded classes, or one class minus the excluded ones, always newest articleid
            // first.
            if (classid == "" || classid==null)
            {
                if (noclass == true)
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (noclass == true)
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_article_data_view where classid=@classid and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }

            SQLstr = SqlClassID;


            // Element 0 is the full template and element 1 the item section repeated per row, as
            // the Replace further down shows.
            StrtemPort = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1);  //列表项目模板读取
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(SQLstr, Conn);
            // @classid is added only in the branches whose SQL contains it.
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                display_print = StrtemPort[1];
                display_print = display_print.Replace("$_item2", sql数据读取Reader["article_time"].ToString());

                // htmlid "1" links to article.aspx?id=...; any other value, including null on a
                // postback, links to /html/article_{id}.html.
                if (htmlid == "1")
                {
                    // A row gets an image link only when image_title is not "0" and article_image1
                    // is non-empty; otherwise it gets a plain title link.
                    if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                    {
                        // Pic_width sets the displayed image width and the trimmed title becomes
                        // the alt text.
                        page_Img = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                        display_print = display_print.Replace("$_item1", page_Img);
                    }
                    else
                    {
                        display_print = display_print.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                    }
                }
                else
                {
                    if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                    {
                        page_Img = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                        display_print = display_print.Replace("$_item1", page_Img);
                    }
                    else
                    {
                        display_print = display_print.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                    }
                }
                // Rows are joined with "\r"; buf_print starts as null, which concatenates as
                // empty.
                buf_print = buf_print + display_print + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            // Swaps the single item section for all rows; with no rows buf_print is null and the
            // section is removed.
            StrtemPort[0] = StrtemPort[0].Replace(StrtemPort[1], buf_print);

            return StrtemPort[0];
        }
        catch (Exception)
        {
            // Any failure yields an empty fragment.
            return "";
        }
    }

    /// <summary>
    /// Output order is articles, products, photos, videos, forum posts, while their headings come
    /// from pageWords entries 1, 2, 3, 5 and 4 respectively.
    /// </summary>
    public string Results2Col(int itemsBr, string StrBr)
    {
        string c_print = null;
        // c_print starts null and a failed section returns null; both concatenate as empty, so one
        // failing section does not hide the others.
        c_print=c_print+ Article_s2Col(keywords,  itemsBr, StrBr);
        c_print = c_print + Product_s2Col(keywords, itemsBr, StrBr);
        c_print = c_print + Images_s2Col(keywords,itemsBr, StrBr);
        c_print = c_print + Video_s2Col(keywords, itemsBr, StrBr);
        c_print = c_print + Bbs_s2Col(keywords, itemsBr, StrBr);

        return c_print;
    }
    /// <summary>
    /// Builds one results section: heading from pageWords[1], then one templated link per matching
    /// article and a StrBr break after every itemsBr items.
    /// </summary>
    protected string Article_s2Col(string key, int itemsBr, string StrBr)
    {
        int Art_Num = 0;
        string outprint = null;
        string buffr = null;

        string itemClassOnenone = null;
        string itemClassMiddle = null;
        string itemClassless = null;
        try
        {
            // The template is read from disk on every call, five times per Results2Col.
            itemClassOnenone = System_object.ReadFile(Server.MapPath("~/template/search_class.html"));

            itemClassMiddle = System_object.GetPreString(itemClassOnenone, "<!--<2-->");
            itemClassless = System_object.GetEndString(itemClassOnenone, "<!--2>-->");
            // Item section rewrapped in its markers; unlike bbsClass these markers are not
            // stripped, so they stay in the output.
            buffr = "<!--<2-->" + System_object.GetsubString(itemClassOnenone, "<!--<2-->", "<!--2>-->") + "<!--2>-->";


            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_article_data where article_title like @key order by articleid desc", Conn_);
            // The keyword is passed as a parameter and wrapped in %, so "abc" matches any title
            // containing abc; a % or _ typed by the user still acts as a LIKE wildcard.
            Lt_SqlCommand.Parameters.AddWithValue("@key", "%" + key + "%");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Art_Num = Art_Num + 1;
                if (htmlid == "1")
                {
                    // Titles are trimmed and placed in both the tooltip and the link text.
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                else
                {
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString().Trim() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                // With itemsBr 4, StrBr follows items 4, 8, 12 and so on; itemsBr 0 makes the
                // modulo throw, and the catch returns null.
                if (Art_Num >= itemsBr && (Art_Num % itemsBr == 0 && StrBr != ""))
                {
                    outprint = outprint + StrBr + "\r";
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn_.Close();
            Conn_ = null;

            // A pageWords array that is too short throws here, and the section becomes null.
            itemClassMiddle = itemClassMiddle.Replace("$_item0",pageWords[1].ToString());

            // Heading, items and footer; with no matches outprint is null, leaving just the
            // heading and footer.
            return itemClassMiddle + outprint + itemClassless;
        }
        catch (Exception)
        {
            // Returning null lets Results2Col carry on with the remaining sections.
            return null;
        }
    }

    /// <summary>
    /// Same flow as Article_s2Col over Lt_products, matching product_name and taking its heading
    /// from pageWords[2].
    /// </summary>
    protected string Product_s2Col(string key, int itemsBr, string StrBr)
    {
        int Art_Num = 0;
        string outprint = null;
        string buffr = null;

        string itemClassOnenone = null;
        string itemClassMiddle = null;
        string itemClassless = null;
        try
        {
            itemClassOnenone = System_object.ReadFile(Server.MapPath("~/template/search_class.html"));

            itemClassMiddle = System_object.GetPreString(itemClassOnenone, "<!--<2-->");
            itemClassless = System_object.GetEndString(itemClassOnenone, "<!--2>-->");
            buffr = "<!--<2-->" + System_object.GetsubString(itemClassOnenone, "<!--<2-->", "<!--2>-->") + "<!--2>-->";


            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            // Newest productid first; every match is listed, since no top limit applies.
            Lt_SqlCommand = new SqlCommand("select * from Lt_products where product_name like @key order by productid desc", Conn_);
            Lt_SqlCommand.Parameters.AddWithValue("@key", "%" + key + "%");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Art_Num = Art_Num + 1;
                // htmlid "1" links to product.aspx?id=...; any other value links to
                // /html/product_{id}.html.
                if (htmlid == "1")
                {
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"product.aspx?id=" + sql数据读取Reader["productid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["product_name"].ToString().Trim() + "\">" + sql数据读取Reader["product_name"].ToString().Trim() + "</a>");
                }
                else
                {
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"/html/product_" + sql数据读取Reader["productid"].ToString().Trim() + ".html\" title=\"" + sql数据读取Reader["product_name"].ToString().Trim() + "\">" + sql数据读取Reader["product_name"].ToString().Trim() + "</a>");
                }
                if (Art_Num >= itemsBr && (Art_Num % itemsBr == 0 && StrBr != ""))
                {
                    outprint = outprint + StrBr + "\r";
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn_.Close();
            Conn_ = null;

            // Heading for the product section.
            itemClassMiddle = itemClassMiddle.Replace("$_item0", pageWords[2].ToString());

            return itemClassMiddle + outprint + itemClassless;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Same flow over Lt_photo_data, matching photo_title, with the heading from pageWords[3].
    /// </summary>
    protected string Images_s2Col(string key, int itemsBr, string StrBr)
    {
        int Art_Num = 0;
        string outprint = null;
        string buffr = null;

        string itemClassOnenone = null;
        string itemClassMiddle = null;
        string itemClassless = null;
        try
        {
            itemClassOnenone = System_object.ReadFile(Server.MapPath("~/template/search_class.html"));

            itemClassMiddle = System_object.GetPreString(itemClassOnenone, "<!--<2-->");
            itemClassless = System_object.GetEndString(itemClassOnenone, "<!--2>-->");
            buffr = "<!--<2-->" + System_object.GetsubString(itemClassOnenone, "<!--<2-->", "<!--2>-->") + "<!--2>-->";


            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            // Newest photoid first, with every match listed.
            Lt_SqlCommand = new SqlCommand("select * from Lt_photo_data where photo_title like @key order by photoid desc", Conn_);
            Lt_SqlCommand.Parameters.AddWithValue("@key", "%" + key + "%");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Art_Num = Art_Num + 1;
                // htmlid "1" links to photo.aspx?id=...; any other value links to
                // /html/photo_{id}.html.
                if (htmlid == "1")
                {
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"photo.aspx?id=" + sql数据读取Reader["photoid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["photo_title"].ToString().Trim() + "\">" + sql数据读取Reader["photo_title"].ToString().Trim() + "</a>");
                }
                else
                {
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"/html/photo_" + sql数据读取Reader["photoid"].ToString().Trim() + ".html\" title=\"" + sql数据读取Reader["photo_title"].ToString().Trim() + "\">" + sql数据读取Reader["photo_title"].ToString().Trim() + "</a>");
                }
                if (Art_Num >= itemsBr && (Art_Num % itemsBr == 0 && StrBr != ""))
                {
                    outprint = outprint + StrBr + "\r";
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn_.Close();
            Conn_ = null;

            // Heading for the photo section.
            itemClassMiddle = itemClassMiddle.Replace("$_item0", pageWords[3].ToString());

            return itemClassMiddle + outprint + itemClassless;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Same flow over Lt_video_data, matching source_title, with the heading from pageWords[5].
    /// </summary>
    protected string Video_s2Col(string key, int itemsBr, string StrBr)
    {
        int Art_Num = 0;
        string outprint = null;
        string buffr = null;

        string itemClassOnenone = null;
        string itemClassMiddle = null;
        string itemClassless = null;
        try
        {
            itemClassOnenone = System_object.ReadFile(Server.MapPath("~/template/search_class.html"));

            itemClassMiddle = System_object.GetPreString(itemClassOnenone, "<!--<2-->");
            itemClassless = System_object.GetEndString(itemClassOnenone, "<!--2>-->");
            buffr = "<!--<2-->" + System_object.GetsubString(itemClassOnenone, "<!--<2-->", "<!--2>-->") + "<!--2>-->";


            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            // Newest sourceid first, with every match listed.
            Lt_SqlCommand = new SqlCommand("select * from Lt_video_data where source_title like @key order by sourceid desc", Conn_);
            Lt_SqlCommand.Parameters.AddWithValue("@key", "%" + key + "%");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Art_Num = Art_Num + 1;
                // htmlid "1" links to video.aspx?id=...; any other value links to
                // /html/video_{id}.html.
                if (htmlid == "1")
                {
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"video.aspx?id=" + sql数据读取Reader["sourceid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["source_title"].ToString().Trim() + "\">" + sql数据读取Reader["source_title"].ToString().Trim() + "</a>");
                }
                else
                {
                    outprint = outprint + buffr.Replace("$_item1", "<a href=\"/html/video_" + sql数据读取Reader["sourceid"].ToString().Trim() + ".html\" title=\"" + sql数据读取Reader["source_title"].ToString().Trim() + "\">" + sql数据读取Reader["source_title"].ToString().Trim() + "</a>");
                }
                if (Art_Num >= itemsBr && (Art_Num % itemsBr == 0 && StrBr != ""))
                {
                    outprint = outprint + StrBr + "\r";
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn_.Close();
            Conn_ = null;

            // Uses entry 5, although Results2Col places this section before the forum section,
            // which uses entry 4.
            itemClassMiddle = itemClassMiddle.Replace("$_item0", pageWords[5].ToString());

            return itemClassMiddle + outprint + itemClassless;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Same flow over Lt_bbs_data, matching bbs_title, with the heading from pageWords[4].
    /// </summary>
    protected string Bbs_s2Col(string key, int itemsBr, string StrBr)
    {
        int Art_Num = 0;
        string outprint = null;
        string buffr = null;

        string itemClassOnenone = null;
        string itemClassMiddle = null;
        string itemClassless = null;
        try
        {
            itemClassOnenone = System_object.ReadFile(Server.MapPath("~/template/search_class.html"));

            itemClassMiddle = System_object.GetPreString(itemClassOnenone, "<!--<2-->");
            itemClassless = System_object.GetEndString(itemClassOnenone, "<!--2>-->");
            buffr = "<!--<2-->" + System_object.GetsubString(itemClassOnenone, "<!--<2-->", "<!--2>-->") + "<!--2>-->";


            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            // Newest bbsid first, with every match listed.
            Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_data where bbs_title like @key order by bbsid desc", Conn_);
            Lt_SqlCommand.Parameters.AddWithValue("@key", "%" + key + "%");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Art_Num = Art_Num + 1;
                // Forum links always go to title.aspx whatever htmlid is, and the id and title are
                // HTML-encoded as in the forum page.
                outprint = outprint + buffr.Replace("$_item1", "<a href=\"title.aspx?id=" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["bbsid"].ToString().Trim()) + "\" title=\"" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "\">" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "</a>");

                // Same break rule as the other sections: StrBr after every itemsBr-th item.
                if (Art_Num >= itemsBr && (Art_Num % itemsBr == 0 && StrBr != ""))
                {
                    outprint = outprint + StrBr + "\r";
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn_.Close();
            Conn_ = null;

            // Heading for the forum section.
            itemClassMiddle = itemClassMiddle.Replace("$_item0", pageWords[4].ToString());

            return itemClassMiddle + outprint + itemClassless;
        }
        catch (Exception)
        {
            // Null on failure, which Results2Col appends as nothing.
            return null;
        }
    }     
}
