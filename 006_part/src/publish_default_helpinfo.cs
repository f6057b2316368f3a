#pragma warning disable 1591

/// <summary>
/// Each list helper on this page catches every exception and returns a fallback value, so a broken
/// template or failed query shows up as a missing block rather than an error page.
/// </summary>
public class publish_default : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    protected global::publish_webtop Pager1;
    
    /// <summary>
    /// Set from ConnClass.getWebCopyRight on the first request only; on postbacks the literal keeps
    /// the text restored from view state.
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    
    /// <summary>
    /// Exposes the request's profile typed as DefaultProfile; the cast throws if the configured
    /// profile is of another type.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
    
    /// <summary>
    /// Filled from ConnClass.WebPageKeyWords on the first request; it stays null on postbacks
    /// because Page_Load assigns it only when IsPostBack is false.
    /// </summary>
    public string[] WebPageKeyWords;
    
/// <summary>
/// Shared by all list methods: each one creates a new connection here, opens it, and sets the field
/// back to null after closing it.
/// </summary>
public global::System.Data.SqlClient.SqlConnection Conn;
    
public global::System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    
/// <summary>
/// Reader shared by the list methods. It is closed before the command is disposed and the
/// connection closed, and NewsPicText closes it between its two queries so the same connection can
/// run the second one.
/// </summary>
public global::System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    public string[] pageWords;
    
    /// <summary>
    /// ConnClass supplies the connection string, templates, keywords and ad markup used on this
    /// page; SysClass reads files and cuts marked sections out of text.
    /// </summary>
    private global::ConnClass Conn_class = new global::ConnClass();
    private global::SysClass System_object = new global::SysClass();
    /// <summary>
    /// Postbacks skip both ConnClass calls.
    /// </summary>
    protected void Page_Load(object sender, global::System.EventArgs e) {
        if ((this.IsPostBack != true)) {
            this.WebPageKeyWords = this.Conn_class.WebPageKeyWords();
            this.WebCopyRight.Text = this.Conn_class.getWebCopyRight();
        }
    }

    /// <summary>
    /// Keeps only digits and commas so the id list can be placed inside a not in(...) clause; for
    /// example "3, 7;x" becomes "3,7". If nothing remains, the clause becomes not in() and the
    /// query fails, which the caller's catch turns into its fallback value.
    /// </summary>
    private string SafeIdList(string ids) {
        return global::System.Text.RegularExpressions.Regex.Replace(ids, "[^0-9,]", "");
    }

    /// <summary>
    /// Passes straight through to ConnClass.getPageAdv and returns its markup unchanged.
    /// </summary>
    public string getPageAdv(string pageName) {
        string strData;
        strData = this.Conn_class.getPageAdv(pageName);
        return strData;
    }
    
    /// <summary>
    /// Passes straight through to ConnClass.getAdv and returns its markup unchanged.
    /// </summary>
    public string getAdv(string advName) {
        string strData;
        strData = this.Conn_class.getAdv(advName);
        return strData;
    }
    
    /// <summary>
    /// Returns a fixed script tag that loads /public/adv.js, with no database or file access.
    /// </summary>
    public string FloatFlash() {
        string strFloatFlash;
        try {
            strFloatFlash = "<script type=\"text/javascript\" src=\"/public/adv.js\"></script>";
            return strFloatFlash;
        } catch (global::System.Exception CatchException) {
            return null;
        }
    }
    
    /// <summary>
    /// Builds the links block from Lt_weblinks in links_order order. When fromFile is non-empty, it
    /// returns that file read from the site root and ignores the other arguments. Each row fills
    /// $_item1 of the template's row snippet with either an image link sized Pic_width by
    /// Pic_height or a text link. An IntBr of 0 turns off row breaks; otherwise StrBr follows every
    /// IntBr-th item.
    /// </summary>
    public string YQLinks(int Pic_width, int Pic_height, int IntBr, string StrBr, string fromFile) {
        int IntItem=0;
        string StrData;
        string StrTemp;
        string StrContent=null;
        try {
            // The file path is appended to the mapped application root, so fromFile is relative to
            // it, for example "inc/links.html".
            if (((fromFile != "") 
                        && (fromFile != null))) {
                return this.System_object.ReadFile((this.Server.MapPath("~/") + fromFile));
            }
            // Element 0 is the whole template and element 1 is the row snippet inside it. The
            // snippet is copied for each row, and the finished rows replace it in element 0 at the
            // end.
            string[] TemplateData = this.Conn_class.getTemplate(this.Server.MapPath("~/template/YQLinks.html"), 1);
            this.Conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            this.Conn.Open();
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand("select * from Lt_weblinks order by links_order asc", this.Conn);
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                IntItem = (IntItem + 1);
                StrData = TemplateData[1];
                // Built before the check below but used only when links_file is non-empty;
                // links_title goes into the alt text.
                StrTemp = (("<a href=\"" 
                            + (this.sql数据读取Reader["links_url"] + "\" target=\"_blank\"><img src=\"")) 
                            + (this.sql数据读取Reader["links_file"] 
                            + ("\" width=\"" 
                            + (Pic_width 
                            + ("\" height=\"" 
                            + (Pic_height 
                            + ("\" border=\"0\" alt=\"" 
                            + (this.sql数据读取Reader["links_title"].ToString().Trim() + "\" /></a>"))))))));
                // A blank links_file falls back to a plain text link with the title as its text.
                if (((this.sql数据读取Reader["links_file"].ToString().Trim() != "") 
                            && (this.sql数据读取Reader["links_file"].ToString().Trim() != null))) {
                    StrData = StrData.Replace("$_item1", StrTemp);
                }
                else {
                    StrData = StrData.Replace("$_item1", ("<a href=\"" 
                                    + (this.sql数据读取Reader["links_url"] 
                                    + ("\" target=\"_blank\">" 
                                    + (this.sql数据读取Reader["links_title"].ToString().Trim() + "</a>")))));
                }
                // Example with IntBr 3 and StrBr "</tr><tr>": items 3, 6 and 9 get StrBr after
                // them, and the others get only a carriage return. An empty StrBr never adds
                // breaks.
                if ((IntBr != 0)) {
                    if (((IntItem >= IntBr) 
                                && (((IntItem % IntBr) == 0) 
                                && (StrBr != "")))) {
                        StrContent = (StrContent 
                                    + (StrData + (StrBr + "\r")));
                    }
                    else {
                        StrContent = (StrContent + (StrData + "\r"));
                    }
                }
                else {
                    StrContent = (StrContent + (StrData + "\r"));
                }
            }
            // The reader is closed before the command is disposed and the connection closed, and
            // Conn is reset to null so the field holds no closed connection between calls.
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            this.Conn = null;
            // If no rows were read, StrContent is still null, and string.Replace with a null
            // replacement removes the row snippet, which leaves the template without rows.
            TemplateData[0] = TemplateData[0].Replace(TemplateData[1], StrContent);
            return TemplateData[0];
        } catch (global::System.Exception) {
            // Any failure, including a missing template or database error, returns an empty
            // string in place of the markup.
            return "";
        }
    }
    
    /// <summary>
    /// Lists articles from Lt_article_data_view newest first by articleid, one per template row.
    /// classid selects one class and noclassid excludes a comma-separated set; either may be empty.
    /// A showItem above 0 limits the row count, and Pic_width sets the width of thumbnails.
    /// </summary>
    public string NewsList1Col(string classid, string noclassid, int showItem, int Pic_width) {
        string StrSQL=null;
        string strTop=null;
        string StrContent=null;
        string imageTemp=null;
        string linkTemp=null;
        bool ChkNoClassid=false;
        string[] TemplateData;
        try {
            // Any non-empty noclassid switches on the exclusion clause, even if SafeIdList then
            // strips it to nothing.
            if (((noclassid != "") 
                        && (noclassid != null))) {
                ChkNoClassid = true;
                noclassid = this.SafeIdList(noclassid);
            }
            // Example: showItem 8 gives " top 8 ", which produces "select  top 8 * from ...". A
            // value of 0 or less leaves strTop null, which concatenates as nothing, so every
            // matching row is returned.
            if ((showItem > 0)) {
                strTop = (" top " + (showItem + " "));
            }
            // The two filters give four query shapes: none, exclusion only, class only, or both.
            // classid always goes in as the @classid parameter, while the cleaned noclassid list
            // is pasted into the text.
            if (((classid == "") 
                        || (classid == null))) {
                if (ChkNoClassid) {
                    // noclassid has already passed through SafeIdList, so only digits and commas
                    // reach this text.
                    StrSQL = (("select " + (strTop + "* from Lt_article_data_view where classid not in(")) 
                                + (noclassid + ") order by articleid desc"));
                }
                else {
                    StrSQL = (("select " + (strTop + "* from Lt_article_data_view"))
                                + " order by articleid desc");
                }
            }
            else if (ChkNoClassid) {
                StrSQL = (("select " + (strTop + "* from Lt_article_data_view where classid=@classid")) 
                            + (" and classid not in(" 
                            + (noclassid + ") order by articleid desc")));
            }
            else {
                StrSQL = (("select " + (strTop + "* from Lt_article_data_view where classid=@classid")) 
                            + " order by articleid desc");
            }
            // In this template's row snippet, $_item1 takes the link and $_item2 takes the time.
            TemplateData = this.Conn_class.getTemplate(this.Server.MapPath("~/template/NewsList1Col.html"), 1);
            this.Conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            this.Conn.Open();
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand(StrSQL, this.Conn);
            // The parameter is added in every branch, including those whose text has no @classid;
            // ?? turns a null classid into an empty string so the parameter always carries a
            // value.
            this.Lt_SqlCommand.Parameters.AddWithValue("@classid", (classid ?? ""));
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                linkTemp = TemplateData[1];
                // article_time is inserted in whatever format its ToString produces.
                linkTemp = linkTemp.Replace("$_item2", this.sql数据读取Reader["article_time"].ToString());
                // A thumbnail link is used only when image_title is not "0" and article_image1 is
                // non-blank; otherwise the row shows a text link with the article title.
                if (((this.sql数据读取Reader["image_title"].ToString().Trim() != "0") 
                            && (((this.sql数据读取Reader["article_image1"].ToString().Trim() != null) 
                            && (this.sql数据读取Reader["article_image1"].ToString().Trim() != ""))))) {
                    // Only the width is set, so the browser scales the height to keep the image's
                    // proportions.
                    imageTemp = (("<a href=\"/html/article_" 
                                + (this.sql数据读取Reader["articleid"].ToString() + (".html\"><img src=\"" 
                                + (this.sql数据读取Reader["article_image1"] + ("\" width=\"" 
                                + (Pic_width + ("\" border=\"0\" alt=\"" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>")))))))));
                    linkTemp = linkTemp.Replace("$_item1", imageTemp);
                }
                else {
                    linkTemp = linkTemp.Replace("$_item1", ("<a href=\"/html/article_" 
                                    + (this.sql数据读取Reader["articleid"].ToString() 
                                    + (".html\" title=\"" 
                                    + (this.sql数据读取Reader["article_title"].ToString().Trim() 
                                    + ("\">" 
                                    + (this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>")))))));
                }
                // Each finished row ends in a carriage return only; this list inserts no break
                // markers.
                StrContent = (StrContent 
                            + (linkTemp + "\r"));
            }
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            this.Conn = null;
            // Zero rows leave the template with its row snippet removed, as in the other list
            // methods.
            TemplateData[0] = TemplateData[0].Replace(TemplateData[1], StrContent);
            return TemplateData[0];
        } catch (global::System.Exception) {
            return "";
        }
    }
    
    /// <summary>
    /// Lists posts from Lt_bbs_data newest first by bbsid, with the same classid, noclassid and
    /// showItem rules as NewsList1Col. StrBr is inserted after every IntBr-th row to split the rows
    /// into groups.
    /// </summary>
    public string bbsList2Col(string classid, string noclassid, int showItem, int IntBr, string StrBr) {
        int IntItem=0;
        string StrSQL=null;
        string strTop=null;
        string CodeTemp=null;
        string StrContent=null;
        bool ChkNoClassid=false;
        string[] TemplateData;
        try {
            if (((noclassid != "") 
                        && (noclassid != null))) {
                ChkNoClassid = true;
                noclassid = this.SafeIdList(noclassid);
            }
            if ((showItem > 0)) {
                strTop = (" top " + (showItem + " "));
            }
            if (((classid == "") 
                        || (classid == null))) {
                if (ChkNoClassid) {
                    StrSQL = (("select " + (strTop + "* from Lt_bbs_data where classid not in(")) 
                                + (noclassid + ") order by bbsid desc"));
                }
                else {
                    StrSQL = (("select " + (strTop + "* from Lt_bbs_data"))
                                + " order by bbsid desc");
                }
            }
            else if (ChkNoClassid) {
                StrSQL = (("select " + (strTop + "* from Lt_bbs_data where classid=@classid")) 
                            + (" and classid not in(" 
                            + (noclassid + ") order by bbsid desc")));
            }
            else {
                StrSQL = (("select " + (strTop + "* from Lt_bbs_data where classid=@classid")) 
                            + " order by bbsid desc");
            }
            TemplateData = this.Conn_class.getTemplate(this.Server.MapPath("~/template/bbsList2Col.html"), 1);
            this.Conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            this.Conn.Open();
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand(StrSQL, this.Conn);
            this.Lt_SqlCommand.Parameters.AddWithValue("@classid", (classid ?? ""));
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                IntItem = (IntItem + 1);
                CodeTemp = TemplateData[1];
                // Posts link to title.aspx with the id in the query string; for bbsid 7 the href
                // is title.aspx?id=7. The title serves as both tooltip and link text.
                CodeTemp = CodeTemp.Replace("$_item1", ((("<a href=\"title.aspx?id=" 
                                    + (this.sql数据读取Reader["bbsid"].ToString() 
                                    + ("\" title=\"" 
                                    + (this.sql数据读取Reader["bbs_title"].ToString().Trim() 
                                    + ("\">" 
                                    + (this.sql数据读取Reader["bbs_title"].ToString().Trim() + "</a>"))))))) 
                                + ""));
                // IntBr must not be zero, or the modulo throws and the catch returns an empty
                // string as the markup. An empty StrBr means no breaks are inserted.
                if (((IntItem >= IntBr) 
                            && (((IntItem % IntBr) == 0) 
                            && (StrBr != "")))) {
                    StrContent = (StrContent 
                                + (CodeTemp + (StrBr + "\r")));
                }
                else {
                    StrContent = (StrContent + (CodeTemp + "\r"));
                }
            }
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            this.Conn = null;
            TemplateData[0] = TemplateData[0].Replace(TemplateData[1], StrContent);
            return TemplateData[0];
        } catch (global::System.Exception) {
            return "";
        }
    }
    
    /// <summary>
    /// Same flow as bbsList2Col but over Lt_article_data ordered by articleid, with each title
    /// linking to the static page /html/article_{id}.html; for id 42 the href is
    /// /html/article_42.html.
    /// </summary>
    public string AriticleList2Col(string classid, string noclassid, int showItem, int IntBr, string StrBr) {
        int IntItem=0;
        string StrSQL=null;
        string strTop=null;
        string CodeTemp=null;
        string StrContent=null;
        bool ChkNoClassid=false;
        string[] TemplateData;
        try {
            if (((noclassid != "") 
                        && (noclassid != null))) {
                ChkNoClassid = true;
                noclassid = this.SafeIdList(noclassid);
            }
            if ((showItem > 0)) {
                strTop = (" top " + (showItem + " "));
            }
            if (((classid == "") 
                        || (classid == null))) {
                if (ChkNoClassid) {
                    StrSQL = (("select " + (strTop + "* from Lt_article_data where classid not in(")) 
                                + (noclassid + ") order by articleid desc"));
                }
                else {
                    StrSQL = (("select " + (strTop + "* from Lt_article_data"))
                                + " order by articleid desc");
                }
            }
            else if (ChkNoClassid) {
                StrSQL = (("select " + (strTop + "* from Lt_article_data where classid=@classid")) 
                            + (" and classid not in(" 
                            + (noclassid + ") order by articleid desc")));
            }
            else {
                StrSQL = (("select " + (strTop + "* from Lt_article_data where classid=@classid")) 
                            + " order by articleid desc");
            }
            TemplateData = this.Conn_class.getTemplate(this.Server.MapPath("~/template/ArticleList2Col.html"), 1);
            this.Conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            this.Conn.Open();
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand(StrSQL, this.Conn);
            this.Lt_SqlCommand.Parameters.AddWithValue("@classid", (classid ?? ""));
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                IntItem = (IntItem + 1);
                CodeTemp = TemplateData[1];
                CodeTemp = CodeTemp.Replace("$_item1", ((("<a href=\"/html/article_" 
                                    + (this.sql数据读取Reader["articleid"].ToString() 
                                    + (".html\" title=\"" 
                                    + (this.sql数据读取Reader["article_title"].ToString().Trim() 
                                    + ("\">" 
                                    + (this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>"))))))) 
                                + ""));
                // IntBr must not be zero here either: the modulo would throw and the method would
                // return an empty string.
                if (((IntItem >= IntBr) 
                            && (((IntItem % IntBr) == 0) 
                            && (StrBr != "")))) {
                    StrContent = (StrContent 
                                + (CodeTemp + (StrBr + "\r")));
                }
                else {
                    StrContent = (StrContent + (CodeTemp + "\r"));
                }
            }
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            this.Conn = null;
            TemplateData[0] = TemplateData[0].Replace(TemplateData[1], StrContent);
            return TemplateData[0];
        } catch (global::System.Exception) {
            return "";
        }
    }
    
    /// <summary>
    /// Fills two marked sections of NewsPicText.html. The first gets picture items for articles
    /// whose article_image1 is longer than 10 characters, and the second gets text links to other
    /// articles matching the same class filters. Ids shown in the first section are excluded from
    /// the second, so no article appears twice. LeftItem and RightItem cap each section separately,
    /// and LeftIntBr and LeftStrBr break only the first section.
    /// </summary>
    public string NewsPicText(string classid, string noclassid, int Pic_width, int Pic_height, int LeftItem, int RightItem, int LeftIntBr, string LeftStrBr) {
        string LeftSQL=null;
        string RightSQL=null;
        string strTop=null;
        string StrContent=null;
        string rStrContent=null;
        string oArticle=null;
        string imageTemp=null;
        string LinkTemp=null;
        bool ChkNoClassid=false;
        int IntItem=0;
        string StrData;
        string montTemp;
        try {
            if (((noclassid != "") 
                        && (noclassid != null))) {
                ChkNoClassid = true;
                noclassid = this.SafeIdList(noclassid);
            }
            if ((LeftItem > 0)) {
                strTop = (" top " + (LeftItem + " "));
            }
            // Besides the usual class filters, the left query keeps only rows whose image path is
            // longer than 10 characters.
            if (((classid == "") 
                        || (classid == null))) {
                if (ChkNoClassid) {
                    LeftSQL = (("select " + (strTop + "* from Lt_article_data where len(article_image1)>10 and classid not in("))
                                + (noclassid + ") order by articleid desc"));
                }
                else {
                    LeftSQL = (("select " + (strTop + "* from Lt_article_data where len(article_image1)>10")) 
                                + " order by articleid desc");
                }
            }
            else if (ChkNoClassid) {
                LeftSQL = (("select " + (strTop + "* from Lt_article_data where len(article_image1)>10 and classid=@classid")) 
                            + (" and classid not in(" 
                            + (noclassid + ") order by articleid desc")));
            }
            else {
                LeftSQL = (("select " + (strTop + "* from Lt_article_data where len(article_image1)>10 and classid=@classid")) 
                            + " order by articleid desc");
            }
            // Concatenating null adds nothing, so the list starts as "0,". The leading 0 means the
            // later not in(...) list always holds a value, even when the left query returns no
            // rows.
            oArticle = ("0," + null);
            // The template is read as raw text here, not through getTemplate; its two repeating
            // blocks are cut out of it below.
            StrData = this.System_object.ReadFile(this.Server.MapPath("~/template/NewsPicText.html"));
            // The markers are added back around the extracted text so montTemp matches the whole
            // marked block in StrData, which the final Replace swaps for the finished items.
            montTemp = ("<!--<1-->" + this.System_object.GetsubString(StrData, "<!--<1-->", "<!--1>-->"));
            montTemp = (montTemp + "<!--1>-->");
            string plTemp=null;
            string itemTemp=null;
            // Block 2, between <!--<2--> and <!--2>-->, is the text-link item used for the second
            // list.
            plTemp = ("<!--<2-->" + this.System_object.GetsubString(StrData, "<!--<2-->", "<!--2>-->"));
            plTemp = (plTemp + "<!--2>-->");
            this.Conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            this.Conn.Open();
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand(LeftSQL, this.Conn);
            this.Lt_SqlCommand.Parameters.AddWithValue("@classid", (classid ?? ""));
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                IntItem = (IntItem + 1);
                // Each left id is appended with a trailing comma; after ids 12 and 9 the list
                // reads "0,12,9,".
                oArticle = (oArticle + (this.sql数据读取Reader["articleid"] + ","));
                itemTemp = montTemp;
                // A non-blank article_url sends both the image link and the text link to that
                // address, with the text link opening a new window. Otherwise both point to the
                // local /html/article_{id}.html page.
                if (((this.sql数据读取Reader["article_url"].ToString().Trim() != "") 
                            && (this.sql数据读取Reader["article_url"].ToString().Trim() != null))) {
                    imageTemp = (("<a href=\"" 
                                + (this.sql数据读取Reader["article_url"].ToString() + ("\"><img src=\"" 
                                + (this.sql数据读取Reader["article_image1"] + ("\" width=\"" 
                                + (Pic_width + ("\" height=\"" 
                                + (Pic_height + ("\" border=\"0\" alt=\"" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>")))))))))) 
                                + "");
                    LinkTemp = (("<a href=\"" 
                                + (this.sql数据读取Reader["article_url"].ToString() + ("\" title=\"" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + ("\" target=\"_blank\">" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>")))))) 
                                + "");
                }
                else {
                    imageTemp = (("<a href=\"/html/article_" 
                                + (this.sql数据读取Reader["articleid"].ToString() + (".html\"><img src=\"" 
                                + (this.sql数据读取Reader["article_image1"] + ("\" width=\"" 
                                + (Pic_width + ("\" height=\"" 
                                + (Pic_height + ("\" border=\"0\" alt=\"" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>")))))))))) 
                                + "");
                    LinkTemp = (("<a href=\"/html/article_" 
                                + (this.sql数据读取Reader["articleid"].ToString() + (".html\" title=\"" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + ("\">" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>")))))) 
                                + "");
                }
                // Each item starts from a fresh copy of block 1, with the text link in $_item2 and
                // the image link in $_item1.
                itemTemp = itemTemp.Replace("$_item2", LinkTemp);
                itemTemp = itemTemp.Replace("$_item1", imageTemp);
                // A LeftIntBr of zero makes the modulo throw, and the catch then returns null.
                // With LeftIntBr 2 and LeftStrBr "<br />", the break follows items 2, 4 and so on.
                if (((IntItem >= LeftIntBr) 
                            && (((IntItem % LeftIntBr) == 0) 
                            && (LeftStrBr != "")))) {
                    StrContent = (StrContent 
                                + (itemTemp + (LeftStrBr + "\r")));
                }
                else {
                    StrContent = (StrContent + (itemTemp + "\r"));
                }
            }
            // The left reader is closed before a new command runs on the same open connection,
            // since a SqlConnection without multiple active result sets allows one open reader at
            // a time.
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            strTop = null;
            // Closes the trailing comma with a 0, so "0,12,9," becomes "0,12,9,0", a valid list
            // for not in(...).
            if (oArticle.EndsWith(",")) {
                oArticle = (oArticle + "0");
            }
            // strTop was reset to null above, so a RightItem of 0 or less lists every remaining
            // match.
            if ((RightItem > 0)) {
                strTop = (" top " + (RightItem + " "));
            }
            // The right query repeats the left filter shapes, adds articleid not in(...) over the
            // collected ids, and drops the image-length condition.
            if (((classid == "") 
                        || (classid == null))) {
                if (ChkNoClassid) {
                    RightSQL = (("select " + (strTop + "* from Lt_article_data where articleid not in(")) 
                                + (oArticle + (") and classid not in(" 
                                + (noclassid + ") order by articleid desc"))));
                }
                else {
                    RightSQL = (("select " + (strTop + "* from Lt_article_data where articleid not in(")) 
                                + (oArticle + ") order by articleid desc"));
                }
            }
            else if (ChkNoClassid) {
                RightSQL = (("select " + (strTop + "* from Lt_article_data where articleid not in(")) 
                            + (oArticle + (") and classid=@classid" 
                            + (" and classid not in(" 
                            + (noclassid + ") order by articleid desc")))));
            }
            else {
                RightSQL = (("select " + (strTop + "* from Lt_article_data where articleid not in(")) 
                            + (oArticle + ") and classid=@classid order by articleid desc"));
            }
            itemTemp = null;
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand(RightSQL, this.Conn);
            this.Lt_SqlCommand.Parameters.AddWithValue("@classid", (classid ?? ""));
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                IntItem = (IntItem + 1);
                oArticle = (oArticle + (this.sql数据读取Reader["articleid"] + ","));
                // Each right item is a copy of block 2 with only $_item1 filled, always with a
                // local article link.
                itemTemp = plTemp;
                itemTemp = itemTemp.Replace("$_item1", (("<a href=\"/html/article_" 
                                + (this.sql数据读取Reader["articleid"].ToString() 
                                + (".html\" title=\"" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() 
                                + ("\">" 
                                + (this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>")))))) 
                                + ""));
                // Right items get no break markers; each ends with a carriage return.
                rStrContent = (rStrContent 
                            + (itemTemp + "\r"));
            }
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            this.Conn = null;
            // The marker comments are stripped from the merged rows so they are not repeated once
            // per item. A list with no rows is treated as empty, so its marked section is removed.
            StrContent = (StrContent ?? "").Replace("<!--<1-->", "");
            StrContent = StrContent.Replace("<!--1>-->", "");
            // Removing "\r\n" pairs strips the line breaks copied from the template block, so the
            // merged items are no longer split across those lines.
            StrContent = StrContent.Replace("\r\n", "");
            rStrContent = (rStrContent ?? "").Replace("<!--<2-->", "");
            rStrContent = rStrContent.Replace("<!--2>-->", "");
            rStrContent = rStrContent.Replace("\r\n", "");
            // montTemp and plTemp still hold the original marked blocks, so each replace swaps a
            // whole section of the template for its merged items.
            StrData = StrData.Replace(montTemp, StrContent);
            StrData = StrData.Replace(plTemp, rStrContent);
            return StrData;
        } catch (global::System.Exception CatchException) {
            // Unlike the other list methods, this one returns null on any failure instead of an
            // empty string.
            return null;
        }
    }
    
    /// <summary>
    /// Lists products from Lt_products_view newest first by productid. It filters by catalogid if
    /// given, otherwise by classid if given, otherwise not at all. Each row fills three
    /// placeholders with an image link, a name link and a price; both links point to
    /// /html/product_{id}.html.
    /// </summary>
    public string Product4Col(string catalogid, string classid, int Pic_width, int Pic_height, int showItem, int IntBr, string StrBr) {
        int IntItem=0;
        string StrSQL=null;
        string strTop=null;
        string CodeTemp=null;
        string StrContent=null;
        string Product_Image=null;
        string Product_Pic=null;
        string[] TemplateData;
        try {
            if ((showItem > 0)) {
                strTop = (" top " + (showItem + " "));
            }
            // catalogid wins when both are given; the query text then ignores classid, although it
            // is still added as a parameter.
            if (((catalogid != "") 
                        && (catalogid != null))) {
                StrSQL = (("select " + (strTop + "* from Lt_products_view where catalogid=@catalogid")) 
                            + " order by productid desc");
            }
            else if (((classid != "") 
                        && (classid != null))) {
                StrSQL = (("select " + (strTop + "* from Lt_products_view where classid=@classid")) 
                            + " order by productid desc");
            }
            else {
                StrSQL = (("select " + (strTop + "* from Lt_products_view"))
                            + " order by productid desc");
            }
            TemplateData = this.Conn_class.getTemplate(this.Server.MapPath("~/template/Product4Col.html"), 1);
            this.Conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            this.Conn.Open();
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand(StrSQL, this.Conn);
            // Both parameters are always added, each defaulting to an empty string when null,
            // whichever one the query text uses.
            this.Lt_SqlCommand.Parameters.AddWithValue("@catalogid", (catalogid ?? ""));
            this.Lt_SqlCommand.Parameters.AddWithValue("@classid", (classid ?? ""));
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                IntItem = (IntItem + 1);
                CodeTemp = TemplateData[1];
                Product_Pic = this.sql数据读取Reader["product_pices"].ToString();
                // product_pices holds image paths separated by "|", and only the first path is
                // shown. For example, "a.jpg|b.jpg" gives "a.jpg". A value without "|" is used
                // whole.
                if ((Product_Pic.IndexOf("|") >= 0)) {
                    Product_Pic = Product_Pic.Substring(0, Product_Pic.IndexOf("|"));
                }
                // The first image path goes into src as it is, and the product name serves as both
                // tooltip and alt text.
                Product_Image = (("<a href=\"/html/product_" 
                            + (this.sql数据读取Reader["productid"].ToString() + (".html\" title=\"" 
                            + (this.sql数据读取Reader["product_name"].ToString().Trim() + ("\"><img src=\"" 
                            + (Product_Pic + ("\" width=\"" 
                            + (Pic_width + ("\" height=\"" 
                            + (Pic_height + ("\" border=\"0\" alt=\"" 
                            + (this.sql数据读取Reader["product_name"].ToString().Trim() + "\" /></a>")))))))))))) 
                            + "");
                CodeTemp = CodeTemp.Replace("$_item1", Product_Image);
                CodeTemp = CodeTemp.Replace("$_item2", ("<a href=\"/html/product_" 
                                + (this.sql数据读取Reader["productid"].ToString() 
                                + (".html\" title=\"" 
                                + (this.sql数据读取Reader["product_name"].ToString().Trim() 
                                + ("\">" 
                                + (this.sql数据读取Reader["product_name"].ToString().Trim() + "</a>")))))));
                // The price gets a "￥" prefix and a literal ".00" suffix; a stored 128 becomes
                // "￥128.00".
                CodeTemp = CodeTemp.Replace("$_item3", ("￥" 
                                + (this.sql数据读取Reader["product_price2"].ToString() + ".00")));
                // Same grouping rule as the other lists: IntBr 4 puts StrBr after items 4 and 8.
                if (((IntItem >= IntBr) 
                            && (((IntItem % IntBr) == 0) 
                            && (StrBr != "")))) {
                    StrContent = (StrContent 
                                + (CodeTemp + (StrBr + "\r")));
                }
                else {
                    StrContent = (StrContent + (CodeTemp + "\r"));
                }
            }
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            this.Conn = null;
            TemplateData[0] = TemplateData[0].Replace(TemplateData[1], StrContent);
            return TemplateData[0];
        } catch (global::System.Exception) {
            return "";
        }
    }
    
    /// <summary>
    /// Lists Lt_source_data_view rows newest first by sourceid, optionally limited to one classid.
    /// Each row has an image link and a title link to /html/source_{id}.html. The image uses
    /// source_image1 sized Pic_width by Pic_height, and rows are grouped by IntBr and StrBr as in
    /// the other lists.
    /// </summary>
    public string Source3Col(string classid, int Pic_width, int Pic_height, int showItem, int IntBr, string StrBr) {
        int IntItem=0;
        string StrSQL=null;
        string strTop=null;
        string CodeTemp=null;
        string StrContent=null;
        string Source_Image=null;
        string[] TemplateData;
        try {
            if ((showItem > 0)) {
                strTop = (" top " + (showItem + " "));
            }
            if (((classid != "") 
                        && (classid != null))) {
                StrSQL = (("select " + (strTop + "* from Lt_source_data_view where classid=@classid")) 
                            + " order by sourceid desc");
            }
            else {
                StrSQL = (("select " + (strTop + "* from Lt_source_data_view"))
                            + " order by sourceid desc");
            }
            TemplateData = this.Conn_class.getTemplate(this.Server.MapPath("~/template/Source3Col.html"), 1);
            this.Conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            this.Conn.Open();
            this.Lt_SqlCommand = new global::System.Data.SqlClient.SqlCommand(StrSQL, this.Conn);
            this.Lt_SqlCommand.Parameters.AddWithValue("@classid", (classid ?? ""));
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read()) {
                IntItem = (IntItem + 1);
                CodeTemp = TemplateData[1];
                // source_image1 is trimmed before it goes into src, unlike the image columns used
                // by the article lists.
                Source_Image = (("<a href=\"/html/source_" 
                            + (this.sql数据读取Reader["sourceid"].ToString() + (".html\" title=\"" 
                            + (this.sql数据读取Reader["source_title"].ToString().Trim() + ("\"><img src=\"" 
                            + (this.sql数据读取Reader["source_image1"].ToString().Trim() + ("\" width=\"" 
                            + (Pic_width + ("\" height=\"" 
                            + (Pic_height + ("\" border=\"0\" alt=\"" 
                            + (this.sql数据读取Reader["source_title"].ToString().Trim() + "\" /></a>")))))))))))) 
                            + "");
                CodeTemp = CodeTemp.Replace("$_item1", Source_Image);
                CodeTemp = CodeTemp.Replace("$_item2", ("<a href=\"/html/source_" 
                                + (this.sql数据读取Reader["sourceid"].ToString() 
                                + (".html\" title=\"" 
                                + (this.sql数据读取Reader["source_title"].ToString().Trim() 
                                + ("\">" 
                                + (this.sql数据读取Reader["source_title"].ToString().Trim() + "</a>")))))));
                if (((IntItem >= IntBr) 
                            && (((IntItem % IntBr) == 0) 
                            && (StrBr != "")))) {
                    StrContent = (StrContent 
                                + (CodeTemp + (StrBr + "\r")));
                }
                else {
                    StrContent = (StrContent + (CodeTemp + "\r"));
                }
            }
            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            this.Conn = null;
            TemplateData[0] = TemplateData[0].Replace(TemplateData[1], StrContent);
            return TemplateData[0];
        } catch (global::System.Exception) {
            return "";
        }
    }
}

/// <summary>
/// Detail page for one article chosen by the "id" query value. Page_Load fills public fields for
/// the keywords, image strip and decoded body, and the helper methods wrap SysClass and ConnClass
/// rendering calls.
/// </summary>
public class publish_helpinfo : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    protected global::publish_webtop Pager1;
    
    protected global::System.Web.UI.WebControls.Literal EfectImagesData;
    
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
    
    public string[] WebPageKeyWords;
    public string[] pageWords;
    
    /// <summary>
    /// Column values of the selected article row, in the order the view returns them. When it is
    /// null, the keyword slots keep the site defaults and articleContent stays null.
    /// </summary>
    public string[] PageDatas;
    
    public string articleid;
    
    /// <summary>
    /// HTML-decoded article body taken from column 9 of PageDatas.
    /// </summary>
    public string articleContent;
    private global::ConnClass Conn_class = new global::ConnClass();
    private global::SysClass System_object = new global::SysClass();
    protected void Page_Load(object sender, global::System.EventArgs e) {
        if ((this.IsPostBack != true)) {
            this.WebPageKeyWords = this.Conn_class.WebPageKeyWords();
            this.WebCopyRight.Text = this.Conn_class.getWebCopyRight();
            // A missing or empty id redirects to message.aspx with err=iderr instead of loading an
            // article.
            if (((this.Request.QueryString["id"] != null) 
                        && (this.Request.QueryString["id"] != ""))) {
                // The id goes through Check_Integer and is then joined into the query text. The
                // column order of Lt_article_data_view decides the PageDatas indexes used below.
                this.articleid = this.System_object.Check_Integer(this.Request.QueryString["id"].ToString());
                this.PageDatas = this.Conn_class.Return_Array(("select * from Lt_article_data_view where articleid=" 
                                + (this.articleid + "")), 15);
                if ((this.PageDatas != null)) {
                    // Each of three keyword slots takes its own column when that column is
                    // non-blank and column 2 otherwise: column 4 fills slot 0, column 5 fills slot
                    // 4 and column 6 fills slot 3. For example, a blank column 5 puts the trimmed
                    // column 2 value into slot 4.
                    if ((this.PageDatas[4].Trim() != "")) {
                        this.WebPageKeyWords[0] = this.PageDatas[4].Trim();
                    }
                    else {
                        this.WebPageKeyWords[0] = this.PageDatas[2].Trim();
                    }
                    if ((this.PageDatas[5].Trim() != "")) {
                        this.WebPageKeyWords[4] = this.PageDatas[5].Trim();
                    }
                    else {
                        this.WebPageKeyWords[4] = this.PageDatas[2].Trim();
                    }
                    if ((this.PageDatas[6].Trim() != "")) {
                        this.WebPageKeyWords[3] = this.PageDatas[6].Trim();
                    }
                    else {
                        this.WebPageKeyWords[3] = this.PageDatas[2].Trim();
                    }
                    // Column 12 is the image id passed to EfectImages, whose HTML fills the
                    // EfectImagesData literal.
                    this.EfectImagesData.Text = this.EfectImages(this.PageDatas[12].ToString());
                    // HtmlDecode turns stored entities back into markup; for example, "&lt;p&gt;"
                    // becomes "<p>".
                    this.articleContent = global::System.Web.HttpContext.Current.Server.HtmlDecode(this.PageDatas[9].ToString());
                }
            }
            else {
                this.Response.Redirect("message.aspx?err=iderr");
            }
        }
    }

    /// <summary>
    /// Returns every confirmed image (confirmid 1) for the given imageid as img tags inside one
    /// centered paragraph, or null when none match. It opens and closes its own local connection,
    /// command and reader.
    /// </summary>
    protected string EfectImages(string imageid) {
        string strData=null;
        global::System.Data.SqlClient.SqlConnection conn;
        global::System.Data.SqlClient.SqlCommand cmd;
        global::System.Data.SqlClient.SqlDataReader dr;
        conn = new global::System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
        conn.Open();
        cmd = new global::System.Data.SqlClient.SqlCommand("select * from Lt_images_list where imageid=@imageid and confirmid=1", conn);
        // A null imageid is sent as an empty string so the parameter always has a value.
        cmd.Parameters.AddWithValue("@imageid", (imageid ?? ""));
        dr = cmd.ExecuteReader();
        // The paragraph is written only when rows exist, so no empty <p> is produced. The images
        // are placed side by side with empty alt text.
        if (dr.HasRows) {
            strData = (strData + "<p align=\"center\">");
            while (dr.Read()) {
                strData = (strData + ("<img src=\"" 
                                + (dr["image_path"].ToString().Trim() + "\" border=\"0\" alt=\"\" />")));
            }
            strData = (strData + "</p>");
        }
        dr.Close();
        cmd.Dispose();
        conn.Close();
        conn = null;
        return strData;
    }
    
    /// <summary>
    /// Delegates to SysClass.showImage with the same arguments and returns its HTML unchanged.
    /// </summary>
    protected string showImage(string imageUrl, int width, int height, string Url, string Alt) {
        string strData;
        strData = this.System_object.showImage(imageUrl, width, height, Url, Alt);
        return strData;
    }

    /// <summary>
    /// Returns null for a blank imageUrl without calling SysClass; otherwise showImagesArray builds
    /// the markup, with br passed through unchanged.
    /// </summary>
    protected string showImages(string imageUrl, int width, int height, string Url, string Alt, string br) {
        string strData=null;
        if (((imageUrl.Trim() != null) 
                    && (imageUrl.Trim() != ""))) {
            strData = this.System_object.showImagesArray(imageUrl, width, height, Url, Alt, br);
        }
        return strData;
    }

    /// <summary>
    /// Same pass-through to ConnClass.getPageAdv as on the list page.
    /// </summary>
    public string getPageAdv(string pageName) {
        string strData;
        strData = this.Conn_class.getPageAdv(pageName);
        return strData;
    }
}

#pragma warning restore 1591
