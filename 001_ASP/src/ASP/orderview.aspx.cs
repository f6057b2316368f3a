/*
 * Shows one order, read-only, to a logged-in administrator. The id from the query string selects a
 * row in Lt_orders_data through a command parameter. The row's columns are copied into Literal
 * controls, with the customer-entered fields HTML-encoded first. Button1 only returns to the order
 * list, and the order is loaded only on the first GET.
 */
namespace ASP {
    using System;
    using System.Data.SqlClient;
    using System.Web.UI;
    
    
    public class admin_orderview : System.Web.UI.Page {
        
        /// <summary>
        /// sessionid 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal sessionid;
        
        /// <summary>
        /// total_price 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal total_price;
        
        /// <summary>
        /// user_name 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal user_name;
        
        /// <summary>
        /// user_telephone 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal user_telephone;
        
        /// <summary>
        /// user_address 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal user_address;
        
        /// <summary>
        /// user_zipcode 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal user_zipcode;
        
        /// <summary>
        /// user_email 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal user_email;
        
        /// <summary>
        /// order_time 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal order_time;
        
        /// <summary>
        /// user_remark 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal user_remark;
        
        /// <summary>
        /// Button1 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button Button1;
        
        /// <summary>
        /// form1 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// These are opened, used and closed inside Page_Load, and Conn_ is set to null afterwards.
        /// </summary>
        public SqlConnection Conn_;
        public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
        public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;

        /// <summary>
        /// Loaded from orderview.xml on every request, postbacks included.
        /// </summary>
        public string[] pageWords;
        private ConnClass Conn_class = new ConnClass();
        private SysClass System_object = new SysClass();

        protected void Page_Load(object sender, System.EventArgs e) {
            if (!(this.checkedUlogin())) {
                Response.Redirect("login.aspx");
            }

            // A null result from PageWords sends the user to the config error message;
            // Response.Redirect ends the request there.
            pageWords = System_object.PageWords(10, "orderview.aspx", Server.MapPath("~/admin/xml/orderview.xml"));
            if (pageWords == null)
            {
                Response.Redirect("message.aspx?err=pagecfg"); 
            }

            if (!(Page.IsPostBack)) {
                // A missing or empty id sends the user to the site root, not to the order list.
                if ((Request.QueryString["id"] == "") || (Request.QueryString["id"] == null)) {
                    Response.Redirect("~/");
                }
                else {
                    // The raw query value is passed only as the @orderid parameter value and is
                    // never joined into the SQL text; no integer check is applied to it.
                    string orderid = Request.QueryString["id"].ToString();
                    this.Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                    Conn_.Open();
                    this.Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_orders_data where orderid=@orderid", this.Conn_);
                    this.Lt_SqlCommand_.Parameters.AddWithValue("@orderid", orderid);
                    this.sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    // When no order matches, none of the Literal controls is set.
                    if (sql数据读取Reader_.Read()) {
                        // A Literal outputs its Text as given unless its Mode says otherwise. That
                        // is why the five customer fields are HTML-encoded here, while sessionid,
                        // total_price and order_time are written as stored.
                        sessionid.Text = sql数据读取Reader_["sessionid"].ToString().Trim();
                        total_price.Text = sql数据读取Reader_["total_price"].ToString().Trim();
                        user_name.Text = System.Web.HttpUtility.HtmlEncode(sql数据读取Reader_["user_name"].ToString().Trim());
                        user_telephone.Text = System.Web.HttpUtility.HtmlEncode(sql数据读取Reader_["user_telephone"].ToString().Trim());
                        user_address.Text = System.Web.HttpUtility.HtmlEncode(sql数据读取Reader_["user_address"].ToString().Trim());
                        user_zipcode.Text = System.Web.HttpUtility.HtmlEncode(sql数据读取Reader_["user_zipcode"].ToString().Trim());
                        user_email.Text = System.Web.HttpUtility.HtmlEncode(sql数据读取Reader_["user_email"].ToString().Trim());
                        user_remark.Text = System.Web.HttpUtility.HtmlEncode(sql数据读取Reader_["user_remark"].ToString().Trim());
                        order_time.Text = sql数据读取Reader_["order_time"].ToString().Trim();
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                    Conn_.Close();
                    this.Conn_ = null;
                }
            }
        }

        /// <summary>
        /// Does no processing and only navigates back to orderslist.aspx.
        /// </summary>
        protected void Button1_Click(object sender, System.EventArgs e) {
            Response.Redirect("orderslist.aspx");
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
