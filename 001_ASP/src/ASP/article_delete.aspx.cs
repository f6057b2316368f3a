/*
 * Deletes one article for a logged-in administrator, on the first GET only. A numeric id first
 * reads the article row, then removes the row's two image files and the article's generated HTML
 * page. It then removes every file listed under the row's imageid in Lt_upload_image, and only
 * after that deletes the row and redirects to the list for the article's class. Files are removed
 * before the row because the row supplies their paths. A request without an id is sent to
 * article_cls.aspx, and a postback does nothing.
 */
namespace ASP {
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    
    
    public class admin_article_delete : System.Web.UI.Page {
        
        public SqlConnection Conn;
        /// <summary>
        /// Only Conn_ with its command and reader is used in this page; each is opened, used and
        /// closed within Page_Load.
        /// </summary>
        public SqlConnection Conn_;
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
		
		
		/// <summary>
		/// classid and imageid are copied out of the article row so they can still be used after
		/// the reader closes; both stay null when no row matches the id.
		/// </summary>
		public string classid;
        public string imageid;
        public string articleid;
        private ConnClass Conn_class = new ConnClass();
        private SysClass System_object = new SysClass();

        protected void Page_Load(object sender, System.EventArgs e) {
            // Response.Redirect with only a URL ends the request, so nothing below runs without an
            // admin session.
            if (!(this.checkedUlogin())) {
                Response.Redirect("login.aspx");
            }

            if (!(Page.IsPostBack)) {
                if (Request.QueryString["id"] != null && Request.QueryString["id"] != "") {
                    // The id passes through Check_Integer and is then concatenated into both the
                    // select and the delete statements.
                    this.articleid =System_object.Check_Integer(Request.QueryString["id"].ToString());
                    this.Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                    Conn_.Open();
                    this.Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand(("select * from Lt_article_data where articleid="+articleid+""), this.Conn_);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    if (sql数据读取Reader_.Read()) {
                        this.classid=  sql数据读取Reader_["classid"].ToString().Trim(); 
                        String image1=sql数据读取Reader_["article_image1"].ToString().Trim();
                        // Stored image paths are relative to the site root, so they are appended
                        // to the mapped root folder.
                        System_object.DeleteFile(this.Server.MapPath("~/")+image1);
                        String image2=sql数据读取Reader_["article_image2"].ToString().Trim();
                        System_object.DeleteFile(this.Server.MapPath("~/")+image2);
                        this.imageid=  sql数据读取Reader_["imageid"].ToString().Trim();
                        // The static page is named after the id, so id 42 removes
                        // ~/html/article_42.html.
                        System_object.DeleteFile(this.Server.MapPath("~/html/")+"article_"+articleid+".html");  
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                    
                    // This is skipped when no row matched or the row has no imageid. Several
                    // Lt_upload_image rows can share one imageid, and the file of each one is
                    // deleted.
                    if (!string.IsNullOrEmpty(imageid)) {
                    Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand(("select * from Lt_upload_image where imageid="+imageid+""), this.Conn_);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read()){
                       System_object.DeleteFile(this.Server.MapPath("~/")+ sql数据读取Reader_["image_path"].ToString().Trim());
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                    }
                    
                    
                    Conn_.Close();
                    this.Conn_ = null; 
					
					// The delete runs even if the select found no row; classid is then null, and
					// the redirect below gets an empty classid.
					Conn_class.执行sql语句("delete from Lt_article_data where articleid="+articleid+"");
                    System.Threading.Thread.Sleep(1000);
                    
                    Response.Redirect("article_list.aspx?classid="+classid+"");
                }
                else {
                    Response.Redirect("article_cls.aspx");
                }
            }
        }
        

        /// <summary>
        /// Returns true only when the admin login session value converts to a non-empty string; the
        /// other admin pages here repeat the same check.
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
