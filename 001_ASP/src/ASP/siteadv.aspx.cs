/*
 * Administers the site advertisements stored in Lt_site_advs from one page. It lists every ad with
 * a preview. With ?id= it loads that ad into the form, and with both ?id= and a non-empty action
 * it deletes the ad. On submit it inserts or updates from the form, and HiddenField1 carries the
 * edited advid across the postback to choose between the two. A replaced or deleted ad also has
 * its old file removed from disk, and every path that stays on the page ends by rebuilding the
 * list.
 */
namespace ASP {
    using System;
    using System.Data.SqlClient;
    using System.Web.UI;
    
    
    public class admin_siteadv : System.Web.UI.Page {
        
        /// <summary>
        /// Conn and its command and reader serve showPageAdv and delSourceClass, while Conn_ and
        /// its pair serve showModify. Each method opens its connection and closes it before
        /// returning.
        /// </summary>
        public SqlConnection Conn;
        public SqlConnection Conn_;
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
        /// <summary>
        /// Text entries: 1 to 3 are the list headers, 8 and 9 the save success and failure
        /// messages, and 10 and 11 the edit and delete link texts.
        /// </summary>
        public string[] pageWords;
        /// <summary>
        /// Set from the query string on the first load and from HiddenField1 on submit; an empty or
        /// null value on submit means a new ad.
        /// </summary>
        public string advid;
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox adv_page;
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        protected global::System.Web.UI.WebControls.HiddenField HiddenField2;
        protected global::System.Web.UI.WebControls.TextBox adv_width;
        protected global::System.Web.UI.WebControls.TextBox adv_height;
        protected global::System.Web.UI.WebControls.TextBox adv_words;
        protected global::System.Web.UI.WebControls.TextBox adv_link;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.TextBox adv_code;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Label Class_Label;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        private ConnClass Conn_class = new ConnClass();
        private SysClass System_object = new SysClass();

        protected void Page_Load(object sender, System.EventArgs e) {
            if (!(this.checkedUlogin())) {
                Response.Redirect("login.aspx");
            }
			
            pageWords = System_object.PageWords(14,"siteadv.aspx",Server.MapPath("~/admin/xml/siteadv.xml"));
            if (pageWords==null)
            {
                Response.Redirect("message.aspx?err=pagecfg"); 
            }


            if (!(Page.IsPostBack)) {
                if (Request.QueryString["id"] != null && Request.QueryString["id"] != "") {
                    this.advid =System_object.Check_Integer(Request.QueryString["id"].ToString());
                    HiddenField1.Value = advid;
                    // Any non-empty action deletes, not only the del value used by the list links.
                    // The redirect to the bare page afterwards drops the query string and ends the
                    // request before the list is built.
                    if (Request.QueryString["action"] != null && Request.QueryString["action"] != "") {
                        this.delSourceClass(advid);
                        System.Threading.Thread.Sleep(500);
                        Response.Redirect("siteadv.aspx");
                    }
                    else {
                        this.showModify(advid);
                    }
                }
                // Runs on every first load, so when an ad is being edited the filled form and the
                // list appear together.
                this.showPageAdv();
            }
        }


        /// <summary>
        /// Copies the stored ad into the form controls. advid1 is the Check_Integer result,
        /// concatenated into the query. HiddenField2 receives the current file path, but the update
        /// path reads the path again through GetStoredAdvFile.
        /// </summary>
        protected void showModify(string advid1) {
            this.Conn_ = new System.Data.SqlClient.SqlConnection(this.Conn_class.Return_Conn());
            Conn_.Open();
            this.Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand(("select * from Lt_site_advs where advid="+advid1+""), this.Conn_);
            this.sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            if (sql数据读取Reader_.Read()) {
              adv_page.Text =sql数据读取Reader_["adv_page"].ToString().Trim();
              adv_words.Text =sql数据读取Reader_["adv_words"].ToString().Trim();
              adv_link.Text =sql数据读取Reader_["adv_link"].ToString().Trim();  
              adv_width.Text =sql数据读取Reader_["adv_width"].ToString().Trim();
              adv_height.Text =sql数据读取Reader_["adv_height"].ToString().Trim();
              adv_code.Text =sql数据读取Reader_["adv_code"].ToString().Trim();
              HiddenField2.Value =sql数据读取Reader_["adv_file"].ToString().Trim();
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            this.Conn_ = null;
        }


        protected void Button1_Click(object sender, System.EventArgs e) {
            advid = HiddenField1.Value;
            string tempstr = null;
            // GetForm_files is called with 1 and the upload folder; a null result is treated as no
            // new file, otherwise element 0 becomes the stored path.
            string[] canshu=System_object.GetForm_files(1,"/source/upload/");
            

            string tempstr_adv_page = System_object.我要替换字符串内容(adv_page.Text);
            string tempstr_adv_words = System_object.我要替换字符串内容(adv_words.Text);
            string tempstr_adv_link = System_object.我要替换字符串内容(adv_link.Text); 
            // Width and height go through Check_Integer; showPageAdv later parses them with
            // Convert.ToInt32 when it previews .swf ads.
            string tempstr_adv_width = System_object.Check_Integer(adv_width.Text); 
            string tempstr_adv_height = System_object.Check_Integer(adv_height.Text);
            // adv_code is stored without 我要替换字符串内容, and showPageAdv writes it into the list
            // unchanged as markup.
            string  tempstr_adv_code = adv_code.Text; 

            // An empty HiddenField1 means the page was not opened with ?id=, so the form creates a
            // new row.
            if (advid=="" || advid==null) {
                string sql_insert="";					
                if (canshu!=null)
                {	
                    tempstr =canshu[0];
                }
                sql_insert="insert into Lt_site_advs(adv_page,adv_words,adv_link,adv_file,adv_width,adv_height,adv_code) values(@adv_page,@adv_words,@adv_link,@adv_file,@adv_width,@adv_height,@adv_code)";

                if (this.RunCommand(sql_insert,
                        new SqlParameter("@adv_page", tempstr_adv_page ?? ""),
                        new SqlParameter("@adv_words", tempstr_adv_words ?? ""),
                        new SqlParameter("@adv_link", tempstr_adv_link ?? ""),
                        new SqlParameter("@adv_file", tempstr ?? ""),
                        new SqlParameter("@adv_width", tempstr_adv_width ?? ""),
                        new SqlParameter("@adv_height", tempstr_adv_height ?? ""),
                        new SqlParameter("@adv_code", tempstr_adv_code ?? ""))) {
                    this.Literal1.Text="<font color=\"#0000ff\">"+pageWords[8]+"</font>";
                }
                else {
                    this.Literal1.Text="<font color=\"#ff0000\">"+pageWords[9]+"</font>";
                }
            }
            else {
                string sql_update="";
                long advNumber;
                long.TryParse(advid, out advNumber);
                // The stored file path is read before the update so it can be deleted when a new
                // file replaces it, or kept when no new file was uploaded.
                string storedFile = this.GetStoredAdvFile(advNumber);
                if (canshu!=null)
                {	
                    tempstr = canshu[0];
                    // The old file is deleted only when a new upload arrived. For example, a
                    // stored /source/upload/a.gif stays on disk and in the row if the form is
                    // saved without a file.
                    System_object.DeleteFile(this.Server.MapPath("~/")+ storedFile);
                }
                else {
                       tempstr = storedFile;
                }


                sql_update="update Lt_site_advs set adv_page=@adv_page,adv_words=@adv_words,adv_link=@adv_link,adv_file=@adv_file,adv_width=@adv_width,adv_height=@adv_height,adv_code=@adv_code where advid=@advid";

                if (this.RunCommand(sql_update,
                        new SqlParameter("@adv_page", tempstr_adv_page ?? ""),
                        new SqlParameter("@adv_words", tempstr_adv_words ?? ""),
                        new SqlParameter("@adv_link", tempstr_adv_link ?? ""),
                        new SqlParameter("@adv_file", tempstr ?? ""),
                        new SqlParameter("@adv_width", tempstr_adv_width ?? ""),
                        new SqlParameter("@adv_height", tempstr_adv_height ?? ""),
                        new SqlParameter("@adv_code", tempstr_adv_code ?? ""),
                        new SqlParameter("@advid", advNumber))) {
                    this.Literal1.Text="<font color=\"#0000ff\">"+pageWords[8]+"</font>";
                }
                else {
                    this.Literal1.Text="<font color=\"#ff0000\">"+pageWords[9]+"</font>";
                }
            }
            // Rebuilt after both insert and update so the list shows the change just saved.
            this.showPageAdv();
        }


        /// <summary>
        /// Returns the trimmed adv_file of the given ad, or an empty string when no row matches or
        /// the column is NULL. ExecuteScalar reads the first column of the first row.
        /// </summary>
        private string GetStoredAdvFile(long id) {
            string file = "";
            SqlConnection connection = new SqlConnection(Conn_class.Return_Conn());
            connection.Open();
            SqlCommand command = new SqlCommand("select adv_file from Lt_site_advs where advid=@advid", connection);
            command.Parameters.AddWithValue("@advid", id);
            object value = command.ExecuteScalar();
            if (value != null && value != DBNull.Value) {
                file = value.ToString().Trim();
            }
            command.Dispose();
            connection.Close();
            return file;
        }


        /// <summary>
        /// Each call opens its own connection and runs the statement. It returns false only on
        /// SqlException, other exceptions propagate, and the finally block closes the connection
        /// either way.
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
        /// Builds the whole list as one HTML string and puts it into Class_Label. After a header
        /// row, each ad gets a row with its page, words, link, edit link and delete link, then a
        /// second full-width row with its preview.
        /// </summary>
        protected void showPageAdv() {
            string classTable="";
            this.Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            this.Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_site_advs order by adv_page", this.Conn);
            this.sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

            classTable+="<table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
            classTable+="<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;"+pageWords[1]+"</td><td align=\"center\">&nbsp;"+pageWords[2]+"</td><td align=\"center\">&nbsp;"+pageWords[3]+"</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";

            while (sql数据读取Reader.Read()) {
                string advid= sql数据读取Reader["advid"].ToString();
                classTable+="<tr bgcolor=\"#f6f6f6\">";
                classTable+="<td height=\"30\" align=\"center\">&nbsp;"+sql数据读取Reader["adv_page"].ToString().Trim()+"</td>";
                classTable+="<td align=\"center\">&nbsp;"+sql数据读取Reader["adv_words"].ToString().Trim()+"</td>";
                classTable+="<td align=\"center\">&nbsp;"+sql数据读取Reader["adv_link"].ToString().Trim()+"</td>";
                classTable+="<td align=\"center\">&nbsp;<a href=\"siteadv.aspx?id="+sql数据读取Reader["advid"].ToString().Trim()+"\">"+pageWords[10]+"</a></td>";
                classTable+="<td align=\"center\">&nbsp;<a href=\"siteadv.aspx?id="+sql数据读取Reader["advid"].ToString().Trim()+"&action=del\">"+pageWords[11]+"</a></td>";
                classTable+="</tr>";
				
				classTable+="<tr bgcolor=\"#f6f6f6\">";
				// The preview is chosen in order: a non-empty adv_code wins; otherwise, if
				// StrIndexOf finds .swf in the file path, ShowFlash is used; otherwise an img tag
				// is built. For example, empty code with file /x/a.swf gives the Flash preview.
				if (sql数据读取Reader["adv_code"].ToString().Trim()!="" && sql数据读取Reader["adv_code"].ToString().Trim()!=null)
				{
					classTable+="<td align=\"center\" colspan=\"5\">"+sql数据读取Reader["adv_code"].ToString().Trim()+"</td>";					
				}
				else if (System_object.StrIndexOf(sql数据读取Reader["adv_file"].ToString().Trim(),".swf")){
					// Convert.ToInt32 throws if the stored width or height is not a number, so an
					// .swf ad needs numeric sizes for the list to render.
					classTable+="<td align=\"center\" colspan=\"5\">"+System_object.ShowFlash(sql数据读取Reader["adv_file"].ToString().Trim(), Convert.ToInt32(sql数据读取Reader["adv_width"].ToString().Trim()), Convert.ToInt32(sql数据读取Reader["adv_height"].ToString().Trim()))+"</td>";
				}
				else {
					classTable+="<td align=\"center\" colspan=\"5\"><img src=\""+sql数据读取Reader["adv_file"].ToString().Trim()+"\" width=\""+sql数据读取Reader["adv_width"].ToString().Trim()+"\" height=\""+sql数据读取Reader["adv_height"].ToString().Trim()+"\" /></td>";					
		        	}
			classTable+="</tr>";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            classTable+="</table>";
            Conn.Close();
            this.Conn = null;
            this.Class_Label.Text = classTable;
        }


        /// <summary>
        /// Deletes the ad's file first, while its path is still known from the row, then deletes
        /// the row through 执行sql语句.
        /// </summary>
        protected void delSourceClass(string advid1) {
            this.Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            this.Lt_SqlCommand = new System.Data.SqlClient.SqlCommand(("select * from Lt_site_advs where advid="+advid1+""), this.Conn);
            this.sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.Read()) {
                // Ads whose trimmed adv_page is exactly default.aspx are left untouched, file and
                // row alike; the comparison is case-sensitive.
                if (sql数据读取Reader["adv_page"].ToString().Trim()!="default.aspx") {
                    System_object.DeleteFile(this.Server.MapPath("~/") + sql数据读取Reader["adv_file"].ToString().Trim());
                    Conn_class.执行sql语句("delete from Lt_site_advs where advid="+advid1+"");
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            this.Conn = null;
        }


        /// <summary>
        /// Returns true only when the admin login session value converts to a non-empty string.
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
