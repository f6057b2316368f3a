/*
 * Lists the guest messages in Lt_user_say, 15 per page, and deletes a message when the query
 * string carries id and action=del. Page_Load handles the delete first and redirects afterwards.
 * Otherwise it counts the rows, works out the page count and the current page, and calls
 * Second_DataBind. Second_DataBind fills a DataSet through the stored procedure prodcu_PageList
 * and returns the table markup. It uses the Conn field that Page_Load opens and closes around the
 * call, so Conn must be assigned before it runs. Conn_class.BuildPager supplies the page links.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Web;

public partial class admin_guestwords : System.Web.UI.Page
{
	//引入站务处理公共类
	ConnClass Conn_class=new ConnClass();
	SysClass System_object=new SysClass();

	//本页特别声明的较为重要的变量
	public string[] pageWords;
	/// <summary>
	/// Conn is shared: Page_Load opens it and Second_DataBind reads through it.
	/// </summary>
	public SqlConnection Conn;
	public SqlConnection Conn_;
	public SqlCommand Lt_SqlCommand;
	public SqlCommand Lt_SqlCommand_;
	public SqlDataReader sql数据读取Reader;
	public SqlDataReader sql数据读取Reader_;
	/// <summary>
	/// Page_Load sets RecordCount, PageSize, PageCount and current_view_page, and Second_DataBind
	/// reads PageSize.
	/// </summary>
	public int PageCount;
	public int RecordCount;
	public int PageSize;
	public int Current_Page;
	public int current_view_page;
	public string sayid;

	/// <summary>
	/// 页面初始化。
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (checkedUlogin()==false)
		{
			// Response.Redirect ends the response here, so nothing below runs without a session
			// login ID.
			Response.Redirect("login.aspx");
		}
		//引入当前页语言包
		pageWords=System_object.PageWords(10,"guestwords.aspx",Server.MapPath("~/admin/xml/guestwords.xml"));
		//检测语言包数组
		if(pageWords==null)
		{
			Response.Redirect("message.aspx?err=pagecfg");
		}
		if(!Page.IsPostBack)
		{
			//属于删除操作
			if(Request.QueryString["id"]!="" && Request.QueryString["id"]!=null)
			{
				sayid=System_object.Check_Integer(Request.QueryString["id"].ToString());
				// Unless action is exactly "del", an id alone falls through to the normal listing.
				if(Request.QueryString["action"]!="" && Request.QueryString["action"]=="del")
				{
					Conn=new SqlConnection(Conn_class.Return_Conn());
					Conn.Open();
					// The row is read before it is deleted, to get say_file, so the attached file
					// under ~/public/files/ is removed while its name is still known; if no row
					// matches, no file is touched.
					Lt_SqlCommand=new SqlCommand("select * from Lt_user_say where id="+sayid+"",Conn);
					sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
					if(sql数据读取Reader.Read())
					{
						//删除相应文件
						System_object.DeleteFile(Server.MapPath("~/public/files/")+sql数据读取Reader["say_file"].ToString().Trim());
					}
					sql数据读取Reader.Close();
					Lt_SqlCommand.Dispose();
					Conn.Close();
					Conn=null;
					// The delete goes through Conn_class after the reader and connection above are
					// closed.
					Conn_class.执行sql语句("delete from Lt_user_say where id="+sayid+"");
					Thread.Sleep(500);
					// Redirecting to the bare page URL drops id and action, so the list that
					// follows has no delete parameters.
					Response.Redirect("guestwords.aspx");
				}
			}
			//属于备份数据操作等
			PageSize=15; //每页显示的记录
			current_view_page=1;
			Conn=new SqlConnection(Conn_class.Return_Conn());
			Conn.Open();
			SqlCommand myCommand=new SqlCommand("select count(id) as totalNo from Lt_user_say",Conn);
			SqlDataReader rd=myCommand.ExecuteReader();
			if(rd.Read())
			{
				//得到记录数
				RecordCount=int.Parse(rd["totalNo"].ToString());
			}
			else
			{
				RecordCount=0;
			}
			rd.Close();
			myCommand.Dispose();
			//得到页数
			if(RecordCount%PageSize==0)
			{
				PageCount=RecordCount/PageSize;
			}
			else
			{
				PageCount=RecordCount/PageSize+1;
			}
			//得到当前页
			//如果Request.QueryString页号不为空获取页号
			if(Request.QueryString["page"]!=null && System_object.Check_Integer(Request.QueryString["page"])!="0")
			{
				current_view_page=Convert.ToInt32(Request.QueryString["page"]);
			}

			//表示分页当前页号超过总页数，即返回
			if(PageCount<current_view_page)
			{
				Conn.Close();
				Conn=null;
				Response.Redirect("right.aspx");
			}

			//到此开始进行显示当前记录
			LiteralPageText.Text=Second_DataBind(current_view_page);
			// BuildPager receives the totals, the current page and size, a base URL ending in "?",
			// and the labels for the previous and next links.
			page_links.Text=Conn_class.BuildPager(RecordCount,PageCount,current_view_page,PageSize,"guestwords.aspx?","Pre","Next");
			Conn.Close();
			Conn=null;
		}

	}
	
	/// <summary>
	/// 第二次传页过程。
	/// </summary>
	/// <param name="current_page_"></param>
	/// <returns></returns>
	protected string Second_DataBind(int current_page_)
	{
		// myPageText starts as null; concatenating with null acts as an empty string, so the first
		// += works.
		string myPageText=null;
		
		// The adapter uses the shared Conn field opened by Page_Load.
		SqlDataAdapter cmd=new SqlDataAdapter("prodcu_PageList",Conn);
		cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
		// The procedure receives the page number, page size, table name, key column and an empty
		// filter.
		cmd.SelectCommand.Parameters.AddWithValue("@PageNo",current_page_);
		cmd.SelectCommand.Parameters.AddWithValue("@PageSize",PageSize);
		cmd.SelectCommand.Parameters.AddWithValue("@TbName","Lt_user_say");
		cmd.SelectCommand.Parameters.AddWithValue("@Tbid","id");
		cmd.SelectCommand.Parameters.AddWithValue("@Where","");
		DataSet myds=new DataSet();
		cmd.Fill(myds); //sql 联系完毕
		//确定载入数据
		if(myds!=null)
		{
			//输出表头
			myPageText+="<table width=\"95%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
			myPageText+="<tr bgcolor=\"#f6f6f6\">";
			myPageText+="<td width=\"40%\" height=\"30\"><div align=\"center\">"+pageWords[1]+" </div></td>\r";
			myPageText+="<td width=\"15%\"><div align=\"center\">"+pageWords[2]+"</div></td>\r";
			myPageText+="<td width=\"15%\"><div align=\"center\">"+pageWords[3]+"</div></td>\r";
			myPageText+="<td width=\"10%\"><div align=\"center\">"+pageWords[4]+"</div></td>\r";
			myPageText+="<td width=\"10%\"><div align=\"center\">"+pageWords[5]+"</div></td>\r";
			myPageText+="<td width=\"10%\"><div align=\"center\">&nbsp;</div></td>\r";
			myPageText+="</tr>\r";
			// Only the first returned table is read.
			int t=myds.Tables[0].Rows.Count;
			for(int i=0;i<t;i++)
			{
				DataRow dr=myds.Tables[0].Rows[i];
				//输出详细列表
				myPageText+="<tr bgcolor=\"#E8F1FF\">\r";
// The id is URL-encoded into the view link, and the title, user, telephone and time are
// HTML-encoded before being written.
myPageText+="<td width=\"40%\" height=\"30\"><div align=\"left\"><a href=\"wordview.aspx?id="+HttpUtility.UrlEncode(dr["id"].ToString().Trim())+"\">"+HttpUtility.HtmlEncode(dr["say_title"].ToString().Trim())+"</a></div></td>\r";
myPageText+="<td width=\"15%\"><div align=\"center\">"+HttpUtility.HtmlEncode(dr["say_user"].ToString().Trim())+"</div></td>\r";
myPageText+="<td width=\"15%\"><div align=\"center\">"+HttpUtility.HtmlEncode(dr["say_telephone"].ToString().Trim())+"</div></td>\r";
// A message with an attachment gets a link under /public/files/, with the name attribute-encoded
// in the href; without one the cell stays empty.
if(dr["say_file"].ToString().Trim()!="")
{
	myPageText+="<td width=\"10%\"><div align=\"center\"><a href=\"/public/files/"+HttpUtility.HtmlAttributeEncode(dr["say_file"].ToString().Trim())+"\" target=\"_blank\">"+HttpUtility.HtmlEncode(dr["say_file"].ToString().Trim())+"</a></div></td>\r";
}
else
{
	myPageText+="<td width=\"10%\"><div align=\"center\">"+HttpUtility.HtmlEncode(dr["say_file"].ToString().Trim())+"</div></td>\r";
}
myPageText+="<td width=\"10%\"><div align=\"center\">"+HttpUtility.HtmlEncode(dr["say_time"].ToString().Trim())+"</div></td>\r";
// The delete link returns to this page with id and action=del, which is the branch handled at the
// top of Page_Load.
myPageText+="<td width=\"10%\"><div align=\"center\"><a href=\"guestwords.aspx?id="+HttpUtility.UrlEncode(dr["id"].ToString().Trim())+"&action=del\">"+pageWords[7]+"</a></div></td>\r";
				myPageText+="</tr>\r";
			}
			myPageText+="</table>\r";
		}
		return myPageText;
	}
	
	/// <summary>
	/// 判断用户是否登录
	/// </summary>
	/// <returns></returns>
	protected bool checkedUlogin()
	{
		// A missing session entry becomes an empty string through Convert.ToString, so both
		// missing and empty values return false.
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
