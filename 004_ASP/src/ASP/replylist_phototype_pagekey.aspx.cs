/*
 * Three admin pages. admin_replylist pages through the comments on one product. admin_phototype
 * lists, adds, edits and deletes photo categories. admin_pagekey lists a product's column labels
 * and values, each with its list index. Each page first checks Session["Adm_LantLoginID"] and
 * loads its word list, then works on the first request from query-string values; admin_phototype
 * also saves its form through DordatoAction. Connection, command and reader fields are opened and
 * closed within each method, never kept between requests.
 */
namespace ASP {
    using System;
    using System.Collections;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.SessionState;
    using System.Web.Profile;
    using System.Text;
    using System.Data.SqlClient;

    /// <summary>
    /// Shows one product's comments fifteen per page, with delete links to reply_delete.aspx and a
    /// numbered pager beneath.
    /// </summary>
    public class admin_replylist : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.UI.WebControls.Label ShowLabel;

        protected System.Web.UI.WebControls.Label LiteralPageText;

        protected System.Web.UI.WebControls.Label page_links;

        protected System.Web.UI.WebControls.Label Copy_right_html;

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Indexes 1 to 4 are the column headings, 6 the delete label, and 7 the label on both
        /// pager arrows.
        /// </summary>
        public string[] pageWords;

        public SqlConnection Conn;

        public SqlConnection Conn_;

        public SqlCommand Lt_SqlCommand;

        public SqlCommand Lt_SqlCommand_;

        public SqlDataReader sql数据读取Reader;

        public SqlDataReader sql数据读取Reader_;

        public System.Data.DataSet ds;

        public System.Data.DataRow LANRow;

        /// <summary>
        /// Total number of comments on the product. Page_Load derives PageCount from it, and
        /// BuildPager reads PageCount.
        /// </summary>
        public int RecordCount;

        public int PageCount;

        public int CurrentPage;

        public int i;

        public int PageSize;

        public int current_view_page;

        /// <summary>
        /// productid, catalogid and classid come from the query string through Check_Integer. They
        /// are repeated in every delete and pager link, so the list keeps its context.
        /// </summary>
        public string productid;

        public string catalogid;

        public string classid;

        private ConnClass Conn_class = new ConnClass();

        private SysClass System_object = new SysClass();

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

        protected void Page_Load(object sender, System.EventArgs e) {
            if (checkedUlogin() == false) {
                Response.Redirect("login.aspx");
            }
            pageWords = System_object.PageWords(8, "replylist.aspx", Server.MapPath("~/admin/xml/replylist.xml"));
            if (pageWords == null) {
                Response.Redirect("message.aspx?err=pagecfg");
            }
            if (!(this.Page.IsPostBack)) {
                // All three of id, catalogid and classid must be present and non-empty. Otherwise
                // the request goes to right.aspx.
                if (((Request.QueryString["id"] != null) && (Request.QueryString["id"] != "")) && ((((Request.QueryString["catalogid"] != null) && (Request.QueryString["catalogid"] != "")) && (Request.QueryString["classid"] != null)) && (Request.QueryString["classid"] != ""))) {
                    productid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                    catalogid = System_object.Check_Integer(Request.QueryString["catalogid"].ToString());
                    classid = System_object.Check_Integer(Request.QueryString["classid"].ToString());
                    PageSize = 15;
                    current_view_page = 1;
                    Conn = new SqlConnection(Conn_class.Return_Conn());
                    Conn.Open();
                    SqlCommand cmd = new SqlCommand(("select count(id) as totalNo from Lt_product_comments where productid=\'" + (productid + "\'")), Conn);
                    SqlDataReader rs = cmd.ExecuteReader();
                    if (rs.Read()) {
                        RecordCount = int.Parse(rs["totalNo"].ToString());
                    } else {
                        RecordCount = 0;
                    }
                    rs.Close();
                    cmd.Dispose();
                    // This is ceiling division. For example, 31 comments give 31 % 15 = 1, so
                    // PageCount is 2 + 1 = 3. Thirty comments give exactly 2, and none give 0.
                    if (((RecordCount % PageSize)  
                                == 0)) {
                        PageCount = (RecordCount / PageSize);
                    } else {
                        PageCount = ((RecordCount / PageSize) 
                                    + 1);
                    }
                    // The page value is used only when Check_Integer does not turn it into "0".
                    // Convert.ToInt32 then reads the query value as given. Otherwise the view
                    // stays on page 1.
                    if (((Request.QueryString["page"] != null) 
                                && (System_object.Check_Integer(Request.QueryString["page"]) != "0"))) {
                        current_view_page = System.Convert.ToInt32(Request.QueryString["page"]);
                    }
                    // A page past the end closes the connection and leaves for right.aspx. With no
                    // comments PageCount is 0, so even page 1 goes there.
                    if ((PageCount < current_view_page)) {
                        Conn.Close();
                        Conn = null;
                        Response.Redirect("right.aspx");
                    }
                    // Second_DataBind fills its adapter from the open Conn field, so it must run
                    // before the Close below.
                    LiteralPageText.Text = Second_DataBind(current_view_page);
                    // The last argument is the query prefix that every pager link repeats, for
                    // example "id=7&catalogid=2&classid=3".
                    BuildPager(RecordCount, current_view_page, PageSize, ((((("id=" + productid) 
                                        + ("&catalogid=" + catalogid)) 
                                        + ("&classid=" + classid)) 
                                        + "")));
                    Conn.Close();
                    Conn = null;
                    return;
                }
                Response.Redirect("right.aspx");
            }
        }
        
        /// <summary>
        /// Calls the stored procedure prodcu_PageList with the page number, page size, table name,
        /// key column id and a productid filter. It renders the rows it returns as a table. User
        /// name, comment and contact are HTML-encoded. The method expects Conn to be open.
        /// </summary>
        protected string Second_DataBind(int current_page_) {
            string returnstr = null;
            SqlDataAdapter sda = new SqlDataAdapter("prodcu_PageList", Conn);
            sda.SelectCommand.CommandType = CommandType.StoredProcedure;
            sda.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            sda.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            sda.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_product_comments");
            sda.SelectCommand.Parameters.AddWithValue("@Tbid", "id");
            sda.SelectCommand.Parameters.AddWithValue("@Where", ("productid=" + (productid + "")));
            DataSet ds = new DataSet();
            sda.Fill(ds);
            // The header row is written even when the page returns no rows, so an empty page still
            // shows the column titles.
            if (ds != null) {
                returnstr = (returnstr + "<table width=\"95%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">");
                returnstr = (returnstr + "<tr bgcolor=\"#f6f6f6\">");
                returnstr = (returnstr + ("<td width=\"10%\" height=\"30\"><div align=\"center\">" + (pageWords[1] + " </div></td>\r")));
                returnstr = (returnstr + ("<td width=\"14%\"><div align=\"center\">" + (pageWords[2] + "</div></td>\r")));
                returnstr = (returnstr + ("<td width=\"50%\"><div align=\"left\">" + (pageWords[3] + "</div></td>\r")));
                returnstr = (returnstr + ("<td width=\"16%\"><div align=\"center\">" + (pageWords[4] + "</div></td>\r")));
                returnstr = (returnstr + "<td width=\"8%\"><div align=\"center\">&nbsp;</div></td>\r");
                returnstr = (returnstr + "</tr>\r");
                DataRow ds_;
                int count = ds.Tables[0].Rows.Count;
                for (int i = 0; (i < count); i++) {
                    ds_ = ds.Tables[0].Rows[i];
                    returnstr = (returnstr + "<tr bgcolor=\"#E8F1FF\">\r");
                    returnstr = (returnstr + ("<td width=\"10%\" height=\"30\"><div align=\"center\">" + (HttpUtility.HtmlEncode(ds_["username"].ToString().Trim()) + "</div></td>\r")));
                    returnstr = (returnstr + ("<td width=\"14%\"><div align=\"left\">" + (ds_["comments_time"].ToString().Trim() + "</div></td>\r")));
                    returnstr = (returnstr + ("<td width=\"50%\"><div align=\"left\">" + (HttpUtility.HtmlEncode(ds_["comments"].ToString().Trim()) + "</div></td>\r")));
                    returnstr = (returnstr + ("<td width=\"16%\"><div align=\"center\">" + (HttpUtility.HtmlEncode(ds_["contact"].ToString().Trim()) + "</div></td>\r")));
                    // The delete link carries the comment id together with the product, catalog
                    // and class ids of the current list.
                    returnstr = (returnstr + "<td width=\"8%\"><div align=\"center\"><a href=\"reply_delete.aspx?id=" 
                                    + ds_["id"].ToString().Trim() + "&pid=" 
                                    + productid + "&catalogid=" 
                                    + catalogid + "&classid=" 
                                    + classid + "\">" 
                                    + pageWords[6] + "</a></div></td>\r");
                    returnstr = (returnstr + "</tr>\r");
                }
                returnstr = (returnstr + "</table>\r");
            }
            return returnstr;
        }
        
        /// <summary>
        /// Writes a window of page numbers from eight below to eight above the current page,
        /// clipped to 1 and PageCount. The current page is shown in red, and previous and next
        /// arrows sit at the ends.
        /// </summary>
        private void BuildPager(int totalRecords, int currentPage, int pageSize, string pid) {
            int CurrPage = 8;
            int begin = 1;
            // Worked example: current page 10 with PageCount 12 gives begin = 10 - 8 = 2, and
            // distance = 18 clipped to 12, so links 2 to 12 appear. Current page 3 with PageCount
            // 30 gives begin 1 and distance 11.
            int distance = (currentPage + CurrPage);
            int rightNum = (PageCount + 1);
            if ((currentPage > CurrPage)) {
                begin = (currentPage - CurrPage);
            }
            if ((distance > rightNum)) {
                distance = (rightNum - 1);
            }
            // pid is already concatenated into the template, so in Format only {1} (the page) and
            // {2} (the label) are filled. The pid passed as the first argument has no placeholder.
            string url = "<a href=\'replylist.aspx?" + pid + "&page={1}\'>{2}</a>&nbsp;&nbsp;";
            System.Text.StringBuilder pagerHtml = new System.Text.StringBuilder("");
            // The previous arrow appears whenever the current page is not the first number in the
            // window, and the next arrow whenever it is not the last. On page 1 there is no
            // previous arrow.
            if ((currentPage != begin)) {
                pagerHtml.Append(string.Format(url, pid, (currentPage - 1)
                                , ("" + (pageWords[7] + ""))));
            }
            for (int i = begin; (i <= distance); i++) {
                if ((currentPage == i)) {
                    pagerHtml.Append(("<font color=red>" + (i + "</font>&nbsp;&nbsp;")));
                } else {
                    pagerHtml.Append(string.Format(url, pid, i, ("[" + (i + "]"))));
                }
            }
            if ((currentPage != distance)) {
                pagerHtml.Append(String.Format(url, pid, (currentPage + 1)
                                , ("" + (pageWords[7] + ""))));
            }
            page_links.Text = pagerHtml.ToString();
        }
        
        /// <summary>
        /// Logged in means Session["Adm_LantLoginID"] converts to a non-empty string. A missing key
        /// converts to an empty one.
        /// </summary>
        protected bool checkedUlogin() {
            bool chexkstr = false;
            if ((Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")) {
                chexkstr = false;
            } else {
                chexkstr = true;
            }
            return chexkstr;
        }
    }
}

namespace ASP {
    using System;
    using System.Collections;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.SessionState;
    using System.Web.Profile;
    using System.Text;
    using System.Data.SqlClient;

    /// <summary>
    /// Manages the rows of Lt_photo_type. It shows a table with modify and delete links and a form
    /// that adds or edits a category. Deleting a category moves its photos to classid 0.
    /// </summary>
    public class admin_phototype : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.UI.WebControls.Label ShowLabel;

        protected System.Web.UI.WebControls.TextBox photo_type;

        protected System.Web.UI.WebControls.HiddenField HiddenField1;

        protected System.Web.UI.WebControls.TextBox photo_typeorder;

        protected System.Web.UI.WebControls.Button sub_button;

        protected System.Web.UI.WebControls.Label ShowColumData;

        protected System.Web.UI.WebControls.Label Copy_right_html;

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Indexes 3 and 4 are headings, 5 and 6 the modify and delete labels, and 7 and 8 the
        /// success and failure messages.
        /// </summary>
        public string[] pageWords;

        public SqlConnection Conn;

        public SqlConnection Conn_;

        public SqlCommand Lt_SqlCommand;

        public SqlCommand Lt_SqlCommand_;

        public SqlDataReader sql数据读取Reader;

        public SqlDataReader sql数据读取Reader_;

        private ConnClass Conn_class = new ConnClass();

        private SysClass System_object = new SysClass();

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

        protected void Page_Load(object sender, System.EventArgs e) {
            if (checkedUlogin() == false) {
                Response.Redirect("login.aspx");
            }
            pageWords = System_object.PageWords(10, "phototype.aspx", Server.MapPath("~/admin/xml/phototype.xml"));
            if (pageWords == null) {
                // This page redirects to the message page one level up, unlike the other two pages
                // in this group.
                Response.Redirect("../message.aspx?err=pagecfg");
            }
            if (!(this.Page.IsPostBack)) {
                // The table is drawn before the action is handled. A modify shows the list and the
                // filled form together, and a successful delete draws it again without the removed
                // row.
                showDefault();
                if (((Request.QueryString["cd"] != "") 
                            && (Request.QueryString["cd"] != null))) {
                    string cd = System_object.Check_Integer(Request.QueryString["cd"].ToString().Trim());
                    if (((Request.QueryString["action"] != "") 
                                && (Request.QueryString["action"] != null) 
                                && (Request.QueryString["action"] == "mdy"))) {
                        Conn = new SqlConnection(Conn_class.Return_Conn());
                        Conn.Open();
                        Lt_SqlCommand = new SqlCommand(("select * from Lt_photo_type where ptypeid=" + (cd + "")), Conn);
                        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                        if (sql数据读取Reader.Read()) {
                            // HiddenField1 gets the cd value as typed in the query string.
                            // DordatoAction runs it through Check_Integer before the update.
                            HiddenField1.Value = Request.QueryString["cd"].ToString().Trim();
                            photo_typeorder.Text = sql数据读取Reader["photo_typeorder"].ToString().Trim();
                            photo_type.Text = sql数据读取Reader["photo_type"].ToString().Trim();
                        }
                        sql数据读取Reader.Close();
                        Lt_SqlCommand.Dispose();
                        Conn.Close();
                        Conn = null;
                    }
                    if (((Request.QueryString["action"] != "") 
                                && (Request.QueryString["action"] != null) 
                                && (Request.QueryString["action"] == "del"))) {
                        // The category delete runs first, and && stops at the first false. If it
                        // fails, the photos keep their classid. If both statements succeed, photos
                        // of that category end up with classid 0.
                        if ((System_object.执行sql语句(("delete from Lt_photo_type where ptypeid=" + (cd + ""))) 
                                    && System_object.执行sql语句(("update Lt_photo_data set classid=0 where classid=" + (cd + ""))))) {
                            ShowLabel.Text = ("<font color=\"#0000cc\">" + (pageWords[7] + "</font>"));
                            showDefault();
                            return;
                        }
                        ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[8] + "</font>"));
                    }
                }
            }
        }
        
        /// <summary>
        /// An empty HiddenField1 means a new category. Its ptypeid comes from Add_MaxID given the
        /// max(ptypeid) query, and the row is inserted. Any other value updates that category. The
        /// name passes through 我要替换字符串内容 and the order through Check_Integer. Success redraws the
        /// table; failure shows pageWords[8].
        /// </summary>
        protected void DordatoAction(object sender, System.Web.UI.WebControls.CommandEventArgs e) {
            string pt = HiddenField1.Value;
            string ptorder = System_object.Check_Integer(photo_typeorder.Text.ToString().Trim());
            string pp = System_object.我要替换字符串内容(photo_type.Text.ToString().Trim());
            string iptypeid;
            int maxtypeid;
            if ((pt == "" || pt == null)) {
                maxtypeid = System_object.Add_MaxID("select max(ptypeid) from Lt_photo_type");
                iptypeid = maxtypeid.ToString();
                if (System_object.执行sql语句((("insert into Lt_photo_type(ptypeid,photo_typeorder,photo_type) values(" 
                                + (iptypeid + ","))
                                + (ptorder + ",\'")) 
                                + (pp + "\')"))) {
                    ShowLabel.Text = ("<font color=\"#0000cc\">" + (pageWords[7] + "</font>"));
                    showDefault();
                    return;
                }
                ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[8] + "</font>"));
                return;
            }
            pt = System_object.Check_Integer(pt);
            if (System_object.执行sql语句((("update Lt_photo_type set photo_typeorder=" + (ptorder + ",photo_type=\'")) 
                            + (pp + ("\' where ptypeid=" + (pt + "")))))) {
                ShowLabel.Text = ("<font color=\"#0000cc\">" + (pageWords[7] + "</font>"));
                showDefault();
                return;
            }
            ShowLabel.Text = ("<font color=\"#ff0000\">" + (pageWords[8] + "</font>"));
            return;
        }
        
        /// <summary>
        /// Renders every category sorted by photo_typeorder ascending, with modify and delete links
        /// that pass ptypeid back to this page as cd.
        /// </summary>
        protected void showDefault() {
            string restr = "";
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_photo_type order by photo_typeorder ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            restr = (restr + "<table width=\"98%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">");
            restr = ((restr + ("<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;" + (pageWords[3] + "</td><td align=\"center\">&nbsp;"))) 
                        + (pageWords[4] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>"));
            while (sql数据读取Reader.Read()) {
                restr = (restr + "<tr bgcolor=\"#E8F1FF\">");
                restr = (restr + ("<td height=\"30\" align=\"center\">&nbsp;" + (sql数据读取Reader["photo_type"].ToString().Trim() + "</td>")));
                restr = (restr + ("<td align=\"center\">&nbsp;" + (sql数据读取Reader["photo_typeorder"].ToString().Trim() + "</td>")));
                restr = (restr + "<td align=\"center\">&nbsp;<a href=\"phototype.aspx?cd=" 
                                + sql数据读取Reader["ptypeid"].ToString().Trim() + "&action=mdy\">" 
                                + pageWords[5] + "</a></td>");
                restr = (restr + "<td align=\"center\">&nbsp;<a href=\"phototype.aspx?cd=" 
                                + sql数据读取Reader["ptypeid"].ToString().Trim() + "&action=del\">" 
                                + pageWords[6] + "</a></td>");
                restr = (restr + "</tr>");
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            restr = (restr + "</table>");
            Conn.Close();
            Conn = null;
            ShowColumData.Text = restr;
        }
        
        protected bool checkedUlogin() {
            bool chexkstr = false;
            if ((Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")) {
                chexkstr = false;
            } else {
                chexkstr = true;
            }
            return chexkstr;
        }
    }
}

namespace ASP {
    using System;
    using System.Collections;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.SessionState;
    using System.Web.Profile;
    using System.Text;
    using System.Data.SqlClient;

    /// <summary>
    /// For one product, shows each column label defined for its catalog and the matching value.
    /// Each entry is prefixed with its index, such as ProWords[0], and written into two labels.
    /// </summary>
    public class admin_pagekey : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.UI.WebControls.Label LtProWords;

        protected System.Web.UI.WebControls.Label LtProDataWords;

        protected System.Web.UI.WebControls.Label Copy_right_html;

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public string[] WebPageKeyWords;

        public string[] pageWords;

        /// <summary>
        /// Labels in column order. ProDataWords holds the values. A custom column with no
        /// Lt_productslist row adds a label but no value, so index i in one list need not match
        /// index i in the other.
        /// </summary>
        public System.Collections.ArrayList ProWords;

        public System.Collections.ArrayList ProDataWords;

        public SqlConnection Conn;

        public SqlConnection Conn_;

        public SqlCommand Lt_SqlCommand;

        public SqlCommand Lt_SqlCommand_;

        public SqlDataReader sql数据读取Reader;

        public SqlDataReader sql数据读取Reader_;

        /// <summary>
        /// Set while ProductDedailDiv runs. ProDataType comes from Lt_product_type. The two prices
        /// and the name are filled only when the catalog lists columns with those names.
        /// </summary>
        public string ProDataType;

        public string ProductName;

        public string ProDataPrice1;

        public string ProDataPrice2;

        public string productid;

        public string CUrl;

        private ConnClass Conn_class = new ConnClass();

        private SysClass System_object = new SysClass();

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

        protected void Page_Load(object sender, System.EventArgs e) {
            if (checkedUlogin() == false) {
                Response.Redirect("login.aspx");
            }
            pageWords = System_object.PageWords(11, "product.aspx", Server.MapPath("~/xml/product.xml"));
            if (pageWords == null) {
                Response.Redirect("message.aspx?err=pagecfg");
            }
            // Runs only on the first request, and only with a non-empty id.
            if (((!IsPostBack) 
                        && ((Request.QueryString["id"] != "") 
                        && (Request.QueryString["id"] != null)))) {
                productid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                ProductDedailDiv(productid);
            }
        }
        
        /// <summary>
        /// Reads the product row on Conn_ and keeps that reader open while the catalog's columns
        /// are read on Conn, because each column's value is taken from the product row. Each column
        /// that is not a default one opens a third connection to read Lt_productslist. The
        /// connections close in reverse order: inner first, then Conn, then Conn_.
        /// </summary>
        protected void ProductDedailDiv(string productid) {
            ProWords = new System.Collections.ArrayList();
            ProDataWords = new System.Collections.ArrayList();
            string Protype = null;
            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand(("select * from Lt_products where productid=" + (productid + "")), Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            // A missing product redirects to /message.aspx?action=iderr, and Redirect ends the
            // request there.
            if ((sql数据读取Reader_.HasRows == false)) {
                Response.Redirect("/message.aspx?action=iderr");
            }
            if (sql数据读取Reader_.Read()) {
                // The product's class gives its catalogid through getColum_value. That catalogid
                // selects which columns are listed.
                Protype = Conn_class.getColum_value(("select catalogid from Lt_catalog_class where classid=" + (sql数据读取Reader_["classid"].ToString() + "")));
                ProDataType = Conn_class.getColum_value(("select product_type from Lt_product_type where ptypeid=" + (sql数据读取Reader_["ptypeid"].ToString() + "")));
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // Columns come sorted by colum_state descending, then colum_order ascending, then
                // colum_isdef descending. That order sets the indexes shown on the page.
                Lt_SqlCommand = new SqlCommand(("select * from Lt_catalog_colum where catalogid=" 
                                + (Protype + " order by colum_state desc,colum_order asc,colum_isdef desc")), Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read()) {
                    ProWords.Add(sql数据读取Reader["colum_text"].ToString().Trim());
                    if ((sql数据读取Reader["colum_name"].ToString()  
                                == "product_price1")) {
                        ProDataPrice1 = sql数据读取Reader_["product_price1"].ToString();
                    }
                    if ((sql数据读取Reader["colum_name"].ToString()  
                                == "product_price2")) {
                        ProDataPrice2 = sql数据读取Reader_["product_price2"].ToString();
                    }
                    if ((sql数据读取Reader["colum_name"].ToString()  
                                == "product_name")) {
                        ProductName = sql数据读取Reader_["product_name"].ToString();
                    }
                    // colum_isdef "1" marks a column whose name is a field of Lt_products, read
                    // straight from the product row. Any other value looks up colum_data in
                    // Lt_productslist by productid and column name.
                    if ((sql数据读取Reader["colum_isdef"].ToString().Trim()  
                                == "1")) {
                        ProDataWords.Add(sql数据读取Reader_[sql数据读取Reader["colum_name"].ToString().Trim()].ToString().Trim());
                    } else {
                        SqlConnection Conn2 = new SqlConnection(Conn_class.Return_Conn());
                        Conn2.Open();
                        SqlCommand Lt_SqlCommand2 = new SqlCommand((("select * from Lt_productslist where productid=" 
                                        + (productid + " and colum_name=\'")) 
                                        + (sql数据读取Reader["colum_name"].ToString().Trim() + "\'")), Conn2);
                        SqlDataReader sql数据读取Reader2 = Lt_SqlCommand2.ExecuteReader();
                        if (sql数据读取Reader2.Read()) {
                            ProDataWords.Add(sql数据读取Reader2["colum_data"].ToString().Trim());
                        }
                        sql数据读取Reader2.Close();
                        Lt_SqlCommand2.Dispose();
                        Conn2.Close();
                        Conn2 = null;
                    }
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                string str = null;
                // str starts as null, and concatenation treats null as empty. A catalog with no
                // columns leaves the label empty.
                for (int i = 0; (i < ProWords.Count); i++) {
                    str = ((((str + ("ProWords[" + (i.ToString() + "]：")))  
                                + (ProWords[i].ToString() + "<br />"))));
                }
                LtProWords.Text = str;
                string str2 = null;
                for (int i2 = 0; (i2 < ProDataWords.Count); i2++) {
                    str2 = ((((str2 + ("ProDataWords[" + (i2.ToString() + "]：")))  
                                + (ProDataWords[i2].ToString() + "<br />"))));
                }
                LtProDataWords.Text = str2;
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        
        /// <summary>
        /// Splits a bar-separated list and uses its second element as the image, wrapped in a link
        /// opening in a new window when url is not null. For example, "a.jpg|b.jpg" gives src
        /// b.jpg. A list with no bar has one element, so reading [1] throws and the catch returns
        /// null. A null or empty list also returns null.
        /// </summary>
        protected string DefaultMImage(string imageArray, int width, int height, string url, string alt) {
            string returnstr;
            try {
                if ((imageArray != "" 
                            && imageArray != null)) {
                    string[] imageArraystr = imageArray.Split(new char[] {
                                '|'});
                    if ((imageArraystr[1] != null)) {
                        if ((url != null)) {
                            returnstr = ("<a href=\"" + url + "\" target=\"_blank\"><img class=\"Lt_promico\" id=\"icofocus\" src=\"" 
                                            + imageArraystr[1] + "\" width=\"" 
                                            + width + "\" height=\"" 
                                            + height + "\" border=\"0\" alt=\"" 
                                            + alt + "\" /></a>");
                        } else {
                            returnstr = ("<img class=\"Lt_promico\" id=\"icofocus\" src=\"" + imageArraystr[1] + "\" width=\"" 
                                            + width + "\" height=\"" 
                                            + height + "\" border=\"0\" alt=\"" 
                                            + alt + "\" />");
                        }
                    } else {
                        returnstr = null;
                    }
                } else {
                    returnstr = null;
                }
            } catch (Exception) {
                returnstr = null;
            }
            return returnstr;
        }
        
        /// <summary>
        /// Reads the bar-separated list in pairs. The even element is the image shown, and the next
        /// element is passed to changeico on mouse over, with br after each image. For example,
        /// "t1|b1|t2|b2" gives two images. An odd count makes the last pair read past the end, so
        /// the whole result becomes null.
        /// </summary>
        protected string SwithImage(string imageArray, int width, int height, string alt, string br) {
            string returnstr = null;
            try {
                if ((imageArray != "" 
                            && imageArray != null)) {
                    string[] imageArraystr = imageArray.Split(new char[] {
                                '|'});
                    for (int i = 0; (i < imageArraystr.Length); i = (i + 2)) {
                        if ((imageArraystr[i] != null)) {
                            returnstr = (returnstr + "<img onmouseover=\"changeico(\'" + imageArraystr[(i + 1)] + "\');\" src=\"" 
                                            + imageArraystr[i] + "\" width=\"" 
                                            + width + "\" height=\"" 
                                            + height + "\" border=\"0\" alt=\"" 
                                            + alt + "\" />" 
                                            + br);
                        }
                    }
                } else {
                    returnstr = null;
                }
                return returnstr;
            } catch (Exception) {
                returnstr = null;
                return returnstr;
            }
        }
        
        /// <summary>
        /// Writes one img per comma-separated entry, each followed by br. When width or height is
        /// 0, the size attributes are left out. For example, "a.jpg,b.jpg" with width 0 gives two
        /// unsized images. A null or empty list returns null.
        /// </summary>
        protected string EfectImage(string imageArray, int width, int height, string alt, string br) {
            string returnstr = null;
            try {
                if ((imageArray != "" 
                            && imageArray != null)) {
                    string[] imageArraystr = imageArray.Split(new char[] {
                                ','});
                    for (int i = 0; (i < imageArraystr.Length); i++) {
                        if ((imageArraystr[i] != null)) {
                            if (((width == 0) 
                                        || (height == 0))) {
                                returnstr = (returnstr + "<img src=\"" + imageArraystr[i] + "\" border=\"0\" alt=\"" 
                                                + alt + "\" />" 
                                                + br);
                            } else {
                                returnstr = (returnstr + "<img src=\"" + imageArraystr[i] + "\" width=\"" 
                                                + width + "\" height=\"" 
                                                + height + "\" border=\"0\" alt=\"" 
                                                + alt + "\" />" 
                                                + br);
                            }
                        }
                    }
                } else {
                    returnstr = null;
                }
                return returnstr;
            } catch (Exception) {
                returnstr = null;
                return returnstr;
            }
        }
        
        /// <summary>
        /// Logged in means Session["Adm_LantLoginID"] converts to a non-empty string. A missing key
        /// converts to an empty one.
        /// </summary>
        protected bool checkedUlogin() {
            bool chexkstr = false;
            if ((Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")) {
                chexkstr = false;
            } else {
                chexkstr = true;
            }
            return chexkstr;
        }
    }
}
