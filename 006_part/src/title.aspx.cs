/*
 * Renders one forum post page. Page_Load loads the post named by the id query value from
 * Lt_bbs_data and fills the title, attachment, author and body labels. It then overrides two page
 * keyword entries and builds the reply list from Lt_bbs_comments through an HTML template.
 * BbsList1Col and ArticleList1Col are public helpers that build list HTML from templates,
 * filtering by one class and by a comma-separated list of excluded classes. Page_Load and both
 * helpers reuse the Conn, Lt_SqlCommand and reader fields, each opening, draining and closing them
 * in turn, so their calls must not overlap.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class publish_title : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    /// <summary>
    /// Filled from Conn_class.WebPageKeyWords() on first load; entry 0 is replaced by the post
    /// title and entry 3 by the post tag when those are non-empty.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public string[] UserArray;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Holds the id query value after Check_Integer; the same value is bound to both the post query
    /// and the comments query.
    /// </summary>
    public string bbsid;
    /// <summary>
    /// These four stay null when no user record comes back for the session login id.
    /// </summary>
    public string user_name_;
    public string user_telephone_;
    public string user_qq_;
    public string user_email_;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The page-text array is loaded before anything else because the author lines read entries
        // 1 and 2 from it.
        pageWords = System_object.PageWords(8, "title.aspx", Server.MapPath("~/xml/title.xml"));
        if (pageWords == null)
        {
            // Response.Redirect with one argument ends the request, so the rest of Page_Load never
            // runs with a null pageWords.
            Response.Redirect("message.aspx?err=pagecfg");
        }
        // Everything below runs only on the first GET; a postback reloads pageWords but does not
        // query the post again.
        if (!IsPostBack)
        {
            string BbsKeyWords = null;
            string BbsTag = null;
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();//获取站点的底部信息
            // Without a non-empty id, the post labels and the comment list are left unset.
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                //获取登录用户的信息
                UserArray = Conn_class.getUserArray(Convert.ToString(Session["VUserLoginID"]));//用户信息数组
                if (UserArray != null)
                {
                    // The array is read positionally: 1 name, 2 telephone, 4 QQ, 3 e-mail, so the
                    // order of fields in getUserArray must not change.
                    user_name_ = UserArray[1];
                    user_telephone_ = UserArray[2];
                    user_qq_ = UserArray[4];
                    user_email_ = UserArray[3];
                }
                bbsid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // The id goes in as a parameter, not by string concatenation; only the first
                // matching row is read.
                Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_data where bbsid=@bbsid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@bbsid", bbsid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    BbsKeyWords = sql数据读取Reader["bbs_title"].ToString().Trim();
                    // An empty title or tag leaves the site-wide keyword entry in place instead of
                    // blanking it.
                    if (BbsKeyWords != "")
                    {
                        WebPageKeyWords[0] = BbsKeyWords;
                    }
                    BbsTag = sql数据读取Reader["bbs_tag"].ToString().Trim();
                    if (BbsTag != "")
                    {
                        WebPageKeyWords[3] = BbsTag;
                    }
                    BbsTitle.Text = HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim());//标题
                    // An empty bbs_file column means no attachment markup is produced and FileLink
                    // keeps its earlier text.
                    if (sql数据读取Reader["bbs_file"].ToString().Trim() != ""
                        && sql数据读取Reader["bbs_file"].ToString().Trim() != null)
                    {
                        //如果图片文件存在，那么分析图片，并直接显示；
                        //如果是其他类型的文件，那么显示下载路径；
                        if (System_object.StrIndexOf(sql数据读取Reader["bbs_file"].ToString().Trim(), ".gif")
                            || System_object.StrIndexOf(sql数据读取Reader["bbs_file"].ToString().Trim(), ".jpg")
                            || System_object.StrIndexOf(sql数据读取Reader["bbs_file"].ToString().Trim(), ".bmp"))
                        {
                            FileLink.Text = "<img src=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["bbs_file"].ToString().Trim()) + "\" border=\"0\" alt=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "\" />";
                        }
                        else
                        {
                            //显示下载文件链接，屏蔽文件的实际地址；
                            string bbs_file = sql数据读取Reader["bbs_file"].ToString().Trim();
                            // The link points at downfile.aspx with the URL-encoded stored path in
                            // fp, and the visible text is the HTML-encoded path.
                            FileLink.Text = "<img src=\"/images/down.gif\" />&nbsp;<a href=\"/downfile.aspx?fp=" + HttpUtility.UrlEncode(bbs_file) + "\" target=\"_blank\"><strong>" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_file"].ToString().Trim()) + "</strong></a>";
                        }
                    }

                    // A userid of "0" gets the plain author line; any other value wraps the name
                    // in a link to user.aspx with that id.
                    if (sql数据读取Reader["userid"].ToString().Trim() != "0")
                    {
                        BbsUser.Text = "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span><a href=\"/user.aspx?id=" + HttpUtility.UrlEncode(sql数据读取Reader["userid"].ToString().Trim()) + "\" target=\"_blank\"><font color=\"#ff0000\">" + HttpUtility.HtmlEncode(sql数据读取Reader["user_name"].ToString().Trim()) + "</font></a>&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_telephone"].ToString().Trim()) + "&nbsp;[" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_time"].ToString().Trim()) + "]";
                    }
                    else
                    {
                        BbsUser.Text = "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_name"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_telephone"].ToString().Trim()) + "&nbsp;[" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_time"].ToString().Trim()) + "]";
                    }
                    string bbs_content = sql数据读取Reader["bbs_content"].ToString();
                    // The stored body is HTML-decoded first and then encoded again, so entities
                    // stored in the column become text that shows once, not double-escaped.
                    BbsText.Text = HttpUtility.HtmlEncode(HttpContext.Current.Server.HtmlDecode(sql数据读取Reader["bbs_content"].ToString()));//正文
                }
                // The reader is closed before the connection, and Conn is nulled so the list
                // helpers can open a fresh connection into the same field.
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                // Comments are built only after the post connection is closed, because getComments
                // opens its own connection.
                LiteralComments.Text = getComments(bbsid);
            }//if(Request.QueryString["id"]!= null && Request.QueryString["id"]!="")
        }//if(!IsPostBack)

    }


    //获取页面评论
    protected string getComments(string bbsid_)
    {
        string _temp_1 = null;
        string _temp_2 = null;
        string _temp_3 = null;
        string _temp_i = "";
        try
        {
            string _templets = null;//整个模板页面
            string Comments = null;//循环模板的一次
            _templets = System_object.ReadFile(Server.MapPath("~/template/bbs_reply.html"));
            // The repeated block is the text between the start and end markers, wrapped back in
            // those markers so each copy carries them until they are stripped below.
            Comments = "<!--<1-->" + System_object.GetsubString(_templets, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            // These two pieces are used as the frame around the generated rows in the final
            // return.
            _temp_1 = System_object.GetPreString(_templets, "<!--<1-->");
            _temp_2 = System_object.GetEndString(_templets, "<!--1>-->");

            SqlConnection objConnection = new SqlConnection(Conn_class.Return_Conn());
            objConnection.Open();
            SqlCommand objCommand = new SqlCommand("select * from Lt_bbs_comments where bbsid=@bbsid order by id desc", objConnection);
            objCommand.Parameters.AddWithValue("@bbsid", bbsid_);
            SqlDataReader objDataReader = objCommand.ExecuteReader();
            while (objDataReader.Read())
            {
                _temp_3 = Comments;
                // Same rule as the post author line: userid "0" gets no profile link, any other
                // value links to user.aspx.
                if (objDataReader["userid"].ToString().Trim() == "0")
                {
                    _temp_3 = _temp_3.Replace("$_item0", "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span>" + HttpUtility.HtmlEncode(objDataReader["user_name"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + HttpUtility.HtmlEncode(objDataReader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + HttpUtility.HtmlEncode(objDataReader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + HttpUtility.HtmlEncode(objDataReader["user_telephone"].ToString().Trim()) + "&nbsp;[" + HttpUtility.HtmlEncode(objDataReader["comments_time"].ToString().Trim()) + "]");
                }
                else
                {
                    _temp_3 = _temp_3.Replace("$_item0", "<span class=\"Lt_usertag\">" + pageWords[1] + "：</span><a href=\"/user.aspx?id=" + HttpUtility.UrlEncode(objDataReader["userid"].ToString().Trim()) + "\" target=\"_blank\"><font color=\"#ff0000\">" + HttpUtility.HtmlEncode(objDataReader["user_name"].ToString().Trim()) + "</font></a>&nbsp;<span class=\"Lt_usertag\">QQ：</span>" + HttpUtility.HtmlEncode(objDataReader["user_qq"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">E-mail：</span>" + HttpUtility.HtmlEncode(objDataReader["user_email"].ToString().Trim()) + "&nbsp;<span class=\"Lt_usertag\">" + pageWords[2] + "：</span>" + HttpUtility.HtmlEncode(objDataReader["user_telephone"].ToString().Trim()) + "&nbsp;[" + HttpUtility.HtmlEncode(objDataReader["comments_time"].ToString().Trim()) + "]");
                }
                _temp_3 = _temp_3.Replace("$_item1", HttpUtility.HtmlEncode(HttpContext.Current.Server.HtmlDecode(objDataReader["comments"].ToString().Trim())));
                // Each row ends with a lone "\r", so the "\r\n" removal below strips only line
                // breaks that came with the template block.
                _temp_i = _temp_i + _temp_3 + "\r";
            }
            objDataReader.Close();
            objCommand.Dispose();
            objConnection.Close();
            objConnection = null;
            // Every copied block still carries both markers, so they are removed from the joined
            // rows; with no comments, _temp_i stays empty and only the frame is returned.
            _temp_i = _temp_i.Replace("<!--<1-->", "");
            _temp_i = _temp_i.Replace("<!--1>-->", "");
            _temp_i = _temp_i.Replace("\r\n", "");
            return _temp_1 + _temp_i + _temp_2;
        }
        catch (System.Exception err)
        {
            //页面模板有问题；
            return null;
        }
    }


    //前台调用广告的方法
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    //前台调用信息的方法[新闻模式]
    public string BbsList1Col(string classid, string noclassid, int showItem)
    {
        string _sql_ = null;
        string _top_ = null;
        string _tempHtml = null;
        string _temp_ = null;
        bool _noclassid_ = false;
        string[] _Str;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                _noclassid_ = true;
            }
            if (showItem > 0)
            {
                // showItem is an int, so only digits are concatenated, e.g. 10 gives " top 10 ";
                // with 0 or less _top_ stays null and adds nothing to the query.
                _top_ = " top " + showItem + " ";
            }
            if (classid == "" || classid == null)
            {
                if (_noclassid_)
                {
                    // The excluded ids are never placed in the SQL text, only their parameter
                    // names; AddNoClassParameters must later bind a value for each name.
                    _sql_ = "select " + _top_ + "* from Lt_bbs_data where classid not in(" + NoClassParameterNames(noclassid) + ") order by bbsid desc";
                }
                else
                {
                    _sql_ = "select " + _top_ + "* from Lt_bbs_data order by bbsid desc";
                }
            }
            else
            {
                if (_noclassid_)
                {
                    _sql_ = "select " + _top_ + "* from Lt_bbs_data where classid=@classid and classid not in(" + NoClassParameterNames(noclassid) + ") order by bbsid desc";
                }
                else
                {
                    _sql_ = "select " + _top_ + "* from Lt_bbs_data where classid=@classid order by bbsid desc";
                }
            }
            // _Str[0] is used as the whole template and _Str[1] as the row block that is repeated
            // per record.
            _Str = Conn_class.getTemplate(Server.MapPath("~/template/BbsList1Col.html"), 1);

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(_sql_, Conn);
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            if (_noclassid_)
            {
                AddNoClassParameters(Lt_SqlCommand, noclassid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                _tempHtml = _Str[1];
                // The time placeholder is filled before the title, so title text is never scanned
                // for $_item2.
                _tempHtml = _tempHtml.Replace("$_item2", sql数据读取Reader["bbs_time"].ToString());
                _tempHtml = _tempHtml.Replace("$_item1", "<a href=\"/html/title_" + sql数据读取Reader["bbsid"].ToString() + ".html\" title=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "\">" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "</a>");
                _temp_ = _temp_ + _tempHtml + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The single row block in the template is swapped for all generated rows; with no rows
            // _temp_ is null, and String.Replace with null removes the block.
            _Str[0] = _Str[0].Replace(_Str[1], _temp_);
            return _Str[0];
        }
        catch (System.Exception)
        {
            return "";
        }
    }

    //前台调用信息的方法[文章模式-会显示文章简介与图片]
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string _sql_ = null;
        string _top_ = null;
        string _tempHtml = null;
        string _temp_ = null;
        string _tempImgPath = null;
        bool _noclassid_ = false;
        string[] _Str;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                _noclassid_ = true;
            }
            if (showItem > 0)
            {
                _top_ = " top " + showItem + " ";
            }
            if (classid == "" || classid == null)
            {
                if (_noclassid_)
                {
                    _sql_ = "select " + _top_ + "* from Lt_article_data_view where classid not in(" + NoClassParameterNames(noclassid) + ") order by articleid desc";
                }
                else
                {
                    _sql_ = "select " + _top_ + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (_noclassid_)
                {
                    _sql_ = "select " + _top_ + "* from Lt_article_data_view where classid=@classid and classid not in(" + NoClassParameterNames(noclassid) + ") order by articleid desc";
                }
                else
                {
                    _sql_ = "select " + _top_ + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }
            _Str = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1);

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(_sql_, Conn);
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            if (_noclassid_)
            {
                AddNoClassParameters(Lt_SqlCommand, noclassid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

            while (sql数据读取Reader.Read())
            {
                _tempHtml = _Str[1];
                _tempHtml = _tempHtml.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // Both conditions must hold for the image form: a row with image_title "1" but an
                // empty article_image1 falls back to the text link.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    // Pic_width sets only the width attribute, e.g. 120 gives width="120", leaving
                    // the height to the browser.
                    _tempImgPath = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["article_image1"].ToString()) + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["article_title"].ToString().Trim()) + "\" /></a>";
                    _tempHtml = _tempHtml.Replace("$_item1", _tempImgPath);
                }
                else
                {
                    _tempHtml = _tempHtml.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["article_title"].ToString().Trim()) + "\">" + HttpUtility.HtmlEncode(sql数据读取Reader["article_title"].ToString().Trim()) + "</a>");
                }
                _temp_ = _temp_ + _tempHtml + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // Same row replacement as the news list; an empty result strips the row block from the
            // template.
            _Str[0] = _Str[0].Replace(_Str[1], _temp_);
            return _Str[0];
        }
        catch (System.Exception)
        {
            return "";
        }
    }

    //排除分类列表的参数名
    private string NoClassParameterNames(string noclassid)
    {
        string names = null;
        // Splitting on the same comma as AddNoClassParameters keeps the name count and value count
        // equal; an item left empty by ",," still gets a name.
        string[] items = noclassid.Split(',');
        for (int n = 0; n < items.Length; n++)
        {
            names = names + (n > 0 ? "," : "") + "@noclassid" + n;
        }
        return names;
    }

    //排除分类列表的参数值
    private void AddNoClassParameters(SqlCommand command, string noclassid)
    {
        string[] items = noclassid.Split(',');
        for (int n = 0; n < items.Length; n++)
        {
            command.Parameters.AddWithValue("@noclassid" + n, items[n].Trim());
        }
    }
}
