/*
 * Renders one photo page and offers HTML list helpers for the page to call. On first load,
 * Page_Load reads the photo row named by the id query value and lets its page title, keywords and
 * description replace the site defaults. It then fills the title, large image and body text,
 * appends the approved images of the photo's image group through EfectImages, and builds the
 * comment list through getComments. The list helpers fill a repeating block of an HTML template
 * with one row per record. Page_Load and both list helpers reuse the shared Conn, Lt_SqlCommand
 * and reader fields. EfectImages and getComments open their own connections instead.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
public partial class publish_photo : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    /// <summary>
    /// Comes from Conn_class.WebPageKeyWords(). Page_Load overwrites only indexes 0, 3 and 4, with
    /// the photo's title, keywords and description, and only when the stored value is not blank.
    /// </summary>
    public string[] WebPageKeyWords;
    /// <summary>
    /// getComments reads entries 8 and 9 of this array for every comment row, so it must be loaded
    /// before comments are built.
    /// </summary>
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Holds the value returned by Check_Integer. It is passed as a query parameter both for the
    /// photo lookup and for the comment query.
    /// </summary>
    public string photoid;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs before the IsPostBack check, so pageWords is also set on postbacks.
        pageWords = System_object.PageWords(10, "photo.aspx", Server.MapPath("~/xml/photo.xml"));
        if (pageWords == null)
        {
            // Response.Redirect ends the request here, so nothing below runs with a null
            // pageWords.
            Response.Redirect("message.aspx?err=pagecfg");
        }
        if (!IsPostBack)
        {
            string keyword_ = null;
            string key_words = null;
            string key_description = null;
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            // With no id, or an empty one, the photo controls and the comment list are left as the
            // markup defines them.
            if ((Request.QueryString["id"]) != null && (Request.QueryString["id"]) != "")
            {
                photoid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_photo_data where photoid=@photoid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@photoid", photoid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is used. With no row the controls stay unset, but
                // comments are still read for the id.
                if (sql数据读取Reader.Read())
                {
                    //标题	关键字	网站介绍
                    keyword_ = sql数据读取Reader["page_title"].ToString().Trim();
                    // A blank stored value keeps the site-wide default from WebPageKeyWords().
                    if (keyword_ != "") { WebPageKeyWords[0] = keyword_; }
                    key_words = sql数据读取Reader["page_keywords"].ToString().Trim();
                    if (key_words != "") { WebPageKeyWords[3] = key_words; }
                    key_description = sql数据读取Reader["page_description"].ToString().Trim();
                    if (key_description != "") { WebPageKeyWords[4] = key_description; }
                    PhotoTitle.Text = sql数据读取Reader["photo_title"].ToString().Trim();
                    // The large image tag is written only when photo_image2 has non-blank text.
                    // The photo title is reused as the alt text.
                    if (sql数据读取Reader["photo_image2"].ToString().Trim() != "" && sql数据读取Reader["photo_image2"].ToString().Trim() != null)
                    {
                        PhotoLarge.Text = "<img src=\"" + sql数据读取Reader["photo_image2"].ToString().Trim() + "\" border=\"0\" alt=\"" + sql数据读取Reader["photo_title"].ToString().Trim() + "\" />";
                    }
                    // The stored content is assigned after trimming, with any markup it holds, so
                    // it renders as HTML.
                    PhotoText.Text = sql数据读取Reader["photo_content"].ToString().Trim();

                    // EfectImages opens its own connection, so this call works while this reader
                    // is still open on Conn.
                    EfectImagesData.Text = EfectImages(sql数据读取Reader["imageid"].ToString().Trim());
                }
                // The reader is closed first, then the command is disposed, then the connection is
                // closed.
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;

                // The comments are built after Conn is closed, using the same checked photoid.
                LiteralComments.Text = getComments(photoid);
            }
        }
    }


    /// <summary>
    /// 读取图片组的图片与文本
    /// </summary>
    /// <param name="imageid">图片组编号</param>
    /// <returns>LargePictureData</returns>
    protected string EfectImages(string imageid)
    {
        // Starts as null. When the group has no approved rows, the method returns null instead of
        // an empty paragraph.
        string LargePictureData = null;
        SqlConnection Conn_editor = new SqlConnection(Conn_class.Return_Conn());
        Conn_editor.Open();
        // Only images with confirmid 1 are listed, in whatever order the query returns them.
        SqlCommand Lt_SqlCommand_editor = new SqlCommand("select * from Lt_upphoto_image where imageid=@imageid and confirmid=1", Conn_editor);
        Lt_SqlCommand_editor.Parameters.AddWithValue("@imageid", imageid);
        SqlDataReader sql数据读取Reader_editor = Lt_SqlCommand_editor.ExecuteReader();
        if (sql数据读取Reader_editor.HasRows)
        {
            // In C#, concatenating onto a null string treats it as empty, so the first += just
            // yields the opening tag.
            LargePictureData += "<p align=\"center\">";
            while (sql数据读取Reader_editor.Read())
            {
                // Each image is followed by its caption and two breaks. Two rows give <p
                // align="center"><img/><br />caption1<br /><br /><img/><br />caption2<br /><br
                // /></p>.
                LargePictureData += "<img src=\"" + sql数据读取Reader_editor["image_path"].ToString().Trim() + "\" border=\"0\" alt=\"\" />";
                LargePictureData += "<br />" + sql数据读取Reader_editor["image_text"].ToString().Trim() + "<br /><br />";
            }
            LargePictureData += "</p>";
        }
        sql数据读取Reader_editor.Close();
        Lt_SqlCommand_editor.Dispose();
        Conn_editor.Close();
        Conn_editor = null;
        return LargePictureData;
    }

    /// <summary>
    /// Passes the page name straight through to Conn_class.getPageAdv and returns its result
    /// unchanged.
    /// </summary>
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// Builds a photo list from the PhotoList1Col.html template. Results are ordered newest photoid
    /// first and can be limited to one class, to all classes except a list, and to a row count.
    /// </summary>
    public string PhotoList1Col(string classid, string noclassid, int showItem)
    {
        bool IsNo = false;
        string readsql = null;

        string showItemSql = null;
        string Skin_Body_Left = null;
        string EndUserSkin = null;
        string showhtml = null;
        string[] Str_UserSkin;  //皮肤
        try
        {
            // noclassid is written into the SQL text as is, so it is used only when it holds
            // digits, commas and whitespace. For example, "3, 7" gives "not in(3, 7)". Any other
            // text, such as "3;x", drops the exclusion entirely.
            if (noclassid != "" && noclassid != null && Regex.IsMatch(noclassid, @"^[0-9,\s]+$"))
            {
                IsNo = true;
            }
            if (showItem > 0)
            {
                // A showItem of 5 gives " top 5 ". A value of 0 or less leaves showItemSql null,
                // which concatenates as empty, so all rows are read.
                showItemSql = " top " + showItem + " ";
            }
            if (classid == "" || classid == null)
            {
                if (IsNo == true)
                {
                    readsql = "select " + showItemSql + "* from Lt_photo_data where classid not in(" + noclassid + ") order by photoid desc";
                }
                else
                {
                    readsql = "select " + showItemSql + "* from Lt_photo_data order by photoid desc";
                }
            }
            else
            {
                if (IsNo == true)
                {
                    readsql = "select " + showItemSql + "* from Lt_photo_data where classid=@classid and classid not in(" + noclassid + ") order by photoid desc";
                }
                else
                {
                    readsql = "select " + showItemSql + "* from Lt_photo_data where classid=@classid order by photoid desc";
                }
            }

            //=======================================================================================
            //读出皮肤
            //=======================================================================================
            Str_UserSkin = Conn_class.getTemplate(Server.MapPath("~/template/PhotoList1Col.html"), 1);        //读入页面模板如ArticleSkin
            //=======================================================================================

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(readsql, Conn);
            // @classid is added only when classid is non-empty, which matches the two query shapes
            // that reference it.
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // Index 1 is the row block contained in the whole template at index 0. Each row
                // starts from a fresh copy of it. For photoid 12, $_item1 becomes a link to
                // /html/photo_12.html, and $_item2 becomes the photo_time.
                Skin_Body_Left = Str_UserSkin[1];
                Skin_Body_Left = Skin_Body_Left.Replace("$_item2", sql数据读取Reader["photo_time"].ToString());
                Skin_Body_Left = Skin_Body_Left.Replace("$_item1", "<a href=\"/html/photo_" + sql数据读取Reader["photoid"].ToString() + ".html\" title=\"" + sql数据读取Reader["photo_title"].ToString().Trim() + "\">" + sql数据读取Reader["photo_title"].ToString().Trim() + "</a>");

                // Rows are joined with a bare "\r". With no rows, showhtml stays null, and
                // string.Replace with a null new value removes the block from the template.
                showhtml = showhtml + Skin_Body_Left + "\r";

            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            Conn.Close();
            Conn = null;

            // Only the row block inside the full template is swapped for the built rows, so the
            // text around it is kept.
            Str_UserSkin[0] = Str_UserSkin[0].Replace(Str_UserSkin[1], showhtml);
            EndUserSkin = Str_UserSkin[0];
        }
        catch (Exception)
        {
            // An empty string is returned in place of the list.
            EndUserSkin = string.Empty;
        }

        return EndUserSkin;
    }
    /// <summary>
    /// Works like PhotoList1Col over Lt_article_data_view with the ArticleList1Col.html template,
    /// ordered newest articleid first. Pic_width sets the width of thumbnail images.
    /// </summary>
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        bool IsNo = false;
        string readsql = null;

        string showItemSql = null;
        string Skin_Body_Left = null;
        string EndUserSkin = null;
        string showhtml = null;
        string Ico_adv_UserSkin = null;
        string[] Str_UserSkin;  //皮肤
        try
        {
            if (noclassid != "" && noclassid != null && Regex.IsMatch(noclassid, @"^[0-9,\s]+$"))
            {
                IsNo = true;
            }
            if (showItem > 0)
            {
                showItemSql = " top " + showItem + " ";
            }
            if (classid == "" || classid == null)
            {
                if (IsNo == true)
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (IsNo == true)
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data_view where classid=@classid and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }
            //=======================================================================================
            //读出皮肤
            //=======================================================================================
            Str_UserSkin = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1);        //读入页面模板如ArticleSkin
            //=======================================================================================
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(readsql, Conn);
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Skin_Body_Left = Str_UserSkin[1];
                Skin_Body_Left = Skin_Body_Left.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // A row shows as an image link when image_title is not "0" and article_image1 is
                // not blank. Otherwise it shows as a title link to /html/article_{articleid}.html.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim()!=null && sql数据读取Reader["article_image1"].ToString().Trim()!="")
                {
                    Ico_adv_UserSkin = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    Skin_Body_Left = Skin_Body_Left.Replace("$_item1", Ico_adv_UserSkin);
                }
                else
                {
                    Skin_Body_Left = Skin_Body_Left.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }

                showhtml = showhtml + Skin_Body_Left + "\r";

            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            Conn.Close();
            Conn = null;

            Str_UserSkin[0] = Str_UserSkin[0].Replace(Str_UserSkin[1], showhtml);
            EndUserSkin = Str_UserSkin[0];
        }
        catch (Exception)
        {
            // Any failure, whether reading the template or querying, makes the list render as
            // nothing.
            EndUserSkin = string.Empty;
        }
        return EndUserSkin;
    }
    //图片评论
    protected string getComments(string photoid)
    {
        try
        {
            string Top_article = null;
            string Left_article = null;
            string showhtml_ = null;
            string bottom_article = null;
            string recordvalue = null;//取数据结果集

            // The photo_reply.html template is split by the markers: the text before <!--<1-->,
            // the repeating block between the two markers, and the text after <!--1>-->.
            string fileContent = System_object.ReadFile(Server.MapPath("~/template/photo_reply.html"));

            // The markers are kept in Str_Left and removed only after all rows are joined.
            string Str_Left = "<!--<1-->" + System_object.GetsubString(fileContent, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            Top_article = System_object.GetPreString(fileContent, "<!--<1-->");
            bottom_article = System_object.GetEndString(fileContent, "<!--1>-->");
            //===============================================
            SqlConnection Conn_editor = new SqlConnection(Conn_class.Return_Conn());
            Conn_editor.Open();
            // Comments come newest first, by descending id.
            SqlCommand Lt_SqlCommand_editor = new SqlCommand("select * from Lt_photo_comments where photoid=@photoid order by id desc", Conn_editor);
            Lt_SqlCommand_editor.Parameters.AddWithValue("@photoid", photoid);
            SqlDataReader sql数据读取Reader_editor = Lt_SqlCommand_editor.ExecuteReader();
            while (sql数据读取Reader_editor.Read())
            {
                showhtml_ = Str_Left;
                // The username and contact are HTML-encoded. The comment time is inserted as the
                // database renders it to text.
                showhtml_ = showhtml_.Replace("$_item2", HttpUtility.HtmlEncode(sql数据读取Reader_editor["username"].ToString().Trim()));
                showhtml_ = showhtml_.Replace("$_item3", HttpUtility.HtmlEncode(sql数据读取Reader_editor["contact"].ToString().Trim()));
                showhtml_ = showhtml_.Replace("$_item5", sql数据读取Reader_editor["comments_time"].ToString().Trim());
                // Stored comments are decoded before encoding so text already holding entities is
                // encoded once. A stored "&amp;" becomes "&" and then "&amp;" again, not
                // "&amp;amp;".
                showhtml_ = showhtml_.Replace("$_item6", HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Server.HtmlDecode(sql数据读取Reader_editor["comments"].ToString().Trim())));
                // Every row gets the same two page texts, from entries 8 and 9 of pageWords.
                showhtml_ = showhtml_.Replace("$_item1", pageWords[8].ToString());
                showhtml_ = showhtml_.Replace("$_item4", pageWords[9].ToString());

                // Rows are separated by a bare "\r", so the "\r\n" removal below does not touch
                // these separators.
                recordvalue = recordvalue + showhtml_ + "\r";

            }
            sql数据读取Reader_editor.Close();
            Lt_SqlCommand_editor.Dispose();
            Conn_editor.Close();
            Conn_editor = null;

            //======================================================================
            //删除html代码标记
            //======================================================================
            recordvalue = recordvalue.Replace(@"<!--<1-->", "");
            recordvalue = recordvalue.Replace(@"<!--1>-->", "");
            // This strips the CRLF pairs that come from the template block's own line breaks.
            recordvalue = recordvalue.Replace("\r\n", "");
            string ReturnValue = Top_article + recordvalue + bottom_article;
            return ReturnValue;
        }
        catch (Exception)
        {
            // Any exception, including a missing template, yields null, which renders as no
            // comment section.
            return null;
        }
    }
}
