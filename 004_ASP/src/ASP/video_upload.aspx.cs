/*
 * Serves an admin page for adding a video entry. A first load checks the admin session, loads the
 * page's text strings, fills the class drop-down with top-level classes and their children, and
 * fetches a new image id into a hidden field. On submit, Button1_Click cleans the text fields and
 * saves up to two uploaded files under a folder chosen from the current second. It then builds
 * their web paths, inserts one Lt_video_data row through ExecuteParameterized and marks the
 * matching Lt_upload_image row confirmed. The image id travels from Page_Load to the click handler
 * through HiddenField1, because each request gets a new page instance.
 */
namespace ASP {
    
    
    #line 1 "video_upload.aspx"
    
    /// <summary>
    /// Implements IRequiresSessionState so that Session is available to checkedUlogin on every
    /// load.
    /// </summary>
    public class admin_video_upload : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
#line default
#line hidden
        
        protected global::System.Web.UI.WebControls.Label ShowLabel;
        
        protected global::System.Web.UI.WebControls.HiddenField Hiddenid;
        
        /// <summary>
        /// Holds the image id fetched on first load; Button1_Click parses it back as a long and
        /// refuses the submit if it is not numeric.
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        
        protected global::System.Web.UI.WebControls.DropDownList classid;
        
        protected global::System.Web.UI.WebControls.TextBox source_title;
        
        protected global::System.Web.UI.WebControls.TextBox page_title;
        
        protected global::System.Web.UI.WebControls.TextBox page_keywords;
        
        protected global::System.Web.UI.WebControls.TextBox page_description;
        
        protected global::System.Web.UI.WebControls.TextBox source_url;
        
        protected global::System.Web.UI.WebControls.TextBox source_from;
        
        /// <summary>
        /// Its Value becomes the source_content column after passing through 我要替换字符串内容.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
        
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        
        /// <summary>
        /// When checked at submit, the second stored path is replaced by the ftppath text.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        
        protected global::System.Web.UI.WebControls.TextBox ftppath;
        
        protected global::System.Web.UI.WebControls.FileUpload FileUpload2;
        
        protected global::System.Web.UI.WebControls.Button Button1;
        
        protected global::System.Web.UI.WebControls.Label Copy_right_html;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Text strings for this page from video_upload.xml; index 13 is the drop-down's top entry,
        /// 14 the upload error alert, 15 the success message and 16 the failure message.
        /// </summary>
        public string[] pageWords;
        
        /// <summary>
        /// Two sets of connection, command and reader: the underscored set serves the nested
        /// child-class query while the first reader is still open.
        /// </summary>
        public System.Data.SqlClient.SqlConnection Conn;
        
        public System.Data.SqlClient.SqlConnection Conn_;
        
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
        
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
        
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
        
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
        
        public string imageid;
        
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
        
        /// <summary>
        /// Any Response.Redirect here ends the response by default, so nothing below it runs for
        /// that request.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            if ((this.checkedUlogin() == false)) {Response.Redirect("login.aspx");}
            // Lets requests to this page run for up to 18000 seconds, that is five hours, before
            // timing out.
            Server.ScriptTimeout = 18000;
            pageWords = System_object.PageWords(20, "video_upload.aspx", Server.MapPath("~/admin/xml/video_upload.xml"));
            // A null result means the page text could not be loaded; redirecting here keeps
            // pageWords from being indexed while null.
            if ((pageWords == null)) {Response.Redirect("message.aspx?err=pagecfg");}
            // The drop-down and image id are built only on the first request; on postback they
            // come back with the posted form.
            if ((this.Page.IsPostBack == false)) {
                classid.Items.Clear();
                // The top entry has value "0", so submitting without choosing a class sends
                // classid 0.
                classid.Items.Add(new System.Web.UI.WebControls.ListItem(pageWords[13], "0"));
                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // Reads only top-level classes (parentid 0) in class_order, and each is followed
                // at once by its children, so the list reads as a two-level tree, e.g. News,
                // -Local, -World, Sports.
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_video_class where classid<>0 and parentid=0 order by class_order a" +
                        "sc", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.HasRows) {
                    while (sql数据读取Reader.Read()) {
                        classid.Items.Add(new System.Web.UI.WebControls.ListItem(sql数据读取Reader["class_name"].ToString().Trim(), sql数据读取Reader["classid"].ToString().Trim()));
                        // A second connection is opened for the child query because the outer
                        // reader still holds Conn; a SqlConnection without multiple active result
                        // sets allows only one open reader.
                        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                        Conn_.Open();
                        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand(("select * from Lt_video_class where classid<>0 and parentid=" +
                                        (sql数据读取Reader["classid"].ToString().Trim() + " order by class_order asc")), Conn_);
                        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                        while (sql数据读取Reader_.Read()) {
                            // Children get a leading "-" so that they show as nested under the
                            // parent just added.
                            classid.Items.Add(new System.Web.UI.WebControls.ListItem(("-" + sql数据读取Reader_["class_name"].ToString().Trim()), sql数据读取Reader_["classid"].ToString().Trim()));
                        }
                        sql数据读取Reader_.Close();
                        Lt_SqlCommand_.Dispose();
                        Conn_.Close();
                        Conn_ = null;
                    }
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                // Gets the next image id from the @getID output of the max_imageID stored
                // procedure and keeps it in HiddenField1 for the submit.
                imageid = Conn_class.getProceduredValue("max_imageID", "@getID", System.Data.SqlDbType.BigInt);
                HiddenField1.Value = imageid;
            }
        }
        
        protected void Button1_Click(object sender, System.EventArgs e) {
            // Every input passes through Check_Integer or 我要替换字符串内容 before being used as an insert
            // value.
            string iclassid = System_object.Check_Integer(classid.Text);
            string isource_title = System_object.我要替换字符串内容(source_title.Text);
            string ipage_title = System_object.我要替换字符串内容(page_title.Text);
            string ipage_keywords = System_object.我要替换字符串内容(page_keywords.Text);
            string ipage_description = System_object.我要替换字符串内容(page_description.Text);
            string isource_url = System_object.我要替换字符串内容(source_url.Text);
            string isource_from = System_object.我要替换字符串内容(source_from.Text);
            string isource_content = System_object.我要替换字符串内容(Lt_content.Value);
            string isource_image1 = "";
            string isource_image2 = "";
            string isource_vide1 = "";
            string isource_vide2 = "";
            // 10,000,000 bytes; a file must be strictly smaller than this to be saved.
            int Img_Maxsize = 10000000;
            string folder_number = null;
            string upload_dir = null;
            {
                // Spreads uploads over ten folders by the current second, e.g. second 47 gives
                // folder number 7 and the path /video/folder7/.
                folder_number = (System.DateTime.Now.Second % 10).ToString();
                upload_dir = ("/video/folder" + (folder_number + "/"));
                System.Web.HttpFileCollection uploadFiles = System.Web.HttpContext.Current.Request.Files;
                try {
                    for (int i = 0; (i < uploadFiles.Count); i = (i + 1)) {
                        System.Web.HttpPostedFile postedFile = uploadFiles[i];
                        string fileName = System.IO.Path.GetFileName(postedFile.FileName);
                        int fileSize = postedFile.ContentLength;
                        string fileExtension = System.IO.Path.GetExtension(fileName);
                        // The timestamp with its ':', '-' and ' ' removed gives a 14-digit
                        // yyyyMMddHHmmss base name, and the slot digit and extension follow, e.g.
                        // base + "0.jpg".
                        string fname = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        fname = fname.Replace(":", "");
                        fname = fname.Replace("-", "");
                        fname = fname.Replace(" ", "");
                        // Only the first two posted files are considered. Index 0 accepts .gif or
                        // .jpg and index 1 a wider set. Any later index, any oversize file, an
                        // empty file name or any other extension is skipped without a message.
                        if (((i == 0) 
                                    && (fileSize < Img_Maxsize))) {
                            if (((fileExtension.ToLower() == ".gif") 
                                        || (fileExtension.ToLower() == ".jpg"))) {
                                fileName = (fname + ("0" + fileExtension));
                                postedFile.SaveAs((System.Web.HttpContext.Current.Request.MapPath(upload_dir) + fileName));
                                if ((fileName.Trim().IndexOf(".") != -1)) {isource_image1 = fileName;}
                            }
                        }
                        if (((i == 1) 
                                    && (fileSize < Img_Maxsize))) {
                            if (((((((((fileExtension.ToLower() == ".gif") 
                                            || (fileExtension.ToLower() == ".jpg")) 
                                            || (fileExtension.ToLower() == ".zip")) 
                                            || (fileExtension.ToLower() == ".psd")) 
                                            || (fileExtension.ToLower() == ".rar")) 
                                            || (fileExtension.ToLower() == ".doc")) 
                                            || (fileExtension.ToLower() == ".xls")) 
                                            || (fileExtension.ToLower() == ".swf"))) {
                                fileName = (fname + ("1" + fileExtension));
                                postedFile.SaveAs((System.Web.HttpContext.Current.Request.MapPath(upload_dir) + fileName));
                                if ((fileName.Trim().IndexOf(".") != -1)) {isource_image2 = fileName;}
                            }
                        }
                    }
                } catch (System.Exception err) {
                    Response.Write(("<script type=\'text/javascript\'>alert(\'" + (pageWords[14] + "  \');</script>")));
                }
                // Turns each saved name into a site-relative path such as /video/folder7/ plus the
                // file name; a slot that saved nothing stays empty.
                if ((isource_image1.Trim().IndexOf(".") != -1)) {isource_vide1 = (upload_dir + isource_image1);}
                if ((isource_image2.Trim().IndexOf(".") != -1)) {
                    isource_vide2 = (upload_dir + isource_image2);
                }
                // With CheckBox1 checked, the path saved for slot 1 is passed to DeleteFile, and
                // the stored second path becomes the cleaned ftppath text.
                if ((CheckBox1.Checked == true)) {
                    System_object.DeleteFile((Server.MapPath("~/") + isource_vide2));
                    isource_vide2 = System_object.我要替换字符串内容(ftppath.Text);
                }
            }
            // The id is read from the posted hidden field, not from the field set in Page_Load,
            // because each request gets a fresh page instance.
            imageid = HiddenField1.Value;
            long imageidValue;
            // A non-numeric id shows the failure message and returns before any database write.
            if (!long.TryParse(imageid, out imageidValue)) {
                ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[16] + "</font>"));
                return;
            }
            string sqlstat = null;
            sqlstat = "insert into Lt_video_data(classid,source_title,page_title,page_keywords,page_description,";
            sqlstat = (sqlstat + 
                "source_url,source_from,source_content,source_image1,source_image2,imageid)");
            sqlstat = (sqlstat + " values(@classid,@source_title,@page_title,@page_keywords,@page_description," + "@source_url,@source_from,@source_content,@source_image1,@source_image2,@imageid)");
            string retu1 = "update Lt_upload_image set confirmid=1 where imageid=" + (imageid + "");
            // Values go in as parameters: imageid as the parsed long, and the two file slots as
            // the web paths built above.
            bool inserted = ExecuteParameterized(sqlstat,
                new System.Data.SqlClient.SqlParameter("@classid", iclassid),
                new System.Data.SqlClient.SqlParameter("@source_title", isource_title),
                new System.Data.SqlClient.SqlParameter("@page_title", ipage_title),
                new System.Data.SqlClient.SqlParameter("@page_keywords", ipage_keywords),
                new System.Data.SqlClient.SqlParameter("@page_description", ipage_description),
                new System.Data.SqlClient.SqlParameter("@source_url", isource_url),
                new System.Data.SqlClient.SqlParameter("@source_from", isource_from),
                new System.Data.SqlClient.SqlParameter("@source_content", isource_content),
                new System.Data.SqlClient.SqlParameter("@source_image1", isource_vide1),
                new System.Data.SqlClient.SqlParameter("@source_image2", isource_vide2),
                new System.Data.SqlClient.SqlParameter("@imageid", imageidValue));
            // The && short-circuits, so the confirm update runs only after the insert returns
            // true, and success needs both to succeed. The same update is then also passed to
            // System_object.执行sql语句 before the success message is shown.
            if ((inserted && Conn_class.执行sql语句(retu1))) {
                System_object.执行sql语句("update Lt_upload_image set confirmid=1 where imageid=" + (imageid + ""));
                ShowLabel.Text = ("<font color=\"#0000ff\">" + (pageWords[15] + "</font>"));
            }
            else {ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[16] + "</font>"));}
        }
        
        /// <summary>
        /// Runs one non-query on its own connection, which the using blocks dispose even on error.
        /// It returns true once ExecuteNonQuery finishes, whatever the row count, and false on a
        /// SqlException; any other exception passes to the caller.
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
        /// Convert.ToString of a missing session entry gives an empty string, so a missing or empty
        /// admin login id both give false.
        /// </summary>
        protected bool checkedUlogin() {
            bool IsLess = false;
            if (((System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null) 
                        || (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == ""))) {IsLess = false;}
            else {IsLess = true;}
            return IsLess;
        }
        /// <summary>
        /// Used here for connection strings, stored procedure values and running SQL.
        /// </summary>
        private ConnClass Conn_class = new ConnClass();
        
        /// <summary>
        /// Used here for page text, input cleaning and file deletion.
        /// </summary>
        private SysClass System_object = new SysClass();
    }
}
