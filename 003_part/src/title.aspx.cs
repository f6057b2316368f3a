/*
 * Renders one forum post and its comments, and supplies helper lists of recent posts and articles
 * for the page. Page_Load loads the page's label words on every request. On the first request with
 * a non-empty id, it reads one Lt_bbs_data row, fills the title, attachment, author and body
 * controls, and overrides two keyword entries. The same id then drives getComments, which expands
 * the repeating block of bbs_reply.html once per comment row. Page_Load, BbsList1Col and
 * ArticleList1Col reuse the shared Conn, Lt_SqlCommand and sql数据读取Reader fields, and each opens
 * and closes its own connection in turn.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class title : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    
    /// <summary>
    /// Filled from Conn_class on first load. Index 0 is replaced by the post title and index 3 by
    /// its tag when those are non-empty, so the array needs at least four entries.
    /// </summary>
    public string[] WebPageKeyWords;
    /// <summary>
    /// Index 1 and index 2 label the author name and the telephone, both in the post header and in
    /// every comment line.
    /// </summary>
    public string[] pageWords;
    /// <summary>
    /// Indexes 1 to 4 are copied into the user fields below. Index 3 goes to email and index 4 to
    /// QQ, which is not column order.
    /// </summary>
    public string[] UserArray;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Holds the id query value after Check_Integer. It keys both the post query and the comment
    /// query, always as a bound parameter.
    /// </summary>
    public string bbsid;
    public string user_name_;
    public string user_telephone_;
    public string user_qq_;
    public string user_email_;

    /// <summary>
    /// Runs on every request. The word load and its redirect happen even on postback, but all data
    /// binding happens only on the first request, and only when id is present and non-empty.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Reads the words for entry 8 of title.aspx from xml/title.xml.
        pageWords = System_object.PageWords(8, "title.aspx", Server.MapPath("~/xml/title.xml"));
        if (pageWords == null)
        {
            // A null word list counts as a configuration error. Response.Redirect ends the
            // response here, so no later code runs with a null pageWords.
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (!IsPostBack)
        {
            string titleTag_ = null;
            string titleDescript_ = null;

            // Loaded before the id check, so the keywords are set even when no post is requested.
            WebPageKeyWords = Conn_class.WebPageKeyWords(); 
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                // Convert.ToString turns a missing session entry into an empty string, so
                // anonymous visitors still reach getUserArray and simply get no user fields when
                // it returns null.
                UserArray = Conn_class.getUserArray(Convert.ToString(Session["VUserLoginID"]));
                if (UserArray != null)
                {
                    this.user_name_ = UserArray[1];
                    this.user_telephone_ = UserArray[2];
                    this.user_qq_ = UserArray[4];
                    this.user_email_ = UserArray[3];
                }

                this.bbsid = System_object.Check_Integer(Request.QueryString["id"].ToString());  //ID is Numeric.
               
                this.Conn = new SqlConnection(Conn_class.Return_Conn());
                this.Conn.Open();
                // Only the first matching row is read. If no row matches, the post controls keep
                // their markup defaults, but comments are still loaded for the id.
                this.Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_data where bbsid=@bbsid", this.Conn);
                this.Lt_SqlCommand.Parameters.AddWithValue("@bbsid", this.bbsid);
                this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
                if (this.sql数据读取Reader.Read())
                {
                    // An empty title or tag leaves the matching keyword entry unchanged. Example:
                    // title "Hello" with an empty tag sets only WebPageKeyWords[0].
                    titleTag_ = this.sql数据读取Reader["bbs_title"].ToString().Trim();
                    if (titleTag_ != "")
                    {
                        WebPageKeyWords[0] = titleTag_;    
                    }
                    titleDescript_ = this.sql数据读取Reader["bbs_tag"].ToString().Trim();
                    if (titleDescript_ != "")
                    {
                        WebPageKeyWords[3] = titleDescript_;    
                    }
          
                    this.BbsTitle.Text = this.sql数据读取Reader["bbs_title"].ToString().Trim();
                    // An attachment is shown only when bbs_file is non-empty after trimming.
                    if (this.sql数据读取Reader["bbs_file"].ToString().Trim() != "" && this.sql数据读取Reader["bbs_file"].ToString().Trim() != null)
                    {
                        // If any of the three extension tests succeeds, the file is shown inline
                        // as an image. Anything else becomes a download link.
                        if (System_object.StrIndexOf(this.sql数据读取Reader["bbs_file"].ToString().Trim(), ".gif") || System_object.StrIndexOf(this.sql数据读取Reader["bbs_file"].ToString().Trim(), ".jpg") || System_object.StrIndexOf(this.sql数据读取Reader["bbs_file"].ToString().Trim(), ".bmp"))
                        {
                            // Both the path and the title are HTML-encoded before going into
                            // attribute values.
                            FileLink.Text = "<img src=\"" + Server.HtmlEncode(this.sql数据读取Reader["bbs_file"].ToString().Trim()) + "\" border=\"0\" alt=\"" + Server.HtmlEncode(this.sql数据读取Reader["bbs_title"].ToString().Trim()) + "\" />";
                        }
                        else
                        {
                            string sfile = this.sql数据读取Reader["bbs_file"].ToString().Trim();
                            // The path is URL-encoded for the fp query value of downfile.aspx,
                            // while the link text shows the HTML-encoded path.
                            FileLink.Text = "<img src=\"/images/down.gif\" />&nbsp;<a href=\"downfile.aspx?fp=" + Server.UrlEncode(sfile) + "\" target=\"_blank\"><strong>" + Server.HtmlEncode(this.sql数据读取Reader["bbs_file"].ToString().Trim()) + "</strong></a>";
                        }
                    }

                    // A userid of "0" marks a post with no linked account. Such posts get the same
                    // contact line, but the name is plain text instead of a link to user.aspx.
                    if (this.sql数据读取Reader["userid"].ToString().Trim() != "0")
                    {
                        BbsUser.Text = "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span><a href=\"user.aspx?id=" + Server.UrlEncode(this.sql数据读取Reader["userid"].ToString().Trim()) + "\" target=\"_blank\"><font color=\"#ff0000\">" + Server.HtmlEncode(this.sql数据读取Reader["user_name"].ToString().Trim()) + "</font></a>&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + Server.HtmlEncode(this.sql数据读取Reader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + Server.HtmlEncode(this.sql数据读取Reader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + Server.HtmlEncode(this.sql数据读取Reader["user_telephone"].ToString().Trim()) + "&nbsp;[" + this.sql数据读取Reader["bbs_time"].ToString().Trim() + "]";
                    }
                    else
                    {
                        BbsUser.Text = "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span>" + Server.HtmlEncode(this.sql数据读取Reader["user_name"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + Server.HtmlEncode(this.sql数据读取Reader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + Server.HtmlEncode(this.sql数据读取Reader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + Server.HtmlEncode(this.sql数据读取Reader["user_telephone"].ToString().Trim()) + "&nbsp;[" + this.sql数据读取Reader["bbs_time"].ToString().Trim() + "]";
                    }

                    // Decoding before encoding keeps already-encoded content from being encoded
                    // twice. A stored "&lt;b&gt;" decodes to "<b>" and encodes back to
                    // "&lt;b&gt;", so the visitor sees "<b>" as text rather than
                    // "&amp;lt;b&amp;gt;".
                    BbsText.Text = Server.HtmlEncode(System.Web.HttpContext.Current.Server.HtmlDecode(this.sql数据读取Reader["bbs_content"].ToString()));
                }
                // The reader is closed before its command and connection, and Conn is nulled so
                // the shared field holds no closed connection.
                this.sql数据读取Reader.Close();
                this.Lt_SqlCommand.Dispose();
                this.Conn.Close();
                this.Conn = null;

                //评论
                LiteralComments.Text = this.getComments(this.bbsid);

            }
        }
    }

    /// <summary>
    /// Builds the comment HTML for one post. The bbs_reply.html template is split by the
    /// &lt;!--&lt;1--&gt; and &lt;!--1&gt;--&gt; markers into a header, one repeating item and a
    /// footer. The item is copied for each row, and its $_item0 and $_item1 placeholders are
    /// filled. Any exception, including a missing template, returns null, which the Literal renders
    /// as nothing.
    /// </summary>
    protected string getComments(string bbsid_)
    {
        string strReturn = null;
        try
        {
            string begin_item = null;
            string end_item = null;
            string comments_all = null;
            string comments_line = null;

            string strHtml = System_object.ReadFile(Server.MapPath("~/template/bbs_reply.html"));
            // The markers are put back around the extracted item so each copy carries them. They
            // are stripped from the joined result after the loop.
            string strItem = "<!--<1-->" + System_object.GetsubString(strHtml, "<!--<1-->", "<!--1>-->") + "<!--1>-->";

            begin_item = System_object.GetPreString(strHtml, "<!--<1-->");
            end_item = System_object.GetEndString(strHtml, "<!--1>-->");
            SqlConnection myConn = new SqlConnection(Conn_class.Return_Conn());
            myConn.Open();
            // Comments come back in descending id order.
            SqlCommand myComm = new SqlCommand("select * from Lt_bbs_comments where bbsid=@bbsid order by id desc", myConn);
            myComm.Parameters.AddWithValue("@bbsid", bbsid_);
            SqlDataReader mySdReader = myComm.ExecuteReader();

            while (mySdReader.Read())
            {
                comments_line = strItem;
                // Rows with userid "0" get a plain-text name. Other rows link the name to
                // user.aspx with the URL-encoded userid.
                if (mySdReader["userid"].ToString().Trim() == "0")
                {
                    comments_line = comments_line.Replace("$_item0", "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span>" + Server.HtmlEncode(mySdReader["user_name"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + Server.HtmlEncode(mySdReader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + Server.HtmlEncode(mySdReader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + Server.HtmlEncode(mySdReader["user_telephone"].ToString().Trim()) + "&nbsp;[" + mySdReader["comments_time"].ToString().Trim() + "]");
                }
                else
                {
                    comments_line = comments_line.Replace("$_item0", "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span><a href=\"user.aspx?id=" + Server.UrlEncode(mySdReader["userid"].ToString().Trim()) + "\" target=\"_blank\"><font color=\"#ff0000\">" + Server.HtmlEncode(mySdReader["user_name"].ToString().Trim()) + "</font></a>&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + Server.HtmlEncode(mySdReader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + Server.HtmlEncode(mySdReader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + Server.HtmlEncode(mySdReader["user_telephone"].ToString().Trim()) + "&nbsp;[" + mySdReader["comments_time"].ToString().Trim() + "]");
               }
                
                //HttpContext.Current.Server.HtmlDecode()是将特殊的HTML字符实体转换回相对应的通用
                comments_line = comments_line.Replace("$_item1", HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Server.HtmlDecode(mySdReader["comments"].ToString().Trim())));
                // Each filled item is followed by "\r". comments_all stays null when there are no
                // rows.
                comments_all = comments_all + comments_line + "\r";
            }

            mySdReader.Close();
            myComm.Dispose();
            myConn.Close();
            myConn = null;


            // The ?? turns the null from an empty result into an empty string, so a post without
            // comments yields just the header and footer.
            comments_all = (comments_all ?? "").Replace("<!--<1-->", "");
            comments_all = comments_all.Replace("<!--1>-->", "");
            // Only "\r\n" pairs are removed, so line breaks carried inside the template item
            // disappear. A lone "\r" separator stays unless the next item starts with "\n".
            comments_all = comments_all.Replace("\r\n", "");
            // The header is the text before the opening marker and the footer is the text after
            // the closing marker, both as returned by the SysClass helpers.
            strReturn = begin_item + comments_all + end_item;
        }
        catch (Exception)
        {
            strReturn = null;
        }
        return strReturn;
    }
    
    /// <summary>
    /// Passes the page name straight to Conn_class and returns its result unchanged.
    /// </summary>
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// Returns the newest forum posts as HTML. A non-empty classid limits the list to one class.
    /// noclassid is spliced into not in(...), so it may hold a comma list of class ids. A showItem
    /// above zero caps the row count.
    /// </summary>
    public string BbsList1Col(string classid, string noclassid, int showItem) //论坛
    {
        string SQL_bbs = null;
        string SQLtop = null;
        string StrDemo = null;
        bool NoBool = false;

        if (noclassid != "" && noclassid != null)
        {
            NoBool = true;
        }

        if (showItem > 0)
        {
            // Example: showItem 10 gives "select  top 10 * from ...". For zero or a negative value
            // SQLtop stays null, concatenates as nothing, and all rows are returned.
            SQLtop = " top " + showItem + " ";
        }

        if ((classid == "" || classid == null))
        {
            if (NoBool == true)
            {
                SQL_bbs = "select " + SQLtop + "* from Lt_bbs_data where classid not in(" + noclassid + ") order by bbsid desc";
            }
            else
            {
                SQL_bbs = "select " + SQLtop + "* from Lt_bbs_data order by bbsid desc";
            }
        }
        else
        {
            if (NoBool == true)
            {
                SQL_bbs = "select " + SQLtop + "* from Lt_bbs_data where classid=" + classid + " and classid not in(" + noclassid + ") order by bbsid desc";
            }
            else
            {
                SQL_bbs = "select " + SQLtop + "* from Lt_bbs_data where classid=" + classid + " order by bbsid desc";
            }
        }

        try
        {
            string LtItem = null;
            string LtItemComplex = null;
            // The code expects index 0 to be the whole template and index 1 the repeating item
            // that index 0 contains.
            string[] Template = Conn_class.getTemplate(Server.MapPath("~/template/BbsList1Col.html"), 1); ;

            this.Conn = new SqlConnection(Conn_class.Return_Conn());

            this.Conn.Open();
            this.Lt_SqlCommand = new SqlCommand(SQL_bbs, this.Conn);
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read())
            {
                LtItem = Template[1];
                // $_item2 receives the post time. $_item1 receives a link to title.aspx that uses
                // the title as both tooltip and text.
                LtItem = LtItem.Replace("$_item2", this.sql数据读取Reader["bbs_time"].ToString());
                LtItem = LtItem.Replace("$_item1", "<a href=\"title.aspx?id=" + this.sql数据读取Reader["bbsid"].ToString() + "\" title=\"" + this.sql数据读取Reader["bbs_title"].ToString().Trim() + "\">" + this.sql数据读取Reader["bbs_title"].ToString().Trim() + "</a>");
                LtItemComplex = LtItemComplex + LtItem + "\r";
            }

            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            Conn = null;
            // The item text inside the full template is replaced by all generated rows. With no
            // rows LtItemComplex is null, and Replace with a null value removes the item entirely.
            Template[0] = Template[0].Replace(Template[1], LtItemComplex);
            StrDemo = Template[0];


        }
        catch (Exception)
        {
            // Any failure here yields an empty string, unlike getComments, which returns null.
            StrDemo = "";
        }

        return StrDemo;
    }

    /// <summary>
    /// Follows the same selection rules as BbsList1Col, but over Lt_article_data_view. A site
    /// setting chooses the link target, and an optional thumbnail is drawn at Pic_width pixels
    /// wide.
    /// </summary>
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width) //含StaticPage,Date
    {
        // When the html setting is "1", links go to article.aspx. Any other value, including
        // empty, links to static /html/article_{id}.html files.
        string Pic_config = Conn_class.getColum_value("select html from Lt_sys_config");
        string SQL_article = null;
        string SQLtop = null;
        string StrDemo = null;
        string strImgHtml = null;
        bool NoBool = false;

        if (noclassid != "" && noclassid != null)
        {
            NoBool = true;
        }

        if (showItem > 0)
        {
            SQLtop = " top " + showItem + " ";
        }

        if ((classid == "" || classid == null))
        {
            if (NoBool == true)
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
            }
            else
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view order by articleid desc";
            }
        }
        else
        {
            if (NoBool == true)
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
            }
            else
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
            }
        }

        try
        {
            string LtItem = null;
            string LtItemComplex = null;
            string[] Template = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"),1); ;

            this.Conn = new SqlConnection(Conn_class.Return_Conn());

            this.Conn.Open();
            this.Lt_SqlCommand = new SqlCommand(SQL_article, this.Conn);
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read())
            {
                LtItem = Template[1];
                LtItem = LtItem.Replace("$_item2", this.sql数据读取Reader["article_time"].ToString());
                if (Pic_config == "1")
                {
                    // A thumbnail replaces the title text only when image_title is not "0" and
                    // article_image1 is non-empty. Example: articleid 42 with an image and setting
                    // "1" gives an img of Pic_width pixels wrapped in a link to
                    // article.aspx?id=42.
                    if (this.sql数据读取Reader["image_title"].ToString().Trim() != "0" && this.sql数据读取Reader["article_image1"].ToString().Trim() != null && this.sql数据读取Reader["article_image1"].ToString().Trim() != "")
                    {
                        strImgHtml = "<a href=\"article.aspx?id=" + this.sql数据读取Reader["articleid"].ToString() + "\">" + "<img src=\"" + this.sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + this.sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";

                        LtItem = LtItem.Replace("$_item1", strImgHtml); //pic_title
                    }
                    else
                    {
                        LtItem = LtItem.Replace("$_item1", "<a href=\"article.aspx?id=" + this.sql数据读取Reader["articleid"].ToString() + "\" title=\"" + this.sql数据读取Reader["article_title"].ToString().Trim() + "\">" + this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                    }
                }
                else
                {
                    if (this.sql数据读取Reader["image_title"].ToString().Trim() != "0" && this.sql数据读取Reader["article_image1"].ToString().Trim() != null && this.sql数据读取Reader["article_image1"].ToString().Trim() != "")
                    {
                        // Same thumbnail rule as above, but the link points at the static page.
                        // For articleid 42 that is /html/article_42.html.
                        strImgHtml = "<a href=\"/html/article_" + this.sql数据读取Reader["articleid"].ToString() + ".html\">" + "<img src=\"" + this.sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + this.sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                        LtItem = LtItem.Replace("$_item1", strImgHtml); //pic_title

                    }
                    else
                    {
                        LtItem = LtItem.Replace("$_item1", "<a href=\"/html/article_" + this.sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + this.sql数据读取Reader["article_title"].ToString().Trim() + "\">" + this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                    }
                }
                LtItemComplex = LtItemComplex + LtItem + "\r";


            }

            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            Conn = null;
            // As in BbsList1Col, the repeating item is swapped for the joined rows. With no rows
            // the item is removed and only the surrounding template remains.
            Template[0] = Template[0].Replace(Template[1], LtItemComplex);
            StrDemo = Template[0];


        }
        catch (Exception)
        {
            StrDemo = "";
        }

        return StrDemo;

    }
}
