/*
 * Renders a single article page. Page_Load checks the query-string id with Check_Integer and loads
 * one row of Lt_article_data_view into PageDatas. It then overwrites three slots of the site-wide
 * WebPageKeyWords with that row's values and fills the comment and image literals. getComments and
 * EfectImages each open their own connection, query with a bound parameter and build markup row by
 * row. pageWords must be loaded before getComments runs, because every comment row takes two of
 * its entries, and Page_Load does it in that order.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public class publish_article : System.Web.UI.Page
{
    protected global::publish_webtop Pager1;
    protected global::System.Web.UI.WebControls.Literal EfectImagesData;
    protected global::System.Web.UI.WebControls.Literal LiteralComments;
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;

    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public string[] PageDatas;
    public string articleid;
    public string articleContent;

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
        // Loaded before the postback check, because getComments later reads entries 8 and 9 of
        // this array.
        pageWords = System_object.PageWords(10, "article.aspx", Server.MapPath("~/xml/article.xml"));
        if (pageWords == null)
        {
            // A null result sends the visitor to the error page. Response.Redirect with one
            // argument ends the response, so nothing below runs.
            Response.Redirect("message.aspx?err=pagecfg");
        }
        if (IsPostBack == false)
        {
            // Starts from the site-wide values; only slots 0, 3 and 4 are then replaced for this
            // article.
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            this.WebCopyRight.Text = Conn_class.getWebCopyRight();
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                articleid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                // The row is requested as 15 columns. When the result is null, the site keyword
                // defaults stay in place and none of the literals is filled.
                PageDatas = Conn_class.Return_Array("select * from Lt_article_data_view where articleid=" + articleid + "", 15);
                if (PageDatas != null)
                {
                    // Each of the three slots takes the article's own field when it is non-blank
                    // and otherwise falls back to column 2. For example, a PageDatas[4] of "  "
                    // trims to empty, so WebPageKeyWords[0] becomes PageDatas[2].Trim().
                    if (PageDatas[4].Trim() != "")
                    {
                        WebPageKeyWords[0] = PageDatas[4].Trim();
                    }
                    else
                    {
                        WebPageKeyWords[0] = PageDatas[2].Trim();
                    }
                    if (PageDatas[5].Trim() != "")
                    {
                        WebPageKeyWords[4] = PageDatas[5].Trim();
                    }
                    else
                    {
                        WebPageKeyWords[4] = PageDatas[2].Trim();
                    }
                    if (PageDatas[6].Trim() != "")
                    {
                        WebPageKeyWords[3] = PageDatas[6].Trim();
                    }
                    else
                    {
                        WebPageKeyWords[3] = PageDatas[2].Trim();
                    }
                // A failure inside getComments yields null, which leaves the literal rendering
                // nothing.
                this.LiteralComments.Text = getComments(articleid);
                // Column 12 is used as the image id; when no approved image matches, EfectImages
                // returns null and nothing is rendered.
                this.EfectImagesData.Text = EfectImages(PageDatas[12].ToString());
                // Column 9 is HTML-decoded once and kept in articleContent for the page markup.
                this.articleContent = System.Web.HttpContext.Current.Server.HtmlDecode(PageDatas[9].ToString());
                }

            }
            else
            {
                // A missing or empty id redirects to the error page, and this single-argument
                // Redirect also ends the response.
                Response.Redirect("message.aspx?err=iderr");
            }
        }
    }

    /// <summary>
    /// Wraps one img tag per matching row with confirmid=1 in a single centered paragraph, in
    /// reader order. strs is only assigned inside the HasRows branch, so the method returns null
    /// when nothing matches.
    /// </summary>
    protected string EfectImages(string imageid)
    {
        string strs = null;
        SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand sql = new SqlCommand("select * from Lt_images_list where imageid=@imageid and confirmid=1", Conn);
        sql.Parameters.AddWithValue("@imageid", imageid);
        SqlDataReader sql数据读取Reader = sql.ExecuteReader();
        if (sql数据读取Reader.HasRows)
        {
            strs = strs + "<p align=\"center\">";
            while (sql数据读取Reader.Read())
            {
                strs = strs + "<img src=\"" + sql数据读取Reader["image_path"].ToString().Trim() + "\" border=\"0\" alt=\"\" />";
            }
            strs = strs + "</p>";
        }
        sql数据读取Reader.Close();
        sql.Dispose();
        Conn.Close();
        Conn = null;
        return strs;
    }

    protected string showImage(string imageUrl, int width, int height, string Url, string Alt)
    {
        return System_object.showImage(imageUrl, width, height, Url, Alt);
    }

    /// <summary>
    /// The blank test runs on the trimmed value, so a whitespace-only imageUrl also returns null
    /// without reaching showImagesArray.
    /// </summary>
    protected string showImages(string imageUrl, int width, int height, string Url, string Alt, string br)
    {
        string f4 = null;
        if (imageUrl.Trim() != null && imageUrl.Trim() != "")
        {
            f4 = System_object.showImagesArray(imageUrl, width, height, Url, Alt, br);
        }
        return f4;

    }

    /// <summary>
    /// Splits article_reply.html at the &lt;!--&lt;1--&gt; and &lt;!--1&gt;--&gt; markers into a
    /// header, a repeated block and a footer. It emits the block once per comment, newest id first,
    /// and returns header + rows + footer.
    /// </summary>
    protected string getComments(string articleid)
    {
        try
        {
            string f0 = null;
            string f1 = null;
            string f2 = null;
            string f3 = null;

            string fstrTemp = System_object.ReadFile(Server.MapPath("~/template/article_reply.html"));
            // The markers are put back around the extracted block so that each copy carries them;
            // they are stripped from the joined rows after the loop.
            string tempLoop = "<!--<1-->" + System_object.GetsubString(fstrTemp, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            f0 = System_object.GetPreString(fstrTemp, "<!--<1-->");
            f1 = System_object.GetEndString(fstrTemp, "<!--1>-->");

            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand Rs = new SqlCommand("select * from Lt_article_comments where articleid=@articleid order by id desc", Conn);
            Rs.Parameters.AddWithValue("@articleid", articleid);
            SqlDataReader RsPro_Reader = Rs.ExecuteReader();
            while (RsPro_Reader.Read())
            {
                f3 = tempLoop;
                // Visitor-supplied fields are HTML-encoded. Comment text is decoded first, so a
                // stored "&lt;b&gt;" becomes "<b>" and is encoded back to "&lt;b&gt;" instead of
                // being encoded twice.
                f3 = f3.Replace("$_item2", HttpUtility.HtmlEncode(RsPro_Reader["username"].ToString().Trim()));
                f3 = f3.Replace("$_item3", HttpUtility.HtmlEncode(RsPro_Reader["contact"].ToString().Trim()));
                f3 = f3.Replace("$_item5", RsPro_Reader["comments_time"].ToString().Trim());
                f3 = f3.Replace("$_item6", HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Server.HtmlDecode(RsPro_Reader["comments"].ToString().Trim())));
                // $_item1 and $_item4 receive the same two configured page words on every row.
                f3 = f3.Replace("$_item1", pageWords[8].ToString());
                f3 = f3.Replace("$_item4", pageWords[9].ToString());
                f2 = f2 + f3 + "\r";
            }
            RsPro_Reader.Close();
            Rs.Dispose();
            Conn.Close();
            Conn = null;
            // With no comments f2 is still null, and ?? turns it into an empty string, so the
            // header and footer are still returned.
            f2 = (f2 ?? "").Replace("<!--<1-->", "");
            f2 = f2.Replace("<!--1>-->", "");
            f2 = f2.Replace("\r\n", "");
            return f0 + f2 + f1;
        }
        catch (Exception)
        {
            // Any exception returns null instead of partly built markup.
            return null;
        }

    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
}
