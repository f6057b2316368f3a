/*
 * Lets an administrator add an article with up to two GIF or JPG images. The first GET fills the
 * class drop-down with the top-level classes, each followed by its child classes prefixed with a
 * dash. It also reserves an image group id from the max_imageID procedure and keeps it in
 * HiddenField1 across the postback. On submit, Button1_Click saves the uploaded files into one of
 * ten /public/imagesN/ folders and inserts the article with parameters through RunCommand. When
 * the insert succeeds, it marks that group's Lt_upload_image rows as confirmed.
 */
namespace ASP {
    using System;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    
    
    /// <summary>
    /// admin_article_upload 的代码隐藏类。
    /// </summary>
    /// <remarks>
    /// 注意: 重命名代码隐藏文件可能会对 ASPX 标签解决方案产生影响并使 ASPX 页不可分析。
    /// </remarks>
    public class admin_article_upload : System.Web.UI.Page {
        
        /// <summary>
        /// Conn and its command and reader read the top-level classes, while Conn_ and its pair
        /// read the children inside that loop. A second connection is needed because a connection
        /// with an open SqlDataReader cannot run another command unless MARS is enabled.
        /// </summary>
        public SqlConnection Conn;
        public SqlConnection Conn_;
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
        /// <summary>
        /// Text entries for the page: index 13 is the placeholder class text, 14 the upload error
        /// alert, 15 the success message and 16 the failure message.
        /// </summary>
        public string[] pageWords;
        /// <summary>
        /// Page fields do not survive between requests, so on submit this is read back from
        /// HiddenField1 instead of keeping the value set during the first GET.
        /// </summary>
        public string imageid;
        protected global::System.Web.UI.WebControls.Label ShowLabel;
        protected global::System.Web.UI.WebControls.HiddenField Hiddenid;
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        protected global::System.Web.UI.WebControls.DropDownList classid;
        protected global::System.Web.UI.WebControls.TextBox article_title;
        protected global::System.Web.UI.WebControls.TextBox page_title;
        protected global::System.Web.UI.WebControls.TextBox page_keywords;
        protected global::System.Web.UI.WebControls.TextBox page_description;
        protected global::System.Web.UI.WebControls.TextBox article_url;
        protected global::System.Web.UI.WebControls.TextBox article_from;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload2;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Label Copy_right_html;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        private ConnClass Conn_class = new ConnClass();
        private SysClass System_object = new SysClass();

        protected void Page_Load(object sender, System.EventArgs e) {
            if (!(this.checkedUlogin())) {
                Response.Redirect("login.aspx");
            }
			// ScriptTimeout is in seconds, so 18000 allows each request up to five hours.
			Server.ScriptTimeout=18000;
			// A null result from PageWords redirects to the page-config error before any pageWords
			// index is read.
			pageWords = System_object.PageWords(18,"article_upload.aspx",Server.MapPath("~/admin/xml/article_upload.xml"));
            if (pageWords==null)
            {
                Response.Redirect("message.aspx?err=pagecfg"); 
            }
            
            if (!(Page.IsPostBack)) {
                this.classid.Items.Clear();
                // The placeholder entry has value 0, which never matches a listed class because
                // both queries below exclude classid 0.
                this.classid.Items.Add(new ListItem(pageWords[13],"0"));
                this.Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                this.Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_article_class where classid<>0 and parentid=0 order by class_order asc", this.Conn);
                this.sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.HasRows) {
                    while (sql数据读取Reader.Read()) {
                        this.classid.Items.Add(new ListItem(sql数据读取Reader["class_name"].ToString().Trim(),sql数据读取Reader["classid"].ToString().Trim()));
                        // A new connection is opened and closed for every top-level class, so
                        // three parents cost three extra round trips; the result is a two-level
                        // list such as A, -A1, -A2, B.
                        this.Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                        Conn_.Open();
                        this.Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand(("select * from Lt_article_class where classid<>0 and parentid="+sql数据读取Reader["classid"].ToString().Trim()+" order by class_order asc"), this.Conn_);
                        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                        while (sql数据读取Reader_.Read()) {
                            this.classid.Items.Add(new ListItem("-" + sql数据读取Reader_["class_name"].ToString().Trim(),sql数据读取Reader_["classid"].ToString().Trim()));
                        }
                        sql数据读取Reader_.Close();
                        Lt_SqlCommand_.Dispose();
                        Conn_.Close();
                        this.Conn_ = null;
                    }
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                this.Conn = null;
                // max_imageID is run with the BigInt output parameter @getID, and the returned
                // string is stored in HiddenField1 so the submit can link Lt_upload_image rows by
                // the same id.
                imageid = Conn_class.getProceduredValue("max_imageID", "@getID", SqlDbType.BigInt);
				HiddenField1.Value=imageid;
            }
        }


        /// <summary>
        /// Runs on submit. Text fields pass through 我要替换字符串内容, and the editor content is also
        /// HTML-encoded. Images are saved before the insert so that their URLs can be stored in the
        /// same row.
        /// </summary>
        protected void Button1_Click(object sender, System.EventArgs e) {
            String tempstr_classid = System_object.Check_Integer(classid.Text);
            String tempstr_article_title = System_object.我要替换字符串内容(article_title.Text);
            String tempstr_page_title = System_object.我要替换字符串内容(page_title.Text);
            String tempstr_page_keywords = System_object.我要替换字符串内容(page_keywords.Text);
            String tempstr_page_description = System_object.我要替换字符串内容(page_description.Text);
            String tempstr_article_url = System_object.我要替换字符串内容(article_url.Text);
            String tempstr_article_from = System_object.我要替换字符串内容(article_from.Text);
            String tempstr_article_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Lt_content.Value));
            // image_title is either the fixed string 0 or 1, taken from CheckBox1, and is written
            // straight into the SQL text instead of being passed as a parameter.
            String tempstr_image_title="0";

            if (CheckBox1.Checked)
            {
                tempstr_image_title="1";
            }
            String filename1 = "";
            String filename2 = "";
            String fileurl1 = "";
            String fileurl2 = "";
            // Files of 1,000,000 bytes or more are skipped with no message.
            int MaxBytes = 1000000;
            // The folder digit is the current second modulo 10, so second 37 gives
            // /public/images7/; SaveAs throws if that folder does not exist.
            string folder_number = (System.DateTime.Now.Second % 10).ToString();
            string upload_folder = "/public/images" + folder_number + "/";
            HttpFileCollection uploadFiles = HttpContext.Current.Request.Files;

            try
            {
                // Only the first two posted files are used, in form order: index 0 becomes
                // article_image1 and index 1 becomes article_image2, and any later files are
                // ignored.
                for (int iFile = 0; iFile < uploadFiles.Count; iFile++)
                {
                    HttpPostedFile postedFile = uploadFiles[iFile];
                    string fileName = System.IO.Path.GetFileName(postedFile.FileName);
                    int fileSize = postedFile.ContentLength;
                    string Extension = System.IO.Path.GetExtension(fileName);
                    // With its separators removed, the time becomes a fourteen-digit
                    // yyyyMMddHHmmss stamp, followed by the slot digit 0 or 1 and the extension,
                    // so the two images of one submit get different names.
                    string tempfilename = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    tempfilename = tempfilename.Replace(":", "");
                    tempfilename = tempfilename.Replace("-", "");
                    tempfilename = tempfilename.Replace(" ", "");
                    if (iFile == 0 && fileSize<MaxBytes)
                    {
                        // Only .gif and .jpg are accepted, compared in lower case; an empty file
                        // input has no extension and is skipped.
                        if ((Extension.ToLower() == ".gif" || Extension.ToLower() == ".jpg"))
                        {
                            fileName = tempfilename + "0" + Extension;
                            postedFile.SaveAs(HttpContext.Current.Request.MapPath(upload_folder) + fileName);
                            if (fileName.Trim().IndexOf(".") != -1)
                            {
                                filename1 = fileName;
                            }
                        }
                    }
                    if (iFile == 1 && fileSize<MaxBytes)
                    {
                        if ((Extension.ToLower() == ".gif" || Extension.ToLower() == ".jpg"))
                        {
                            fileName = tempfilename + "1" + Extension;
                            postedFile.SaveAs(HttpContext.Current.Request.MapPath(upload_folder) + fileName);
                            if (fileName.Trim().IndexOf(".") != -1)
                            {
                                filename2 = fileName;
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                // An exception while saving shows pageWords[14] as an alert but does not stop the
                // insert; a file saved before the failure keeps its name in filename1 or
                // filename2.
                this.Response.Write("<script type='text/javascript'>alert('"+pageWords[14]+"  ');</script>");
            }
            // A URL is built only when a file name was recorded, giving the folder plus the file
            // name; otherwise an empty string is stored.
            if (filename1.Trim().IndexOf(".") != -1)
            {
                fileurl1 = upload_folder + filename1;
            }
            if (filename2.Trim().IndexOf(".") != -1)
            {
                fileurl2 = upload_folder + filename2;
            }
            // HiddenField1 is the only source of the group id on a postback, because the imageid
            // field is set only during the first GET.
            this.imageid = HiddenField1.Value;
            long imageNumber;
            // If the hidden value is not a number, TryParse leaves imageNumber at 0, and both the
            // insert and the confirm update then use 0.
            long.TryParse(imageid, out imageNumber);


            String Sql_Insert = "";
            Sql_Insert ="insert into Lt_article_data(classid,article_title,image_title,page_title,page_keywords,page_description,";
			Sql_Insert+="article_url,article_from,article_content,article_image1,article_image2,imageid)";
			Sql_Insert+=" values(@classid,@article_title,"+tempstr_image_title+",@page_title,@page_keywords,@page_description,";
			Sql_Insert+="@article_url,@article_from,@article_content,@article_image1,@article_image2,@imageid)";
			
			// RunCommand returns true whenever ExecuteNonQuery does not raise a SqlException.
			if (this.RunCommand(Sql_Insert,
			        new SqlParameter("@classid", tempstr_classid ?? ""),
			        new SqlParameter("@article_title", tempstr_article_title ?? ""),
			        new SqlParameter("@page_title", tempstr_page_title ?? ""),
			        new SqlParameter("@page_keywords", tempstr_page_keywords ?? ""),
			        new SqlParameter("@page_description", tempstr_page_description ?? ""),
			        new SqlParameter("@article_url", tempstr_article_url ?? ""),
			        new SqlParameter("@article_from", tempstr_article_from ?? ""),
			        new SqlParameter("@article_content", tempstr_article_content ?? ""),
			        new SqlParameter("@article_image1", fileurl1),
			        new SqlParameter("@article_image2", fileurl2),
			        new SqlParameter("@imageid", imageNumber)))
			 {
                System.Threading.Thread.Sleep(500);
                // Marks every Lt_upload_image row of this image group as confirmed; this goes
                // through System_object and not through Conn_class.
                System_object.执行sql语句("update Lt_upload_image set confirmid=1 where imageid="+imageNumber+"");
				this.ShowLabel.Text="<font color=\"#0000ff\">"+pageWords[15]+"</font>";
			}
			else
			{
				this.ShowLabel.Text="<font color=\"#ff0000\">"+pageWords[16]+"</font>";
			}
        }


        /// <summary>
        /// Each call opens its own connection, adds every given parameter and runs the statement.
        /// The result is true whatever the affected row count, and false only on SqlException.
        /// Other exception types reach the caller, and the finally block closes the connection on
        /// every path.
        /// </summary>
        private bool RunCommand(string sql, params SqlParameter[] parameters) {
            SqlConnection connection = new SqlConnection(Conn_class.Return_Conn());
            try {
                connection.Open();
                SqlCommand command = new SqlCommand(sql, connection);
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
                command.Dispose();
                return true;
            }
            catch (SqlException) {
                return false;
            }
            finally {
                connection.Close();
            }
        }
        
        
        

        /// <summary>
        /// Gives the same session check as the other admin pages: true only for a non-empty admin
        /// login value.
        /// </summary>
        protected bool checkedUlogin() {
            bool checkedflag = false;
            if ((Convert.ToString(Session["Adm_EvvobexLoginID"]) == null) || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "") {
                checkedflag = false;
            }
            else {
                checkedflag = true;
            }
            return checkedflag;
        }
    }
}
