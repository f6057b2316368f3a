/*
 * Manages the Lt_floatadvs rows behind a rotating image advert for a logged-in admin. Page_Load
 * lists the rows and, driven by the query string, either deletes one or loads one into the form
 * for editing. Button1_Click saves the form: it inserts a row when Hiddenid is empty and updates
 * one otherwise, and it stores an optional uploaded .jpg under /public/upload/. Button2_Click
 * reads every row in links_order and writes /public/adv.js, a script that embeds a player fed with
 * the images, links and titles. Page_Load loads pageWords, which both handlers use for their text,
 * before they run.
 */
namespace ASP {
    
    
    #line 1 "floatadv.aspx"
    
    public class admin_floatadv : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
#line default
#line hidden
        
        protected global::System.Web.UI.WebControls.TextBox float_Width;
        
        protected global::System.Web.UI.WebControls.TextBox float_Height;
        
        protected global::System.Web.UI.WebControls.TextBox text_Height;
        
        protected global::System.Web.UI.WebControls.Button Button2;
        
        protected global::System.Web.UI.WebControls.Label ShowLabel;
        
        /// <summary>
        /// Keeps the stored links_file path of the row being edited. A save without a new upload
        /// keeps that image, and a save with one knows which file to remove.
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        
        /// <summary>
        /// Holds the id of the row being edited. Button1_Click updates that row when the value is
        /// set and inserts a new row when it is empty.
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField Hiddenid;
        
        protected global::System.Web.UI.WebControls.TextBox links_title;
        
        protected global::System.Web.UI.WebControls.TextBox links_url;
        
        protected global::System.Web.UI.WebControls.TextBox links_order;
        
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        
        protected global::System.Web.UI.WebControls.Button Button1;
        
        protected global::System.Web.UI.WebControls.Label links_Label;
        
        protected global::System.Web.UI.WebControls.Label Copy_right_html;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        public string[] pageWords;
        
        public System.Data.SqlClient.SqlConnection Conn;
        
        /// <summary>
        /// Only showModify uses Conn_. Conn, Lt_SqlCommand and sql数据读取Reader serve dellinkinfo,
        /// showlinks and Button2_Click. Each method opens its own connection, closes it and sets
        /// the field to null.
        /// </summary>
        public System.Data.SqlClient.SqlConnection Conn_;
        
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
        
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
        
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
        
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
        
        /// <summary>
        /// Page_Load sets this from the id query value before a delete or an edit load.
        /// </summary>
        public string linkid;
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }
        
        protected void Page_Load(object sender, System.EventArgs e) {
            if ((this.checkedUlogin() == false)) {Response.Redirect("login.aspx");}
            // ScriptTimeout is in seconds, so 18000 allows five hours per request.
            Server.ScriptTimeout = 18000;
            pageWords = System_object.PageWords(15, "floatadv.aspx", Server.MapPath("~/admin/xml/floatadv.xml"));
            // Every handler indexes pageWords, so without it the page redirects and the request
            // ends.
            if ((pageWords == null)) {Response.Redirect("message.aspx?err=pagecfg");}
            // Query-string actions run only when the page is not a postback. On a postback, the
            // button handlers run after this method returns.
            if ((this.Page.IsPostBack == false)) {
                if (((Request.QueryString["action"] != "") 
                            && (Request.QueryString["action"] != null))) {
                    // del removes the row and its file, waits half a second and redirects to the
                    // bare page. The redirect ends the request, so showlinks below is not reached
                    // in this branch.
                    if ((Request.QueryString["action"].ToString() == "del")) {
                        linkid = Request.QueryString["id"].ToString();
                        dellinkinfo(linkid);
                        System.Threading.Thread.Sleep(500);
                        Response.Redirect("floatadv.aspx");
                    }
                    else {
                        // Any other action value, such as mdy from the edit links, loads that row
                        // into the form and keeps its id in Hiddenid for Button1_Click.
                        linkid = Request.QueryString["id"].ToString();
                        showModify(linkid);
                        Hiddenid.Value = linkid;
                    }
                }
                showlinks();
            }
        }
        
        /// <summary>
        /// Fills the edit form from the row with this linkid. When no row matches, the fields keep
        /// whatever they already held.
        /// </summary>
        protected void showModify(string linkid1) {
            Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_floatadvs where linkid=@linkid", Conn_);
            Lt_SqlCommand_.Parameters.AddWithValue("@linkid", linkid1);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            if (sql数据读取Reader_.Read()) {
                links_title.Text = sql数据读取Reader_["links_title"].ToString().Trim();
                links_order.Text = sql数据读取Reader_["links_order"].ToString().Trim();
                links_url.Text = sql数据读取Reader_["links_url"].ToString().Trim();
                HiddenField1.Value = sql数据读取Reader_["links_file"].ToString().Trim();
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        
        /// <summary>
        /// Deletes one row and its image. An id that does not parse as a long returns at once.
        /// Otherwise the stored file, joined to the site root path, is removed first, and then the
        /// row is deleted through 执行sql语句.
        /// </summary>
        protected void dellinkinfo(string linkid1) {
            long linkidValue;
            if (!long.TryParse(linkid1, out linkidValue)) {return;}
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand(("select * from Lt_floatadvs where linkid=" + (linkid1 + "")), Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            // A blank links_file means no image was stored, so only the row is deleted.
            if ((sql数据读取Reader.Read() 
                        && (sql数据读取Reader["links_file"].ToString().Trim() != ""))) {
                System_object.DeleteFile((Server.MapPath("~/") + sql数据读取Reader["links_file"].ToString().Trim()));
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            Conn_class.执行sql语句(("delete from Lt_floatadvs where linkid=" + (linkid1 + "")));
        }
        
        /// <summary>
        /// Saves the form. The order goes through Check_Integer and the title and url go through
        /// 我要替换字符串内容; an optional image is then uploaded before the insert or update.
        /// </summary>
        protected void Button1_Click(object sender, System.EventArgs e) {
            string ilinkid = Hiddenid.Value;
            string ilinks_order = System_object.Check_Integer(links_order.Text);
            string ilinks_title = System_object.我要替换字符串内容(links_title.Text);
            string ilinks_url = System_object.我要替换字符串内容(links_url.Text);
            string ilinks_file = HiddenField1.Value;
            string ilinks_files = "";
            string upload_file1 = "";
            int Img_Maxsize = 1000000;
            string upload_dir = "/public/upload/";
            {
                System.Web.HttpFileCollection uploadFiles = System.Web.HttpContext.Current.Request.Files;
                try {
                    for (int i = 0; (i < uploadFiles.Count); i = (i + 1)) {
                        System.Web.HttpPostedFile postedFile = uploadFiles[i];
                        string fileName = System.IO.Path.GetFileName(postedFile.FileName);
                        int fileSize = postedFile.ContentLength;
                        string fileExtension = System.IO.Path.GetExtension(fileName);
                        // The name is the current time with '-', ':' and ' ' removed, which leaves
                        // 14 digits in yyyyMMddHHmmss order, followed by the original extension.
                        string fname = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        fname = fname.Replace(":", "");
                        fname = fname.Replace("-", "");
                        fname = fname.Replace(" ", "");
                        // Only the first posted file is taken, and only if it is under 1,000,000
                        // bytes with a .jpg extension in any letter case. Any other file is
                        // ignored without a message.
                        if ((((i == 0) 
                                    && (fileSize < Img_Maxsize)) 
                                    && (fileExtension.ToLower() == ".jpg"))) {
                            fileName = (fname + fileExtension);
                            postedFile.SaveAs((System.Web.HttpContext.Current.Request.MapPath(upload_dir) + fileName));
                            if ((fileName.Trim().IndexOf(".") != -1)) {upload_file1 = fileName;}
                        }
                    }
                } catch (System.Exception err) {
                    // A failed upload shows pageWords[14] as a script alert. upload_file1 stays
                    // empty, so the save below goes on with no new file.
                    Response.Write(("<script type=\'text/javascript\'>alert(\'" + (pageWords[14] + "  \');</script>")));
                }
                // ilinks_files becomes /public/upload/ plus the generated name, and stays empty
                // when nothing was saved.
                if ((upload_file1.Trim().IndexOf(".") != -1)) {ilinks_files = (upload_dir + upload_file1);}
            }
            string sqlstat = null;
            string strg = null;
            // An empty Hiddenid means a new row, whose links_file is the uploaded path or an empty
            // string.
            if (((ilinkid == "") 
                        || (ilinkid == null))) {
                strg = ilinks_files;
                sqlstat = (sqlstat + "insert into Lt_floatadvs(links_order,links_title,links_url,links_file");
                sqlstat = (sqlstat + ") values(@links_order,@links_title,@links_url,@links_file)");
                if (ExecuteParameterized(sqlstat,
                        new System.Data.SqlClient.SqlParameter("@links_order", ilinks_order),
                        new System.Data.SqlClient.SqlParameter("@links_title", ilinks_title),
                        new System.Data.SqlClient.SqlParameter("@links_url", ilinks_url),
                        new System.Data.SqlClient.SqlParameter("@links_file", strg))) {
                    // On success the list is rebuilt so it shows the change.
                    ShowLabel.Text = ("<font color=\"#0000ff\">" + (pageWords[7] + "</font>"));
                    showlinks();
                }
                else {ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[8] + "</font>"));}
            }
            else {
                long linkidValue;
                // A Hiddenid that is not a long stops the save with the failure message.
                if (!long.TryParse(ilinkid, out linkidValue)) {
                    ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[8] + "</font>"));
                    return;
                }
                // A new upload replaces the image: DeleteFileUnder gets the upload folder and the
                // old file's full path, and the new path is stored. Without an upload, the old
                // path from HiddenField1 is kept.
                if ((ilinks_files.Trim() != "")) {
                    System_object.DeleteFileUnder(Server.MapPath("~/public/upload/"), (Server.MapPath("~/") + ilinks_file));
                    strg = ilinks_files;
                }
                else {strg = ilinks_file;}
                sqlstat = ("update Lt_floatadvs set links_order=@links_order,links_title=@links_title,");
                sqlstat = (sqlstat + "links_url=@links_url,links_file=@links_file where linkid=@linkid");
                if (ExecuteParameterized(sqlstat,
                        new System.Data.SqlClient.SqlParameter("@links_order", ilinks_order),
                        new System.Data.SqlClient.SqlParameter("@links_title", ilinks_title),
                        new System.Data.SqlClient.SqlParameter("@links_url", ilinks_url),
                        new System.Data.SqlClient.SqlParameter("@links_file", strg),
                        new System.Data.SqlClient.SqlParameter("@linkid", linkidValue))) {
                    ShowLabel.Text = ("<font color=\"#0000ff\">" + (pageWords[7] + "</font>"));
                    showlinks();
                }
                else {ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[8] + "</font>"));}
            }
        }
        
        /// <summary>
        /// Renders every row, in links_order, into links_Label. Each row has columns for title,
        /// url, order, a thumbnail, an edit link and a delete link. Page_Load and both save
        /// branches call this method.
        /// </summary>
        protected void showlinks() {
            string links_html = "";
            string pic_path = null;
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_floatadvs order by links_order asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            {
                links_html = (links_html + "<table width=\"99%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">");
                links_html = (links_html + (("<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + (pageWords[1] + "</td><td align=\"center\">&nbsp;")) +
                        (pageWords[2] + ("</td><td align=\"center\">&nbsp;" + (pageWords[3] + ("</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;" + (pageWords[10] + "</td></tr>")))))));
                while (sql数据读取Reader.Read()) {
                    pic_path = sql数据读取Reader["links_file"].ToString().Trim();
                    links_html = (links_html + "<tr bgcolor=\"#f6f6f6\">");
                    links_html = (links_html + (("<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["links_title"].ToString().Trim()) + "</td>"));
                    links_html = (links_html + (("<td align=\"center\">&nbsp;" + sql数据读取Reader["links_url"].ToString().Trim()) + "</td>"));
                    links_html = (links_html + (("<td align=\"center\">&nbsp;" + sql数据读取Reader["links_order"].ToString().Trim()) + "</td>"));
                    links_html = (links_html + "<td align=\"left\">");
                    // A thumbnail linked to the row's url appears only when links_file contains
                    // .jpg, compared in lower case; otherwise the cell stays empty.
                    if (((pic_path != "") 
                                && (pic_path != null))) {
                        pic_path = pic_path.ToLower();
                        if ((pic_path.IndexOf(".jpg") != -1)) {
                            links_html = (links_html + ("<a href=\"" + (sql数据读取Reader["links_url"].ToString().Trim() + ("\"><img src=\"" + (sql数据读取Reader["links_file"].ToString().Trim() + ("\" border=\"0\" alt=\"" + (sql数据读取Reader["links_title"].ToString().Trim() + "\" /></a>")))))));
                        }
                    }
                    links_html = (links_html + "</td>");
                    // The edit and delete links return to Page_Load as action=mdy and action=del,
                    // each with the row's linkid.
                    links_html = (links_html + ("<td align=\"center\">&nbsp;<a href=\"floatadv.aspx?id=" + (sql数据读取Reader["linkid"].ToString().Trim() + ("&action=mdy\">" + (pageWords[10] + "</a></td>")))));
                    links_html = (links_html + ("<td align=\"center\">&nbsp;<a href=\"floatadv.aspx?id=" + (sql数据读取Reader["linkid"].ToString().Trim() + ("&action=del\">" + (pageWords[11] + "</a></td>")))));
                    links_html = (links_html + "</tr>");
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                links_html = (links_html + "</table>");
            }
            Conn.Close();
            Conn = null;
            links_Label.Text = links_html;
        }
        
        /// <summary>
        /// Runs one statement with the given parameters on its own connection, which the using
        /// blocks close and dispose. It returns true once ExecuteNonQuery finishes, even if no row
        /// was affected. It returns false only on a SqlException; other exceptions reach the
        /// caller.
        /// </summary>
        private bool ExecuteParameterized(string sql, params System.Data.SqlClient.SqlParameter[] parameters) {
            try {
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn()))
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql, conn)) {
                    cmd.Parameters.AddRange(parameters);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    return true;
                }
            } catch (System.Data.SqlClient.SqlException) {
                return false;
            }
        }
        
        /// <summary>
        /// Returns true only when the admin login id in the session is non-empty. Convert.ToString
        /// gives an empty string for a missing value.
        /// </summary>
        protected bool checkedUlogin() {
            bool IsLess = false;
            if (((System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null) 
                        || (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == ""))) {IsLess = false;}
            else {IsLess = true;}
            return IsLess;
        }
        
        /// <summary>
        /// Writes /public/adv.js from all rows in links_order, using the width, height and text
        /// height boxes after Check_Integer. Any exception is swallowed, so a failure leaves
        /// ShowLabel unchanged.
        /// </summary>
        protected void Button2_Click(object sender, System.EventArgs e) {
            try {
                string _pics = null;
                string _links = null;
                string _texts = null;
                string _width = System_object.Check_Integer(float_Width.Text);
                string _height = System_object.Check_Integer(float_Height.Text);
                string _tpheight = System_object.Check_Integer(text_Height.Text);
                System.Text.StringBuilder str = new System.Text.StringBuilder("");
                System.Text.StringBuilder pics = new System.Text.StringBuilder("");
                System.Text.StringBuilder links = new System.Text.StringBuilder("");
                System.Text.StringBuilder texts = new System.Text.StringBuilder("");
                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_floatadvs order by links_order asc", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Each row adds its file, url and title, each followed by a pipe, to three
                // parallel lists. The nth entries of pics, links and texts therefore belong to the
                // same row.
                while (sql数据读取Reader.Read()) {
                    pics.Append((sql数据读取Reader["links_file"].ToString().Trim() + "|"));
                    links.Append((sql数据读取Reader["links_url"].ToString().Trim() + "|"));
                    texts.Append((sql数据读取Reader["links_title"].ToString().Trim() + "|"));
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                _pics = pics.ToString();
                // Drops the trailing pipe: two rows with a.jpg and b.jpg give a.jpg|b.jpg. With no
                // rows the string is empty, so Substring gets a length of -1 and throws. The catch
                // then ends the method, and no file is written.
                _pics = _pics.Substring(0, (_pics.Length - 1));
                _links = links.ToString();
                _links = _links.Substring(0, (_links.Length - 1));
                _texts = texts.ToString();
                _texts = _texts.Substring(0, (_texts.Length - 1));
                // The script computes swf_height in the browser as focus_height plus text_height.
                // A height of 300 and a text height of 20 make the embedded player 320 high.
                str.Append((((("var focus_width=" + _width) + ";var focus_height=") + _height) + (";var text_height=" + _tpheight) + ";\r"));
                str.Append("var swf_height = focus_height+text_height;\r");
                str.Append("var pics=\"" + (_pics + "\";\r"));
                str.Append("var links=\"" + (_links + "\";\r"));
                str.Append("var texts=\"" + (_texts + "\";\r"));
                str.Append("document.write(\'<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"h" +
                        ("ttp://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0\" width=\"\'+ focus_width +\'" + "\" height=\"\'+ swf_height +\'" +
                            "\">\');\r"));
                str.Append("document.write(\'<param name=\"allowScriptAccess\" value=\"sameDomain\"><param name=\"movie" +
                        "\" value=\"/public/flash.swf\"><param name=wmode value=transparent><param name=\"quality\" value=\"h" +
                        "igh\">\');\r");
                str.Append("document.write(\'<param name=\"menu\" value=\"false\">\');\r");
                // The param tag and the embed tag pass the same lists and sizes in their FlashVars
                // value, joined with & into one query-style string.
                str.Append("document.write(\'<param name=\"FlashVars\" value=\"pics=\'+pics+\'&links=\'+links+\'&texts=\'+t" +
                        "exts+\'&borderwidth=\'+focus_width+\'&borderheight=\'+focus_height+\'&textheight=\'+text_height+\'\">\');" +
                        "\r");
                str.Append("document.write(\'<embed src=\"/public/flash.swf\" wmode=\"opaque\" FlashVars=\"pics=\'+pics+\'&l" +
                        "inks=\'+links+\'&texts=\'+texts+\'&borderwidth=\'+focus_width+\'&borderheight=\'+focus_height+\'&textheigh" +
                        "t=\'+text_height+\'\" menu=\"false\" bgcolor=\"#DADADA\" quality=\"high\" width=\"\'+ focus_width +\'\" heigh" +
                        "t=\"\'+ swf_height +\'\" allowScriptAccess=\"sameDomain\" type=\"application/x-shockwave-flash\" plugins" +
                        "page=\"http://www.macromedia.com/go/getflashplayer\" />\');\r");
                str.Append("document.write(\'</object>\');\r");
                // The target is the site root path plus /public/adv.js. On success, ShowLabel
                // shows pageWords[7].
                System_object.WriteFile((System.Web.HttpContext.Current.Request.MapPath("~/") + "/public/adv.js"), str.ToString(), true);
                ShowLabel.Text = ("<font color=\"#0000ff\">" + (pageWords[7] + "</font>"));
            } catch (System.Exception err) {
            }
        }
        /// <summary>
        /// Supplies the connection string to every method, and runs the plain-SQL delete in
        /// dellinkinfo.
        /// </summary>
        private ConnClass Conn_class = new ConnClass();
        
        /// <summary>
        /// Supplies PageWords, Check_Integer, 我要替换字符串内容 and the WriteFile, DeleteFile and
        /// DeleteFileUnder calls used above.
        /// </summary>
        private SysClass System_object = new SysClass();
    }
}
