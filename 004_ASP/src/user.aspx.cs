/*
 * Shows one member's profile from Lt_user_center to a signed-in admin, chosen by the id query
 * value. A missing or empty id sends the request to right.aspx. Otherwise Page_Load reads the row
 * once and fills the labels, and leaves them unchanged when no row matches.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_user : System.Web.UI.Page
{
	private ConnClass Conn_class=new ConnClass();
	private SysClass System_object=new SysClass();
	 public string[] pageWords;
	 public SqlConnection Conn;
	 public SqlConnection Conn_;
	 public SqlCommand Lt_SqlCommand;
	 public SqlCommand Lt_SqlCommand_;
	 public SqlDataReader sql数据读取Reader;
	 public SqlDataReader sql数据读取Reader_;
    protected void Page_Load(object sender, EventArgs e)
    {
		if(!checkedUlogin())
		{
			Response.Redirect("login.aspx");
		}
		pageWords=System_object.PageWords(10,"user.aspx",Server.MapPath("~/admin/xml/user.xml"));
		if(pageWords==null)
		{
			  Response.Redirect("message.aspx?err=pagecfg");
		}
		if(!this.IsPostBack)
		{
			if(Request.QueryString["id"]=="" || Request.QueryString["id"]==null)
			{
				Response.Redirect("right.aspx");
				return;
			}
			string userid=System_object.Check_Integer(Request.QueryString["id"].ToString());
			Conn_=new SqlConnection(Conn_class.Return_Conn());
			Conn_.Open();
			Lt_SqlCommand_=new SqlCommand("select * from Lt_user_center where userid="+userid+"",Conn_);
			sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
			if(sql数据读取Reader_.Read())
			{
				// Text fields are HTML-encoded before they go into the labels.
				user_name.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["user_name"].ToString().Trim());
				user_telephone.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["user_telephone"].ToString().Trim());
				user_email.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["user_email"].ToString().Trim());
				user_qq.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["user_qq"].ToString().Trim());
				user_http.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["user_http"].ToString().Trim());
				// Decoding before encoding stops stored entities from being encoded twice: "&amp;"
				// becomes "&" and then "&amp;" again, not "&amp;amp;".
				user_remark.Text=HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(sql数据读取Reader_["user_remark"].ToString().Trim()));
				string user_photo_=sql数据读取Reader_["user_photo"].ToString().Trim();
				// The image tag is written only when a photo path is stored, and the path is
				// attribute-encoded inside src.
				if(user_photo_!="" && user_photo_!=null)
				{
					user_photo.Text="<img src=\""+HttpUtility.HtmlAttributeEncode(user_photo_)+"\" width=\"120\" />";
				}
				// The registration and last-login times are written without encoding.
				user_regtime.Text=sql数据读取Reader_["user_regtime"].ToString().Trim();
				user_lastlogin.Text=sql数据读取Reader_["user_lastlogin"].ToString().Trim();
			}
			sql数据读取Reader_.Close();
			Lt_SqlCommand_.Dispose();
			Conn_.Close();
			Conn_=null;
		}

    }
        protected bool checkedUlogin()
        {
               bool flag = false;
               // Returns true only when the admin login session entry converts to a non-empty
               // string.
               if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
               {
                      flag = false;
               }
               else
               {
                      flag = true;
               }
               return flag;
        }
}
