/*
 * Lists the administrator accounts whose groupid is 0 and lets a signed-in admin edit, add or
 * delete them. A GET request builds the account table through showUser. A userid in the query
 * string then either deletes that row and reloads the page, or loads the account name through
 * showUserDedail, which also stores the id in HiddenField1. On postback, Button1_Click reads
 * HiddenField1 to choose between an update and an insert, passes the statement to SaveAccount with
 * parameters, and then rebuilds the table. Page labels come from pageWords, which is loaded from
 * an XML file on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_adminuser : System.Web.UI.Page
{
	private ConnClass Conn_class=new ConnClass();
	private SysClass System_object=new SysClass();
	 public string[] pageWords;
	 /// <summary>
	 /// showUser and showUserDedail both use this field. Each one opens its own connection here,
	 /// closes it and sets the field back to null, so the two never hold it at the same time.
	 /// </summary>
	 public SqlConnection Conn;
	 public SqlConnection Conn_;
	 public SqlCommand Lt_SqlCommand;
	 public SqlCommand Lt_SqlCommand_;
	 public SqlDataReader sql数据读取Reader;
	 public SqlDataReader sql数据读取Reader_;
	public string userid;
    protected void Page_Load(object sender, EventArgs e)
    {
		if(!checkedUlogin())
		{
			// By default Response.Redirect ends the response, so nothing below runs for a visitor
			// without a login session.
			Response.Redirect("login.aspx");
		}
		// The code below uses pageWords indices 1, 2, 5, 6, 7 and 8. A null result sends the user
		// to the page-configuration error message.
		pageWords=System_object.PageWords(9,"adminuser.aspx",Server.MapPath("~/admin/xml/adminuser.xml"));
		if(pageWords==null)
		{
			  Response.Redirect("message.aspx?err=pagecfg");
		}
		if(!this.IsPostBack)
		{
			showUser();
			if(Request.QueryString["userid"]!="" && Request.QueryString["userid"]!=null)
			{
				userid=System_object.Check_Integer(Request.QueryString["userid"].ToString());
				// Deleting needs both a userid and action=del. The redirect discards the table
				// that showUser built above, and the reloaded page lists the remaining accounts.
				if(Request.QueryString["action"]!="" && Request.QueryString["action"]=="del" )
				{
					Conn_class.执行sql语句("delete from Lt_administrator where userid="+userid+"");
					System.Threading.Thread.Sleep(500);
					Response.Redirect("adminuser.aspx");
				}
				showUserDedail(userid);
			}
		}
    }
	protected void showUserDedail(string userid)
	{
		// Storing the id in HiddenField1 is what makes Button1_Click update this account instead
		// of inserting a new one.
		HiddenField1.Value=userid;
		Conn=new SqlConnection(Conn_class.Return_Conn());
		Conn.Open();
		Lt_SqlCommand=new SqlCommand("select * from Lt_administrator where userid="+userid+"",Conn);
		sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
		if(sql数据读取Reader.Read())
		{
			user_account.Text=sql数据读取Reader["user_account"].ToString().Trim();
		}
		sql数据读取Reader.Close();
		Lt_SqlCommand.Dispose();
		Conn.Close();
		Conn=null;
	}
	protected void showUser()
	{
		string classcode="";
		Conn=new SqlConnection(Conn_class.Return_Conn());
		Conn.Open();
		Lt_SqlCommand=new SqlCommand("select * from Lt_administrator where groupid=0",Conn);
		sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
		classcode+="<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
		classcode+="<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\" width=\"30%\">&nbsp;"+pageWords[1]+"</td><td align=\"center\" width=\"50%\">&nbsp;"+pageWords[2]+"</td><td align=\"center\" width=\"10%\">&nbsp;</td><td align=\"center\" width=\"10%\">&nbsp;</td></tr>";
		while(sql数据读取Reader.Read())
		{
			string groupid=sql数据读取Reader["groupid"].ToString();
			classcode+="<tr bgcolor=\"#E8F1FF\">";
			classcode+="<td height=\"30\" align=\"center\">&nbsp;"+sql数据读取Reader["user_account"].ToString().Trim()+"</td>";
			// The password column shows eight asterisks followed by the first 16 characters of the
			// stored value.
			classcode+="<td align=\"center\">&nbsp;********"+sql数据读取Reader["user_password"].ToString().Trim().Substring(0,16)+"</td>";
			classcode+="<td align=\"center\">&nbsp;<a href=\"adminuser.aspx?userid="+sql数据读取Reader["userid"].ToString().Trim()+"\">"+pageWords[5]+"</a></td>";
			classcode+="<td align=\"center\">&nbsp;<a href=\"adminuser.aspx?userid="+sql数据读取Reader["userid"].ToString().Trim()+"&action=del\">"+pageWords[6]+"</a></td>";
			classcode+="</tr>";
		}
		sql数据读取Reader.Close();
		Lt_SqlCommand.Dispose();
		classcode+="</table>";
		Conn.Close();
		Conn=null;
		Class_Label.Text=classcode;
	}
    protected void Button1_Click(object sender, EventArgs e)
    {
		string userid=HiddenField1.Value;
		string user_account_=System_object.Pwd_Replace(user_account.Text);
		string user_password_=System_object.Pwd_Replace(user_password.Text);
		// Both fields must be non-blank after Pwd_Replace. Otherwise only the pageWords[8] message
		// is shown and nothing is saved.
		if(user_password_.Trim()!="" && user_account_.Trim()!="")
		{
			// The value returned by Md5 with length 32 is what gets stored, never the typed text.
			user_password_=System_object.Md5(user_password_,32);
			if(userid!="" && userid!=null)
			{
				SaveAccount("update Lt_administrator set user_account=@user_account,user_password=@user_password where userid=@userid",user_account_,user_password_,System_object.Check_Integer(userid));
			}
			else
			{
				// An empty HiddenField1 means no account was loaded, so a new row is inserted. No
				// groupid is set here.
				SaveAccount("insert into Lt_administrator(user_account,user_password) values(@user_account,@user_password)",user_account_,user_password_,null);
			}
			Literal1.Text="<font color=\"#0000ff\">"+pageWords[7]+"</font>";
		}
		else
		{
			Literal1.Text="<font color=\"#ff0000\">"+pageWords[8]+"</font>";
		}
		// The table is rebuilt after the save so the list reflects the changed or added account.
		showUser();
    }
	private void SaveAccount(string sql,string account,string password,string userid)
	{
		using(SqlConnection accountConn=new SqlConnection(Conn_class.Return_Conn()))
		using(SqlCommand accountCmd=new SqlCommand(sql,accountConn))
		{
			accountCmd.Parameters.AddWithValue("@user_account",account);
			accountCmd.Parameters.AddWithValue("@user_password",password);
			if(userid!=null)
			{
				accountCmd.Parameters.AddWithValue("@userid",userid);
			}
			try
			{
				accountConn.Open();
				accountCmd.ExecuteNonQuery();
			}
			catch(SqlException)
			{
			}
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
