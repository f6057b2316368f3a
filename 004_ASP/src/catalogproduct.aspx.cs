/*
 * Builds, on the first request from a logged-in admin, an HTML listing of every catalog and its
 * classes, and puts it in Class_Label. Page_Load checks the Adm_LantLoginID session value first.
 * It then loads the page's word array, and only after that calls showInfoClass, which needs
 * pageWords indexes 1 to 8. showInfoClass nests three readers: catalogs, then each catalog's
 * top-level classes (parentid 0), then each top-level class's direct children. Each reader has its
 * own connection, because an open SqlDataReader keeps its connection busy. Classes below the
 * second level are never queried.
 */
using System;
using System.Data.SqlClient;

public partial class admin_catalogproduct : System.Web.UI.Page
{
	//引入站务处理公共类
	ConnClass Conn_class=new ConnClass();
	SysClass System_object=new SysClass();

	//本页特别声明的较为重要的变量
	public string[] pageWords;
	/// <summary>
	/// These connection, command and reader fields are used only inside showInfoClass, for the
	/// class and child-class queries, and it sets the connections back to null after each pass.
	/// </summary>
	public SqlConnection Conn;
	public SqlConnection Conn_;
	public SqlCommand Lt_SqlCommand;
	public SqlCommand Lt_SqlCommand_;
	public SqlDataReader sql数据读取Reader;
	public SqlDataReader sql数据读取Reader_;
	/// <summary>
	/// showInfoClass declares its own local classid, which hides this field inside that method.
	/// </summary>
	public string classid;
	public string Array_infomation_images;

	/// <summary>
	/// 页面初始化。
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_Load(object sender, EventArgs e)
	{
		// The login check runs before anything else; Response.Redirect(string) ends the response,
		// so a visitor without a session login ID gets none of the page below.
		if (checkedUlogin()==false)
		{
			Response.Redirect("login.aspx");
		}
		//引入当前页语言包
		pageWords=System_object.PageWords(9,"catalogproduct.aspx",Server.MapPath("~/admin/xml/catalogproduct.xml"));
		//检测语言包数组
		if(pageWords==null)
		{
			// Every heading and link text below indexes into pageWords, so the page cannot render
			// without it.
			Response.Redirect("../message.aspx?err=pagecfg");
		}
		// The listing is built only on the first request; on postbacks Class_Label keeps the text
		// that view state restores.
		if(!Page.IsPostBack)
		{
			showInfoClass();
			Copy_right_html.Text=System_object.Authour();
		}
	}
	
	/// <summary>
	/// 获取类别过程。
	/// </summary>
	protected void showInfoClass()
	{
		// classTable collects the markup for all catalogs: one table per catalog, each followed by
		// a <br />.
		string classTable="";
		string classid="";
		SqlConnection Conn_1;
		// The outer connection and reader stay open for the whole loop, and the inner ones are
		// opened in turn, so 3 catalogs with 4 top-level classes each open 1 + 3 + 12 = 16
		// connections.
		Conn_1=new SqlConnection(Conn_class.Return_Conn());
		Conn_1.Open();
		SqlCommand  Lt_SqlCommand_1=new SqlCommand("select * from Lt_catalog"+" "+" order by catalog_order ASC",Conn_1);
		SqlDataReader sql数据读取Reader_1;
		sql数据读取Reader_1=Lt_SqlCommand_1.ExecuteReader();
		while(sql数据读取Reader_1.Read())
		{
			Conn=new SqlConnection(Conn_class.Return_Conn());
			Conn.Open();
			// Selects only the top-level classes (parentid=0) of the current catalog, in
			// class_order.
			Lt_SqlCommand=new SqlCommand("select * from Lt_catalog_class where catalogid"+"="+sql数据读取Reader_1["catalogid"].ToString().Trim()+" "+" and parentid=0"+" order by class_order ASC",Conn);
			sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
			classTable+="<table width=\"98%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
			// In the header row, pageWords[1] is the first column and the catalog's own name fills
			// the second column; pageWords[2] to [5] head the remaining columns.
			classTable+="<tr bgcolor=\"#E8F1FF\"><td width=\"10%\" height=\"30\" align=\"center\">&nbsp;"+pageWords[1]+"</td><td width=\"16%\" align=\"center\">&nbsp;"+sql数据读取Reader_1["catalog_name"].ToString().Trim()+"</td><td width=\"16%\" align=\"center\">&nbsp;"+pageWords[2]+"</td><td width=\"16%\" align=\"center\">&nbsp;"+pageWords[3]+"</td><td width=\"16%\" align=\"center\">&nbsp;"+pageWords[4]+"</td><td width=\"22%\" align=\"center\">&nbsp;"+pageWords[5]+"</td></tr>";
			//一级节点循环部分
			while(sql数据读取Reader.Read())
			{
				// This top-level classid is kept because the child query below uses it as the
				// parentid.
				classid=sql数据读取Reader["classid"].ToString().Trim();
				classTable+="<tr bgcolor=\"#f6f6f6\">";
				classTable+="<td width=\"10%\" height=\"30\" align=\"center\">&nbsp;"+sql数据读取Reader["classid"].ToString().Trim()+"</td>";
				// The class name links to classlist.aspx with both the catalog and class IDs, and
				// its title wraps the name between pageWords[6] and pageWords[7].
				classTable+="<td width=\"16%\" align=\"center\">&nbsp;<a href=\"classlist.aspx?catalogid="+sql数据读取Reader_1["catalogid"].ToString().Trim()+"&classid="+sql数据读取Reader["classid"].ToString().Trim()+"\" title=\""+pageWords[6]+" "+sql数据读取Reader["class_name"].ToString().Trim()+" "+pageWords[7]+"\">"+sql数据读取Reader["class_name"].ToString().Trim()+"</a></td>";
				classTable+="<td width=\"16%\" align=\"center\">&nbsp;"+sql数据读取Reader["class_order"].ToString().Trim()+"</td>";
				classTable+="<td width=\"16%\" align=\"center\">&nbsp;"+sql数据读取Reader["file_name"].ToString().Trim()+"</td>";
				classTable+="<td width=\"22%\" align=\"center\">&nbsp;<a href=\""+sql数据读取Reader["file_url"].ToString().Trim()+"\" target=\"_blank\">"+sql数据读取Reader["file_url"].ToString().Trim()+"</a></td>";
				// The upload link passes the class ID under the name cd, not classid.
				classTable+="<td width=\"16%\" align=\"center\">&nbsp;<a href=\"proupload.aspx?catalogid="+sql数据读取Reader_1["catalogid"].ToString().Trim()+"&cd="+sql数据读取Reader["classid"].ToString().Trim()+"\">"+pageWords[8]+"</a></td>";
				classTable+="</tr>";
				//二级节点循环部分
				Conn_=new SqlConnection(Conn_class.Return_Conn());
				Conn_.Open();
				// Selects the direct children of the current top-level class within the same
				// catalog; their own children are not fetched.
				Lt_SqlCommand_=new SqlCommand("select * from Lt_catalog_class where catalogid"+"="+sql数据读取Reader_1["catalogid"].ToString().Trim()+" "+" and parentid="+classid+" order by class_order ASC",Conn_);
				sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
				while(sql数据读取Reader_.Read())
				{
					// Child rows use the header's shade #E8F1FF and top-level rows use #f6f6f6, so
					// the two levels can be told apart.
					classTable+="<tr bgcolor=\"#E8F1FF\">";
					classTable+="<td width=\"10%\" height=\"30\" align=\"center\">&nbsp;"+sql数据读取Reader_["classid"].ToString().Trim()+"</td>";
					classTable+="<td width=\"16%\" align=\"center\">&nbsp;<a href=\"classlist.aspx?catalogid="+sql数据读取Reader_1["catalogid"].ToString().Trim()+"&classid="+sql数据读取Reader_["classid"].ToString().Trim()+"\" title=\""+pageWords[6]+" "+sql数据读取Reader_["class_name"].ToString().Trim()+" "+pageWords[7]+"\">"+sql数据读取Reader_["class_name"].ToString().Trim()+"</a></td>";
					classTable+="<td width=\"16%\" align=\"center\">&nbsp;"+sql数据读取Reader_["class_order"].ToString().Trim()+"</td>";
					classTable+="<td width=\"16%\" align=\"center\">&nbsp;"+sql数据读取Reader_["file_name"].ToString().Trim()+"</td>";
					classTable+="<td width=\"22%\" align=\"center\">&nbsp;<a href=\""+sql数据读取Reader_["file_url"].ToString().Trim()+"\" target=\"_blank\">"+sql数据读取Reader_["file_url"].ToString().Trim()+"</a></td>";
					classTable+="<td width=\"16%\" align=\"center\">&nbsp;<a href=\"proupload.aspx?catalogid="+sql数据读取Reader_1["catalogid"].ToString().Trim()+"&cd="+sql数据读取Reader_["classid"].ToString().Trim()+"\">"+pageWords[8]+"</a></td>";
					classTable+="</tr>";
				}
				//结束类别循环
				sql数据读取Reader_.Close();
				// The child reader and connection are released before the next top-level row opens
				// a new one.
				Lt_SqlCommand_.Dispose();
				Conn_.Close();
				Conn_=null;
			}
			//到这里结束显示子类别
			sql数据读取Reader.Close();
			Lt_SqlCommand.Dispose();
			//到这里关闭子类别循环
			classTable+="</table><br />";
			// The catalog-level connection is closed only after its table markup has been
			// finished.
			Conn.Close();
			Conn=null;
		}
		sql数据读取Reader_1.Close();
		Lt_SqlCommand_1.Dispose();
		Conn_1.Close();
		Conn_1=null;
		// If Lt_catalog has no rows, the label is set to an empty string.
		Class_Label.Text=classTable;
	}
	
	/// <summary>
	/// 判断用户是否登录
	/// </summary>
	/// <returns></returns>
	protected bool checkedUlogin()
	{
		// Convert.ToString turns a missing session entry into an empty string, so a missing value
		// and an empty value both return false.
		bool myB=false;
		if(Convert.ToString(Session["Adm_LantLoginID"])==null || Convert.ToString(Session["Adm_LantLoginID"])=="")
		{
			myB=false;
		}
		else
		{
			myB=true;
		}
		return myB;
	}
}
