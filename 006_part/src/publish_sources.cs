/*
 * Builds the HTML fragments of a sources listing page from SQL Server tables and HTML template
 * files. SourceList1 counts the source rows, works out the page count and the requested page,
 * hands that page to Second_DataBind for the item markup and fills the pager literal. Each
 * template marks a repeating block between <!--<1--> and <!--1>-->, with a nested one using 2. The
 * text before and after the block is kept as head and tail, the block is copied once per row with
 * its $_item placeholders filled, and the markers are stripped at the end. SourceClass and
 * NewsPro1Col build a class tree and an article column the same way, sharing the page-level
 * connection, command and reader fields.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
/// <summary>
///sources区页
///</summary>
public partial class publish_sources : System.Web.UI.Page
{
        private ConnClass Conn_class = new ConnClass();
        private SysClass System_object = new SysClass();

        protected publish_webtop Pager1;
        protected Literal ProductsPageLink;
        protected Literal WebCopyRight;
       
	    public string[] WebPageKeyWords;
        public string[] pageWords;
        /// <summary>
        /// Page-level connection, command and reader fields used in turn by SourceList1,
        /// SourceClass and NewsPro1Col; each method opens what it uses, closes it and sets the
        /// connection back to null.
        /// </summary>
        public SqlConnection Conn;
		public SqlConnection Conn_;
		public SqlCommand Lt_SqlCommand;
		public SqlCommand Lt_SqlCommand_;
        public SqlDataReader sql数据读取Reader;
        public SqlDataReader sql数据读取Reader_;
        /// <summary>
        /// Paging state set by SourceList1 and passed on to the pager builder.
        /// </summary>
        public int RecordCount;
		public int PageCount;
		public int CurrentPage;
		public int i;
		public int PageSize;
		public int current_view_page;
        protected void Page_Load(object sender, EventArgs e)
        {
			if (!IsPostBack) 
			{
				WebPageKeyWords=Conn_class.WebPageWords("sources.aspx");
				WebCopyRight.Text=Conn_class.getWebCopyRight();
			}
        }
		
		//二级列表
		public string SourceList1(int Textlenth,int Pic_width,int Pic_height)
		{
			// Items per page come from the source_class_pageItems app setting; a missing key
			// throws here, and a value of 0 would make the modulo below throw.
			PageSize=Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["source_class_pageItems"].ToString());
	        current_view_page=1;

            Conn = new SqlConnection(Conn_class.Return_Conn());
			Conn.Open();
            // The local reader declared below shadows the field of the same name.
            SqlCommand mycommand=new SqlCommand("select count(sourceid) as totalNo from Lt_source_data",Conn);
    	    SqlDataReader sql数据读取Reader=mycommand.ExecuteReader();
	        if (sql数据读取Reader.Read())
	        {
		        RecordCount=int.Parse(sql数据读取Reader["totalNo"].ToString());
	        }
	        else
	        {
		        RecordCount=0;
	        }
			sql数据读取Reader.Close();
			mycommand.Dispose();

            // This is ceiling division. 25 records at 10 per page give 3 pages, and 20 records
            // give 2. An empty table gives 0 pages, and the check below keeps page 1.
            if (RecordCount%PageSize==0)
            {
                PageCount=RecordCount/PageSize;
            }
            else
            {
                PageCount=RecordCount/PageSize+1;
            }
            // The page number is taken from the query string only when Check_Integer does not
            // return "0" for it; otherwise page 1 stays.
            if ((Request.QueryString["page"]!=null)&&(System_object.Check_Integer(Request.QueryString["page"])!="0"))
            {
                    current_view_page=Convert.ToInt32(Request.QueryString["page"]); 
            }	

		    // A page past the last one is sent to /publish after the connection is closed. Page 1
		    // is never redirected, so an empty table still renders its first page. Example: with
		    // 25 rows at 10 per page, page=4 redirects and page=3 shows.
		    if (PageCount<current_view_page&&current_view_page>1) 
		    {
			   Conn.Close();
			   Conn=null;
			   Response.Redirect("/publish");
		    }
            // Second_DataBind opens its own connection, so the field Conn stays open but unused
            // until the close below.
            string list_Html = Second_DataBind(PageSize,current_view_page,Textlenth,Pic_width,Pic_height);
		    ProductsPageLink.Text=Conn_class.BuildPagerHtml(RecordCount,PageCount,current_view_page,PageSize,"sources","Pre","Next");
		    Conn.Close();
			Conn=null;
            return list_Html;
		}

     /// <summary>
     /// Returns the head, the rows and the tail of SourceList1.html as one string, or null if
     /// anything in the query or template handling throws.
     /// </summary>
     public string Second_DataBind(int PageSize,int current_page_,int lenth,int Pic_width,int Pic_height)
     {
         string item_link = null;
         string htmlTemp = null;
         string product_img_url = null;
         string list_2 = null;
         string Return_Str = null;
         string list_3 = null;
         string list_4 = null;
         string template_html;
         string htmlTemp_;
         string result_Str;
         SqlConnection Conn;
         SqlDataAdapter Lt_SqlAdapter;
         DataSet source_DataSet;
         DataRow source_Row;
         try
         {
             Conn = new SqlConnection(Conn_class.Return_Conn());
             Conn.Open();
             // The stored procedure is given the page number, page size, table, key column and an
             // empty filter, and the first result table is read as the rows of that page.
             Lt_SqlAdapter = new SqlDataAdapter("prodcu_PageList", Conn);
             Lt_SqlAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
             Lt_SqlAdapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
             Lt_SqlAdapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
             Lt_SqlAdapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_source_data");
             Lt_SqlAdapter.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
             Lt_SqlAdapter.SelectCommand.Parameters.AddWithValue("@Where", "");
             source_DataSet = new DataSet();
             Lt_SqlAdapter.Fill(source_DataSet);
             if (source_DataSet != null)
             {
                 template_html = System_object.ReadFile(Server.MapPath("~/template/SourceList1.html"));
                 // htmlTemp_ keeps the markers, so each row copy still carries them until they are
                 // stripped after the loop; list_3 and list_4 are the template text before and
                 // after the block.
                 htmlTemp_ = "<!--<1-->" + System_object.GetsubString(template_html, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                 list_3 = System_object.GetPreString(template_html, "<!--<1-->");
                 list_4 = System_object.GetEndString(template_html, "<!--1>-->");
                 for (int row_Index = 0; row_Index < source_DataSet.Tables[0].Rows.Count; row_Index++)
                 {
                     htmlTemp = htmlTemp_;
                     source_Row = source_DataSet.Tables[0].Rows[row_Index];

                     // An empty or whitespace-only source_image1 falls back to the demo image.
                     if (source_Row["source_image1"].ToString().Trim() != "")
                     {
                         product_img_url = source_Row["source_image1"].ToString().Trim();
                     }
                     else
                     {
                         product_img_url = "/product/images/source_demo.gif";
                     }

                     // Tags are removed with a simple pattern, so "<p>Hi <b>there</b></p>" becomes
                     // "Hi there".
                     list_2 = Regex.Replace(source_Row["source_content"].ToString(), "<[^>]*>", "");
                     // Truncation is decided on the raw length first; if that is within lenth, the
                     // stripped text is shorter still. Example: with lenth 50, raw text of 80
                     // characters that strips to 60 gives the first 50 stripped characters.
                     if (source_Row["source_content"].ToString().Length > lenth)
                     {
                         list_2 = Regex.Replace(source_Row["source_content"].ToString(), "<[^>]*>", "");
                         if (list_2.Length > lenth)
                         {
                             list_2 = list_2.Substring(0, lenth);
                         }
                     }

                     // $_item1 is the linked thumbnail and $_item2 the linked title, both pointing
                     // at /html/source_{sourceid}.html.
                     item_link = "<a href=\"/html/source_" + source_Row["sourceid"].ToString() + ".html\" title=\"" + source_Row["source_title"].ToString().Trim() + "\"><img src=\"" + product_img_url + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + source_Row["source_title"].ToString().Trim() + "\" /></a>";
                     htmlTemp = htmlTemp.Replace("$_item1", item_link);
                     htmlTemp = htmlTemp.Replace("$_item2", "<a href=\"/html/source_" + source_Row["sourceid"].ToString() + ".html\" title=\"" + source_Row["source_title"].ToString().Trim() + "\">" + source_Row["source_title"].ToString().Trim() + "</a>");
                     htmlTemp = htmlTemp.Replace("$_item3", list_2);
                     // The download link passes source_image2 as the fp query value of
                     // downfile.aspx.
                     htmlTemp = htmlTemp.Replace("$_item4", "[<a href=\"/downfile.aspx?fp=" + source_Row["source_image2"].ToString() + "\">DownLoad</a>]");

                     Return_Str = Return_Str + htmlTemp;
                 }
             }
             Conn.Close();
             Conn = null;

             // When the page has no rows, Return_Str is still null, and the list is then empty.
             Return_Str = (Return_Str ?? "").Replace("<!--<1-->", "");
             Return_Str = Return_Str.Replace("<!--1>-->", "");
             // Only CRLF pairs are removed; a lone CR or LF is left in place.
             Return_Str = Return_Str.Replace("\r\n", "");
             result_Str = list_3 + Return_Str + list_4;
         }
         catch (Exception)
         {
             // Any failure, such as a missing template or a database error, makes the method
             // return null instead of markup.
             result_Str = null;
         }

         return result_Str;
     }


		public  string getPageAdv(string pageName)
        {
            // Forwards the page name to the helper's getPageAdv and returns its text unchanged.
            return(Conn_class.getPageAdv(pageName));
        }

		//源码分类新式
		 public string SourceClass(int itemsBr,string StrBr)
        {
		   // Builds a two-level class list. Block 1 of SourceClass.html is filled for each
		   // top-level class (parentid 0) in class_order, and block 2 is repeated inside it for
		   // each child class. On any exception the method returns an empty string.
		   string htmlTemp;
		   string htmlTemp_1;
		   string htmlTemp_2;
		   string Temp_Str1 = null;
		   string class_Html = null;
		   string Temp_Str2 = null;
		   string Temp_Str3 = null;
		   string Temp_Str4 = null;
		   string Temp_Str5 = null;
		   int classItem = 0;

       try
       {
			htmlTemp = System_object.ReadFile(Server.MapPath("~/template/SourceClass.html"));
			Temp_Str3 = System_object.GetPreString(htmlTemp, "<!--<1-->");
			Temp_Str4 = System_object.GetEndString(htmlTemp, "<!--1>-->");
			htmlTemp_1 = "<!--<1-->" + System_object.GetsubString(htmlTemp, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
			// Block 2 must lie inside block 1 in the template, since the child rows replace the
			// copy of block 2 found in each filled block 1.
			htmlTemp_2 = "<!--<2-->" + System_object.GetsubString(htmlTemp, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

			Conn = new SqlConnection(Conn_class.Return_Conn());
			Conn.Open();
			Lt_SqlCommand =new SqlCommand("select * from Lt_source_class where parentid=0 order by class_order ASC",Conn);
			sql数据读取Reader=Lt_SqlCommand.ExecuteReader();

			while (sql数据读取Reader.Read())
			{
				Temp_Str2=null;
				Temp_Str5=sql数据读取Reader["classid"].ToString().Trim();
			    // $_item0 links to the class's catalog page /html/source_catalog_{classid}_1.html.
			    Temp_Str1 = htmlTemp_1.Replace("$_item0","<a href=\"/html/source_catalog_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
				classItem=0;
				// Children are read over a second connection, opened per parent while the outer
				// reader is still open on Conn.
				Conn_ = new SqlConnection(Conn_class.Return_Conn());
			    Conn_.Open();
			    Lt_SqlCommand_ =new SqlCommand("select * from Lt_source_class where parentid=@parentid order by class_order ASC",Conn_);
			    Lt_SqlCommand_.Parameters.AddWithValue("@parentid", Temp_Str5);
			    sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
			    while (sql数据读取Reader_.Read())
			    {
				    classItem=classItem+1;
					Temp_Str2=Temp_Str2+htmlTemp_2.Replace("$_item1","<a href=\"/html/source_class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
					// StrBr and a CR follow every itemsBr-th child: with itemsBr 4, that is after
					// the 4th and 8th. An empty StrBr adds nothing, and an itemsBr of 0 makes the
					// modulo throw, so the method returns "".
					if (classItem>=itemsBr && classItem% itemsBr ==0 && StrBr!="")
					{
						Temp_Str2=Temp_Str2+StrBr+"\r";
					}
				}
				sql数据读取Reader_.Close();
				Lt_SqlCommand_.Dispose();
				Conn_.Close();
				Conn_ = null;		   
				// When a parent has no children, Temp_Str2 is null, and Replace removes the block
				// 2 copy.
				class_Html = class_Html + Temp_Str1.Replace(htmlTemp_2, Temp_Str2);
			}
	        sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
			Conn.Close();
			Conn = null;

            // With no top-level classes, class_Html is null, and the list is then empty.
            class_Html = (class_Html ?? "").Replace("<!--<1-->", "");
            class_Html = class_Html.Replace("<!--1>-->", "");
            class_Html = class_Html.Replace("\r\n", "");
            class_Html = class_Html.Replace("<!--<2-->", "");
            class_Html = class_Html.Replace("<!--2>-->", "");
            class_Html = class_Html.Replace("\r\n", "");
            
            return Temp_Str3 + class_Html + Temp_Str4;
       }
       catch(Exception)
       {
            return "";
       }
        
      }

	//新闻一列列表
	 public string NewsPro1Col(string classid,string noclassid, int showItem,int Pic_width)
     {
            // Lists articles newest first from Lt_article_data_view. It can limit them to classid,
            // exclude the comma-separated noclassid values and cap them at showItem rows, and it
            // returns "" on any exception.
            string sqlStr = null;
            string top_Str = null;
            string Temp_Str2 = null;
            string Temp_Str3 = null;
            string Temp_Str4 = null;
            bool notflag = false;
            string[] temp;    
            string paging_str;
            string[] noclassids = null;
            string noclass_Params = null;
			
				try
				{
			if (noclassid!="" && noclassid!=null)
			{
				notflag=true;
				noclassids = noclassid.Split(',');
				for (int n = 0; n < noclassids.Length; n++)
				{
					// Each excluded id gets its own parameter name: "3, 7" gives
					// "@noclassid0,@noclassid1", which are bound below to "3" and "7" after
					// trimming.
					noclass_Params = noclass_Params + (n > 0 ? "," : "") + "@noclassid" + n;
				}
			}			

            // A showItem of 0 or less adds no TOP clause, so all matching rows are returned.
            if (showItem > 0) 
            {
              top_Str = " top " + showItem + " ";
            }
				
			if (classid=="" || classid==null)
			{
				   if (notflag)
				   {
						sqlStr = "select " + top_Str + "* from Lt_article_data_view where classid not in(" + noclass_Params + ") order by articleid desc";
					}
					else
					{
						sqlStr = "select " + top_Str + "* from Lt_article_data_view order by articleid desc";
					}
			}
			else
			{
					if (notflag)
					{
						sqlStr = "select " + top_Str + "* from Lt_article_data_view where classid=@classid and classid not in(" + noclass_Params + ") order by articleid desc";
					}
					else
					{
						sqlStr = "select " + top_Str + "* from Lt_article_data_view where classid=@classid order by articleid desc";
					}
			}
            // temp[1] is used as the per-row block and temp[0] as the whole template that contains
            // it.
            temp = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(sqlStr, Conn);
            if (!(classid=="" || classid==null))
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            if (notflag)
            {
                for (int n = 0; n < noclassids.Length; n++)
                {
                    Lt_SqlCommand.Parameters.AddWithValue("@noclassid" + n, noclassids[n].Trim());
                }
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
					while (sql数据读取Reader.Read())
					{
						Temp_Str2 = temp[1];
						Temp_Str2 = Temp_Str2.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
						// An image link is used when image_title is not "0" and article_image1 is
						// non-empty; otherwise the title itself is the link.
						if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
						{
							Temp_Str4 = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
							Temp_Str2 = Temp_Str2.Replace("$_item1", Temp_Str4);
						}
						else
						{
							Temp_Str2 = Temp_Str2.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
						}
						Temp_Str3 = Temp_Str3 + Temp_Str2 + "\r";
					}
				sql数据读取Reader.Close();
				Lt_SqlCommand.Dispose();
				Conn.Close();
				Conn = null;
				// Rows are joined with CR and replace the row block inside the template; with no
				// rows, Temp_Str3 is null and the block is removed.
				temp[0] =temp[0].Replace(temp[1],Temp_Str3);
				paging_str = temp[0];
				}
				catch (Exception)
				{
					paging_str = "";
				}
            return paging_str;
      }
	   
	}
