/*
 * Renders an admin grid of the products in one class, one page at a time, once the admin session
 * check passes. Page_Load first checks the catalogid and classid query values. It then counts the
 * class's products and works out the page count and the requested page. The shared Conn field
 * stays open while Second_DataBind builds the product cells through it, and is closed after
 * BuildPager writes the page links. Missing ids, an empty class or a page past the last one all
 * redirect to catalogproduct.aspx.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

public partial class admin_classlist : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	ConnClass Conn_class = new ConnClass();
	SysClass System_object = new SysClass();

	/// <summary>
	/// Labels read from classlist.xml; indexes 1 to 4 are used as pager and link captions.
	/// </summary>
	public string[] pageWords;
	/// <summary>
	/// Opened in Page_Load and read by Second_DataBind; set to null once closed.
	/// </summary>
	public SqlConnection Conn;
	public SqlConnection Conn_;
	public SqlCommand Lt_SqlCommand;
	public SqlCommand Lt_SqlCommand_;
	public SqlDataReader sql数据读取Reader;
	public SqlDataReader sql数据读取Reader_;

	public DataSet ds;
	public DataRow LANRow;
	public int RecordCount;
	/// <summary>
	/// Ceiling of RecordCount divided by PageSize; 0 when the class has no products.
	/// </summary>
	public int PageCount;
	public int CurrentPage;
	public int i;
	public int PageSize;
	/// <summary>
	/// Requested page, staying at 1 unless the page query value is present and Check_Integer does
	/// not return "0".
	/// </summary>
	public int current_view_page;
	public string catalogid;
	public string classid;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Response.Redirect ends the response, so nothing below runs without an admin login.
		if (!checkedUlogin()){Response.Redirect("login.aspx");}
		// Asks for five labels for this page; null means the config could not supply them.
		pageWords= System_object.PageWords(5,"classlist.aspx",Server.MapPath("~/admin/xml/classlist.xml"));
		if(pageWords==null){Response.Redirect("message.aspx?err=pagecfg");}
		if (!this.Page.IsPostBack)
		{
			// Both ids are required; if either is missing or empty, the user goes back to the
			// catalog list.
			if(Request.QueryString["catalogid"]==""||Request.QueryString["catalogid"]==null||Request.QueryString["classid"]==""||Request.QueryString["classid"]==null)
			{
				Response.Redirect("catalogproduct.aspx");
			}else
			{
				catalogid=Request.QueryString["catalogid"].ToString().Trim();
				// classid is passed through Check_Integer before it is used in both the count
				// query and the paging filter text.
				classid=System_object.Check_Integer(Request.QueryString["classid"].ToString().Trim());
			}

			if(Request.QueryString["classid"]!=null && Request.QueryString["classid"]!="")
			{
				PageSize=15;current_view_page=1;
				Conn = new SqlConnection(Conn_class.Return_Conn());
				Conn.Open();
				SqlCommand temp_sqlcommand = new SqlCommand("select count(productid) as totalNo from Lt_products where classid=@classid",Conn);
				temp_sqlcommand.Parameters.AddWithValue("@classid",(object)classid ?? DBNull.Value);
				SqlDataReader temprs;
				temprs = temp_sqlcommand.ExecuteReader();
				// The count is read as text and parsed; if no row comes back, the total is 0.
				if(temprs.Read()){RecordCount=int.Parse(temprs["totalNo"].ToString());}else{RecordCount=0;}
				temprs.Close();
				temp_sqlcommand.Dispose();
				// Ceiling division: 31 products give 31 % 15 = 1, so 2 + 1 = 3 pages; 30 products
				// give exactly 2.
				if(RecordCount%PageSize==0){PageCount=(RecordCount/PageSize);}else{PageCount=(RecordCount/PageSize+1);}
				if(Request.QueryString["page"]!=null && System_object.Check_Integer(Request.QueryString["page"])!="0"){current_view_page =Convert.ToInt32(Request.QueryString["page"]);}
				// This also catches an empty class: 0 records give PageCount 0, which is below
				// page 1. The connection is closed before the redirect because the redirect ends
				// the response.
				if(PageCount<current_view_page ){Conn.Close();Conn = null;Response.Redirect("catalogproduct.aspx");}
				// Must run while Conn is still open, because Second_DataBind fills its dataset
				// through it.
				LiteralPageText.Text = Second_DataBind(current_view_page);
				BuildPager(RecordCount,current_view_page ,PageSize,classid);
				Conn.Close();
				Conn = null;
			}else{
				Response.Redirect("catalogproduct.aspx");
			}
			
		}
	}
	/// <summary>
	/// Fetches one page of rows from the prodcu_PageList procedure over the open Conn. It builds a
	/// table with one cell per product, holding Modify, Delete and reply-list links that carry
	/// catalogid and classid back.
	/// </summary>
	protected string Second_DataBind(int current_page_)
	{
		string html_list=null;
		SqlDataAdapter temp_sqlda = new SqlDataAdapter("prodcu_PageList", Conn);
		temp_sqlda.SelectCommand.CommandType = CommandType.StoredProcedure;
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@PageNo",current_page_);
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@PageSize",PageSize);
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@TbName","Lt_products_view");
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@Tbid","productid");
		// The filter goes to the procedure as SQL text, for example classid=7, and is applied to
		// Lt_products_view.
		temp_sqlda.SelectCommand.Parameters.AddWithValue("@Where","classid="+classid+"");
		DataSet temp_dataset = new DataSet();temp_sqlda.Fill(temp_dataset);
		if(temp_dataset != null)
		{

		html_list+="<table width=\"99%\" border=\"1\" cellpadding=\"0\" cellspacing=\"0\" bordercolor=\"#dedede\">\r";
		html_list+="<tr>";
			DataRow dr;
			string chImage="";
			string[] s_array=null;
			int pageSum = temp_dataset.Tables[0].Rows.Count;
			for (int i = 0;i<pageSum;i++)
			{
				dr = temp_dataset.Tables[0].Rows[i];
				// Only a product_pices value longer than two characters is split. Its first
				// '|'-separated entry is the thumbnail, so "a.jpg|b.jpg" shows a.jpg; a blank or
				// one-character first entry falls back to the demo image.
				if(dr["product_pices"].ToString().Trim().Length>2)
				{
					s_array=dr["product_pices"].ToString().Trim().Split('|');
					chImage = s_array[0];
					if(chImage.Length<2){chImage="/product/images/product_demo.gif";}
				}else
				{
					chImage="/product/images/product_demo.gif";
				}
				html_list+="<td><table width=\"160\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr><td><div align=\"center\">";
				html_list+="<a href=\"../product.aspx?id="+dr["productid"]+"\" target=\"_blank\"><img src=\""+chImage+"\" width=\"120\" alt=\""+dr["product_name"]+"\"  border=\"0\" /></a>";
				html_list+="<br /><a href=\"pagekey.aspx?id="+dr["productid"]+"\">"+pageWords[4]+"</a>";
				html_list+="<br /><a href=\"../product.aspx?id="+dr["productid"]+"\" title=\""+dr["product_no"]+"\" target=\"_blank\">"+dr["product_name"]+"</a>";
				html_list+="<br />￥<s>"+dr["product_price1"]+"</s>；￥"+dr["product_price2"]+"";
				html_list+="<br /><a href=\"promodify.aspx?catalogid="+Server.UrlEncode(catalogid)+"&id="+dr["productid"]+"\"><font color=\"#0000CC\">Modify</font></a>";
				html_list+="、<a href=\"delproduct.aspx?id="+dr["productid"]+"&catalogid="+Server.UrlEncode(catalogid)+"&classid="+classid+"\"><font color=\"#FF0000\">Delete</font></a>";
				html_list+="、<a href=\"replylist.aspx?id="+dr["productid"]+"&catalogid="+Server.UrlEncode(catalogid)+"&classid="+classid+"\"><font color=\"#0000cc\">"+pageWords[3]+"</font></a></div></td></tr></table></td>";
			// Closing the row after indexes 5, 11, 17 and so on puts six products in each row;
			// with 15 per page, the rows hold 6, 6 and 3.
			switch(i)
			{
				case 5:
				case 11:
				case 17:
				case 23:
				case 29:
				case 35:
				html_list=html_list+"</tr><tr>";break;
			}
			}
		html_list+="</tr></table>\r";

		}
		return html_list;
	}

 /// <summary>
 /// Writes numbered links from up to eight pages before the current page to up to eight after it,
 /// plus previous and next links, into page_links. It relies on PageCount already set by Page_Load.
 /// </summary>
 private void BuildPager(int totalRecords, int currentPage, int pageSize,string pid) 
 {
		int pagerSpanCount = 8;		
		int start = 1;
		int end = currentPage + pagerSpanCount; //1 2 3 4 5 6 7 8
		int max = PageCount+1;
		// With PageCount 20 and page 10, start is 2 and end is 18; page 3 gives 1 and 11; page 19
		// gives 11 and 20.
		if (currentPage > pagerSpanCount)
		{
			start = currentPage - pagerSpanCount;
		}
		if (end > max) 
		{
			end = max - 1;
		}
		// {1} takes the page number and {2} the link text; catalogid is URL-encoded and pid is
		// inserted as is.
		string linkFormat = "<a href='classlist.aspx?catalogid="+Server.UrlEncode(catalogid)+"&classid="+pid+"&page={1}'>{2}</a>&nbsp;&nbsp;";
		StringBuilder builder = new StringBuilder("");
		// There is no previous link on the window's first page and no next link on its last; the
		// current page shows in red without a link.
		if (currentPage != start)
		{
			builder.Append(string.Format(linkFormat, pid,currentPage-1,"" + pageWords[1] + ""));
		}
		for (int i = start; i <= end; i++) 
		{
			if (currentPage == i)
				builder.Append("<font color=red>" + i + "</font>&nbsp;&nbsp;");
			else
				builder.Append(string.Format(linkFormat, pid,i,"[" + i + "]"));
		}
		if (currentPage != end)
		{
			builder.Append(string.Format(linkFormat,pid, currentPage+1, "" + pageWords[2] + ""));
		}
		
		page_links.Text = builder.ToString();
 }

	// ********************************************
	// 验证管理登录是否正确
	// ********************************************
	protected bool checkedUlogin()
	{
		// Convert.ToString turns a missing session entry into an empty string, so only a non-empty
		// login id counts as logged in.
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
