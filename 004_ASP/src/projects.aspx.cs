/*
 * Admin page that lists rows of Lt_object_code as an HTML table, 15 per page, with paging links.
 * Page_Load checks for an admin session and loads the label text into pageWords. On the first
 * request only, it counts the rows, works out the page count and reads the requested page from the
 * query string. While the connection is still open, it builds the table and pager HTML.
 * Second_DataBind depends on Page_Load having opened Conn, loaded pageWords and set PageSize
 * first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_projects : System.Web.UI.Page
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
	 /// <summary>
	 /// Set in Page_Load on the first request and read by Second_DataBind; they keep their values
	 /// only for the current request.
	 /// </summary>
	 public int PageCount;
	 public int RecordCount;
	 public int PageSize;
	 public int Current_Page;
	 public int current_view_page;
    protected void Page_Load(object sender, EventArgs e)
    {
		// Response.Redirect ends the response by default, so an unauthenticated request never
		// reaches the page-word loading or the database.
		if(!checkedUlogin())
		{
			Response.Redirect("login.aspx");
		}
		// Entries 1 to 6 become the column headings and the delete link text in Second_DataBind,
		// so a null result must redirect before any use.
		pageWords=System_object.PageWords(8,"projectlist.aspx",Server.MapPath("~/admin/xml/projectlist.xml"));
		if(pageWords==null)
		{
			  Response.Redirect("message.aspx?err=pagecfg");
		}
		if(!this.IsPostBack)
		{
			PageSize=15;
			current_view_page=1;
			Conn=new SqlConnection(Conn_class.Return_Conn());
			Conn.Open();
			try
			{
			SqlCommand Conn_com=new SqlCommand("select count(codeid) as totalNo from Lt_object_code",Conn);
			SqlDataReader Conn_com_read=Conn_com.ExecuteReader();
			if(Conn_com_read.Read())
			{
				RecordCount=int.Parse(Conn_com_read["totalNo"].ToString());
			}
			else
			{
				RecordCount=0;
			}
			Conn_com_read.Close();
			Conn_com.Dispose();
			// Rounds up to whole pages: 31 records give 31/15+1 = 3 pages, while 30 records give
			// exactly 2.
			if(RecordCount%PageSize==0)
			{
				PageCount=RecordCount/PageSize;
			}
			else
			{
				PageCount=RecordCount/PageSize+1;
			}
            // The page value is used only when Check_Integer does not return "0"; otherwise the
            // first page is shown.
            if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"])!="0")                { current_view_page = Convert.ToInt32(Request.QueryString["page"]); }
			// With no records PageCount is 0, so even page 1 is past the end and the request is
			// redirected.
			if(PageCount<current_view_page)
			{
				Response.Redirect("right.aspx");
			}
			// Called inside the try block so that Conn is still open; the finally block closes it
			// afterwards.
			LiteralPageText.Text=Second_DataBind(current_view_page);
			page_links.Text=Conn_class.BuildPager(RecordCount,PageCount,current_view_page,PageSize,"projects.aspx?","pre","next");
			}
			finally
			{
				Conn.Close();
			}
			Conn=null;
		}
    }
	protected string Second_DataBind(int current_page_)
	{
		string strRecords=null;
		// The stored procedure does the paging from the page number, page size, table name, key
		// column and an empty filter.
		SqlDataAdapter DataBind_com=new SqlDataAdapter("prodcu_PageList",Conn);
		DataBind_com.SelectCommand.CommandType=CommandType.StoredProcedure;
		DataBind_com.SelectCommand.Parameters.AddWithValue("@PageNo",current_page_);
		DataBind_com.SelectCommand.Parameters.AddWithValue("@PageSize",PageSize);
		DataBind_com.SelectCommand.Parameters.AddWithValue("@TbName","Lt_object_code");
		DataBind_com.SelectCommand.Parameters.AddWithValue("@Tbid","codeid");
		DataBind_com.SelectCommand.Parameters.AddWithValue("@Where","");
		DataSet ds=new DataSet();
		DataBind_com.Fill(ds);
		if(ds!=null)
		{
        strRecords += "<table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        strRecords += "<tr bgcolor=\"#f6f6f6\">";
		strRecords +="<td width=\"35%\" height=\"30\"><div align=\"left\">"+pageWords[1]+" </div></td>\r";
		strRecords +="<td width=\"10%\"><div align=\"center\">"+pageWords[2]+"</div></td>\r";
		strRecords +="<td width=\"10%\"><div align=\"center\">"+pageWords[3]+"</div></td>\r";
		strRecords +="<td width=\"10%\"><div align=\"center\">"+pageWords[4]+"</div></td>\r";
		strRecords +="<td width=\"15%\"><div align=\"center\">"+pageWords[5]+"</div></td>\r";
		strRecords +="<td width=\"10%\"><div align=\"center\">&nbsp;</div></td>\r";
		strRecords +="<td width=\"10%\"><div align=\"center\">&nbsp;</div></td>\r";

        strRecords += "</tr>\r";
		// Titles and user names are HTML-encoded before they go into the markup.
		for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
		{
        		DataRow dr = ds.Tables[0].Rows[i];
				strRecords += "<tr bgcolor=\"#E8F1FF\">\r";

				strRecords +="<td width=\"35%\" height=\"30\"><div align=\"left\"><a href=\"projectview.aspx?id="+dr["codeid"].ToString().Trim()+"\">"+HttpUtility.HtmlEncode(dr["code_title"].ToString().Trim())+"</a></div></td>\r";
				strRecords +="<td width=\"10%\"><div align=\"center\">"+dr["code_time"].ToString().Trim()+"</div></td>\r";
				strRecords +="<td width=\"10%\"><div align=\"center\">￥"+dr["code_money"].ToString().Trim()+"</div></td>\r";
				strRecords +="<td width=\"10%\"><div align=\"center\"><a href=\"user.aspx?id="+dr["userid"].ToString().Trim()+"\">"+HttpUtility.HtmlEncode(dr["user_name"].ToString().Trim())+"</a></div></td>\r";
				strRecords +="<td width=\"15%\"><div align=\"center\">"+dr["code_now"].ToString().Trim()+"</div></td>\r";
				// A code_confirm of "0" shows a red link carrying cfg=1. Any other value shows a
				// blue link carrying cfg=0, so each link switches the record to the other state.
				if(dr["code_confirm"].ToString().Trim()=="0")
				{
					strRecords +="<td width=\"10%\"><div align=\"center\">&nbsp;<a href=\"doinfo.aspx?id="+dr["codeid"].ToString().Trim()+"&cfg=1&action=cfgcode&token="+System_object.DeleteToken("doinfo_token")+"\"><font color=\"#ff0000\">未处理</font></a></div></td>\r";
				}
				else
				{
					strRecords +="<td width=\"10%\"><div align=\"center\">&nbsp;<a href=\"doinfo.aspx?id="+dr["codeid"].ToString().Trim()+"&cfg=0&action=cfgcode&token="+System_object.DeleteToken("doinfo_token")+"\"><font color=\"#0000cc\">已处理</font></a></div></td>\r";
				}
				// The delete link passes the record's code_file value as fp, along with a fresh
				// doinfo_token.
				strRecords +="<td width=\"10%\"><div align=\"center\"><a href=\"doinfo.aspx?id="+dr["codeid"].ToString().Trim()+"&action=delobcode&token="+System_object.DeleteToken("doinfo_token")+"&fp="+dr["code_file"].ToString().Trim()+"\">"+pageWords[6]+"</a></div></td>\r";
				strRecords += "</tr>\r";
        } 
        strRecords += "</table>\r";
		}
		return strRecords;
		
	}
        protected bool checkedUlogin()
        {
               bool flag = false;
               // Convert.ToString returns an empty string for a null session value, so a missing
               // login ID and an empty one both count as not logged in.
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
