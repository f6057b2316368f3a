/*
 * Lists the video records of one class as an admin table, a page at a time, once the admin session
 * check passes. Page_Load requires a classid and counts the matching rows in Lt_video_data. It
 * then works out the page count and the requested page. The shared Conn stays open while
 * Second_DataBind fills one page through the prodcu_PageList procedure and BuildPager writes the
 * page links. A missing classid, an empty class or a page past the last one redirects to
 * video_cls.aspx.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

public partial class admin_video_list : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	ConnClass Conn_class = new ConnClass();
	SysClass System_object = new SysClass();

	/// <summary>
	/// Eight labels from video_list.xml: indexes 1 to 4 are column headings, 5 and 6 are the modify
	/// and delete captions, and 7 is the pager caption.
	/// </summary>
	public string[] pageWords;
	/// <summary>
	/// Opened in Page_Load and used by Second_DataBind; closed and set to null afterwards.
	/// </summary>
	public SqlConnection Conn;
	public SqlConnection Conn_;
	public SqlCommand Lt_SqlCommand;
	public SqlCommand Lt_SqlCommand_;
	public SqlDataReader sql数据读取Reader;
	public SqlDataReader sql数据读取Reader_;

	public int PageCount;
	public int RecordCount;
	public int PageSize;
	public int Current_Page;
	/// <summary>
	/// Requested page; stays 1 unless the page query value is present and Check_Integer does not
	/// return "0".
	/// </summary>
	public int current_view_page;
	public string classid;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Response.Redirect ends the response, so nothing below runs without an admin login.
		if (!checkedUlogin()){Response.Redirect("login.aspx");}
		pageWords= System_object.PageWords(8,"video_list.aspx",Server.MapPath("~/admin/xml/video_list.xml"));
		if(pageWords==null){Response.Redirect("message.aspx?err=pagecfg");}	
		if (!this.Page.IsPostBack)
		{

			if(Request.QueryString["classid"]!=null && Request.QueryString["classid"]!="")
			{
				// The checked classid feeds both the parameterised count and the filter text given
				// to the paging procedure.
				classid=System_object.Check_Integer(Request.QueryString["classid"].ToString());
				PageSize=15;current_view_page=1;
				Conn = new SqlConnection(Conn_class.Return_Conn());
				Conn.Open();
				SqlCommand temp_sqlcommand = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data where classid=@classid",Conn);
				temp_sqlcommand.Parameters.AddWithValue("@classid",(object)classid ?? DBNull.Value);
				SqlDataReader temprs;
				temprs = temp_sqlcommand.ExecuteReader();
				// The count is parsed from text; with no row, the total is 0.
				if(temprs.Read()){RecordCount=int.Parse(temprs["totalNo"].ToString());}else{RecordCount=0;}
				temprs.Close();
				temp_sqlcommand.Dispose();
				// Ceiling division: 16 videos give 16 % 15 = 1, so 1 + 1 = 2 pages; 15 give 1.
				if(RecordCount%PageSize==0){PageCount=(RecordCount/PageSize);}else{PageCount=(RecordCount/PageSize+1);}
				if(Request.QueryString["page"]!=null && System_object.Check_Integer(Request.QueryString["page"])!="0"){current_view_page =Convert.ToInt32(Request.QueryString["page"]);}
				// An empty class gives PageCount 0, below page 1, so it redirects too. Conn is
				// closed first because the redirect ends the response.
				if(PageCount<current_view_page ){Conn.Close();Conn = null;Response.Redirect("video_cls.aspx");}
				// Must run before Conn is closed, since Second_DataBind reads through it.
				LiteralPageText.Text = Second_DataBind(current_view_page);
				BuildPager(RecordCount,current_view_page ,PageSize,classid);
				Conn.Close();
				Conn = null;
			}else{
				Response.Redirect("video_cls.aspx");
			}
			
		}
	}
	/// <summary>
	/// Renders a heading row from pageWords[1] to [4], then one row per video. Each row shows the
	/// class name, the title linked to the public video page, the first image path as a link, and
	/// the time, plus modify and delete links keyed by sourceid.
	/// </summary>
	protected string Second_DataBind(int current_page_)
	{
		string html_list=null;
		SqlDataAdapter temp_sqlda = new SqlDataAdapter("prodcu_PageList", Conn);
		temp_sqlda.SelectCommand.CommandType = CommandType.StoredProcedure;
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@PageNo",current_page_);
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@PageSize",PageSize);
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@TbName","Lt_video_data_view");
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@Tbid","sourceid");
		// Sent as SQL text such as classid=7 for the procedure to apply to Lt_video_data_view.
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@Where","classid="+classid+"");
		DataSet temp_dataset = new DataSet();temp_sqlda.Fill(temp_dataset);
		if(temp_dataset != null)
		{
			html_list+="<table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
		html_list+="<tr bgcolor=\"#f6f6f6\">";
		html_list+="<td width=\"20%\" height=\"30\"><div align=\"center\">"+pageWords[1]+" </div></td>\r";
		html_list+="<td width=\"35%\"><div align=\"center\">"+pageWords[2]+"</div></td>\r";
		html_list+="<td width=\"14%\"><div align=\"center\">"+pageWords[3]+"</div></td>\r";
		html_list+="<td width=\"16%\"><div align=\"center\">"+pageWords[4]+"</div></td>\r";
		html_list+="<td width=\"6%\"><div align=\"center\">&nbsp;</div></td>\r";
		html_list+="<td width=\"7%\"><div align=\"center\">&nbsp;</div></td>\r";
		html_list+="</tr>\r";
		// Only the rows of the requested page come back, at most PageSize of them.
		for (int i = 0;i<temp_dataset.Tables[0].Rows.Count;i++)
			{
				DataRow dr = temp_dataset.Tables[0].Rows[i];
		html_list+="<tr bgcolor=\"#E8F1FF\">\r";
        html_list += "<td width=\"20%\" height=\"30\"><div align=\"center\">"+dr["class_name"].ToString().Trim()+"</div></td>\r";
        html_list += "<td width=\"35%\"><div align=\"left\"><a href=\"../video.aspx?id=" + dr["sourceid"].ToString().Trim() + "\" target=\"_blank\">" + dr["source_title"].ToString().Trim() + "</a></div></td>\r";
        html_list += "<td width=\"14%\"><div align=\"center\"><a href=\"" + dr["source_image1"].ToString().Trim() + "\" target=\"_blank\">" + dr["source_image1"].ToString().Trim() + "</a></div></td>\r";
        html_list += "<td width=\"16%\"><div align=\"center\">" + dr["source_time"].ToString().Trim() + "</div></td>\r";
		html_list+="<td width=\"6%\"><div align=\"center\"><a href=\"video_modify.aspx?id="+dr["sourceid"].ToString().Trim()+"\">"+pageWords[5]+"</a></div></td>\r";
		html_list+="<td width=\"7%\"><div align=\"center\"><a href=\"video_delete.aspx?id="+dr["sourceid"].ToString().Trim()+"\">"+pageWords[6]+"</a></div></td>\r";
		html_list+="</tr>\r";
			}
		html_list+="</table>\r";
		}
		return html_list;
	}

 /// <summary>
 /// Same window as the product list: with PageCount 20 and page 10, the links run from 2 to 18;
 /// page 3 gives 1 to 11; page 19 gives 11 to 20.
 /// </summary>
 private void BuildPager(int totalRecords, int currentPage, int pageSize,string pid) 
 {
		int pagerSpanCount = 8;		
		int start = 1;
		int end = currentPage + pagerSpanCount; //1 2 3 4 5 6 7 8
		int max = PageCount+1;
		if (currentPage > pagerSpanCount)
		{
			start = currentPage - pagerSpanCount;
		}
		if (end > max) 
		{
			end = max - 1;
		}
		// {1} takes the page number and {2} the caption; pid is inserted into the link as is.
		string linkFormat = "<a href='video_list.aspx?classid="+pid+"&page={1}'>{2}</a>&nbsp;&nbsp;";
		StringBuilder builder = new StringBuilder("");
		// The previous link is left out when the current page opens the window; the current page
		// is shown in red without a link.
		if (currentPage != start)
		{
			// The previous and next links both use pageWords[7] as their caption.
			builder.Append(string.Format(linkFormat, pid,currentPage-1,"" + pageWords[7] + ""));
		}
		for (int i = start; i <= end; i++) 
		{
			if (currentPage == i)
				builder.Append("<font color=red>" + i + "</font>&nbsp;&nbsp;");
			else
				builder.Append(string.Format(linkFormat, pid,i,"[" + i + "]"));
		}
		// The next link is left out when the current page is the last one in the window.
		if (currentPage != end)
		{
			builder.Append(string.Format(linkFormat,pid, currentPage+1, "" + pageWords[7] + ""));
		}
		page_links.Text = builder.ToString();
 }

	// ********************************************
	// 验证管理登录是否正确
	// ********************************************
	protected bool checkedUlogin()
	{
		// Convert.ToString yields an empty string for a missing session entry, so only a non-empty
		// login id returns true.
		bool Rvalue = false;
		if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
		{
			Rvalue = false;
		}
		else
		{
			Rvalue = true;
		}
		return Rvalue;
	}


}
