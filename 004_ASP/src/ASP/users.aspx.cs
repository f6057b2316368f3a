/*
 * Shows registered users from Lt_user_center as an HTML table, one page at a time, with pager
 * links under it. Page_Load sends visitors without a login session to the login page and loads the
 * page's word list. On the first load it then counts the users, works out the page count and reads
 * the requested page number. It then calls Second_DataBind, which reads one page of rows through
 * the connection Conn. Conn is opened in Page_Load and closed in its finally block, so
 * Second_DataBind must be called only while Page_Load holds it open.
 */
namespace ASP {
    
    
    #line 1 "users.aspx"
    
    public class admin_users : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
#line default
#line hidden
        
        protected global::System.Web.UI.WebControls.Label ShowLabel;
        
        protected global::System.Web.UI.WebControls.Label LiteralPageText;
        
        protected global::System.Web.UI.WebControls.Label page_links;
        
        protected global::System.Web.UI.WebControls.Label Copy_right_html;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        public string[] pageWords;
        
        public System.Data.SqlClient.SqlConnection Conn;
        
        public System.Data.SqlClient.SqlConnection Conn_;
        
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
        
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
        
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
        
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
        
        public int PageCount;
        
        public int RecordCount;
        
        public int PageSize;
        
        public int Current_Page;
        
        public int current_view_page;
        
        public string sayid;
        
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
            // Response.Redirect(url) ends the response, so nothing below runs for a session
            // without a login.
            if ((this.checkedUlogin() == false)) {Response.Redirect("login.aspx");}
            // The table header uses words 1 to 5 and the delete link uses word 7. A null array
            // sends the request to the error page.
            pageWords = System_object.PageWords(10, "userslist.aspx", Server.MapPath("~/admin/xml/userslist.xml"));
            if ((pageWords == null)) {Response.Redirect("message.aspx?err=pagecfg");}
            if ((this.Page.IsPostBack == false)) {
                // The page size is fixed here at 15. Second_DataBind passes it to the stored
                // procedure as @PageSize, and it is also used for the pager.
                PageSize = 15;
                current_view_page = 1;
                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                try {
                Conn.Open();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(("select count(userid) as totalNo from Lt_user_center"), Conn);
                System.Data.SqlClient.SqlDataReader reader = cmd.ExecuteReader();
                // When no row is read, the count falls back to 0.
                if (reader.Read()) {RecordCount = int.Parse(reader["totalNo"].ToString());}
                else {RecordCount = 0;}
                reader.Close();
                cmd.Dispose();
                // This rounds up. For example, 31 users at 15 per page gives 2 full pages plus 1
                // partial page, so 3. 30 users gives 2, and 0 users gives 0.
                if (((RecordCount % PageSize) == 0)) {PageCount = (RecordCount / PageSize);}
                else {PageCount = ((RecordCount / PageSize) + 1);}
                if ((Request.QueryString["page"] != null)) {
                    // The raw query value is converted only when Check_Integer does not return
                    // "0". Otherwise the page stays at 1.
                    if ((System_object.Check_Integer(Request.QueryString["page"]) != "0")) {
                        current_view_page = System.Convert.ToInt32(Request.QueryString["page"]);
                    }
                }
                // A page number past the last page goes to right.aspx. With no users PageCount is
                // 0, so even page 1 redirects.
                if ((PageCount < current_view_page)) {Response.Redirect("right.aspx");}
                // This must run inside the try block, because Second_DataBind uses Conn and the
                // finally block closes it.
                LiteralPageText.Text = Second_DataBind(current_view_page);
                page_links.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "users.aspx?", "Pre", "Next");
                } finally {
                // The finally block also runs when one of the redirects above ends the response,
                // so the connection is closed on that path too.
                Conn.Close();
                Conn = null;
                }
            }
        }
        
        /// <summary>
        /// Builds a header row from pageWords, then one row per user returned by prodcu_PageList
        /// for the given page number. It uses the field Conn and PageSize as they are when
        /// Page_Load calls it.
        /// </summary>
        protected string Second_DataBind(int current_page_) {
            string Insert_html = null;
            System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter("prodcu_PageList", Conn);
            adapter.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            adapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            adapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            adapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_user_center");
            adapter.SelectCommand.Parameters.AddWithValue("@Tbid", "userid");
            // An empty @Where is passed here, so every user in the table takes part in paging.
            adapter.SelectCommand.Parameters.AddWithValue("@Where", "");
            System.Data.DataSet otset = new System.Data.DataSet();
            adapter.Fill(otset);
            if ((otset != null)) {
                {
                    Insert_html = (Insert_html + "<table width=\"95%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"" +
                            "#dedede\">");
                    Insert_html = (Insert_html + "<tr bgcolor=\"#f6f6f6\">");
                    Insert_html = (Insert_html + ("<td width=\"16%\" height=\"30\"><div align=\"center\">" + (pageWords[1] + " </div></td>\r")));
                    Insert_html = (Insert_html + ("<td width=\"16%\"><div align=\"center\">" + (pageWords[2] + "</div></td>\r")));
                    Insert_html = (Insert_html + ("<td width=\"16%\"><div align=\"center\">" + (pageWords[3] + "</div></td>\r")));
                    Insert_html = (Insert_html + ("<td width=\"16%\"><div align=\"center\">" + (pageWords[4] + "</div></td>\r")));
                    Insert_html = (Insert_html + ("<td width=\"16%\"><div align=\"center\">" + (pageWords[5] + "</div></td>\r")));
                    Insert_html = (Insert_html + "<td width=\"16%\"><div align=\"center\">&nbsp;</div></td>\r");
                    Insert_html = (Insert_html + "</tr>\r");
                    // A page past the data gives 0 rows here, and the table then holds only its
                    // header.
                    int dcount = otset.Tables[0].Rows.Count;
                    for (int i = 0; (i < dcount); i = (i + 1)) {
                        System.Data.DataRow dr = otset.Tables[0].Rows[i];
                        Insert_html = (Insert_html + "<tr bgcolor=\"#E8F1FF\">\r");
                        // The user name links to user.aspx, and the link carries the trimmed
                        // userid.
                        Insert_html = (Insert_html + ((("<td width=\"16%\" height=\"30\"><div align=\"center\"><a href=\"user.aspx?id=" +
                                        (dr["userid"].ToString().Trim() + "\">")) +
                                        (Server.HtmlEncode(dr["user_name"].ToString().Trim()) + ("</a></div></td>\r" + "<td width=\"16%\"><div align=\"center\">")))));
                        Insert_html = (Insert_html + (Server.HtmlEncode(dr["user_telephone"].ToString().Trim()) + ("</div></td>\r" + ("<td width=\"16%\"><div align=\"center\">" + (Server.HtmlEncode(dr["user_email"].ToString().Trim()) + ("</div></td>\r" + ("<td width=\"16%\"><div align=\"center\">" + (Server.HtmlEncode(dr["user_qq"].ToString().Trim()) + ("</div></td>\r" + ("<td width=\"16%\"><div align=\"center\">" + (dr["user_regtime"].ToString().Trim() + ("</div></td>\r" + "<td width=\"16%\"><div align=\"center\"><a href=\"doinfo.aspx?id="))))))))))));
                        // The last cell links to doinfo.aspx with action deluser and a token from
                        // DeleteToken("doinfo_token"). DeleteToken is called once for each row,
                        // and word 7 is the link text.
                        Insert_html = (Insert_html + (dr["userid"].ToString().Trim() + ("&action=deluser&token=" + System_object.DeleteToken("doinfo_token") + "\">" + (pageWords[7] + ("</a></div></td>\r" + "</tr>\r")))));
                    }
                }
                Insert_html = (Insert_html + "</table>\r");
            }
            return Insert_html;
        }
        
        /// <summary>
        /// Counts as signed in when the session key holds a non-empty string. Convert.ToString
        /// turns a missing key into an empty string, so a missing key counts as not signed in.
        /// </summary>
        protected bool checkedUlogin() {
            bool IsLess = false;
            if (((System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null) 
                        || (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == ""))) {IsLess = false;}
            else {IsLess = true;}
            return IsLess;
        }
        private ConnClass Conn_class = new ConnClass();
        
        private SysClass System_object = new SysClass();
    }
}
