/*
 * Renders the public detail page for one source record chosen by the id query string. On the first
 * request Page_Load reads the record row through Conn_class and fills meta keywords, a download
 * link and the decoded content. It then opens one connection to turn the record's comma-separated
 * language and OS ids into names, using parameter lists built by InParameters. getComments fills a
 * reply template once per stored comment, and EfectImages emits the approved images. The public
 * string fields hold these results for the page and stay null when the record or a lookup yields
 * nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class publish_source : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    protected publish_webtop Pager1;
    protected Literal sourceDownfile;
    protected Literal EfectImagesData;
    protected Literal LiteralComments;
    protected Literal WebCopyRight;
    /// <summary>
    /// Entries 0, 3 and 4 start from the site-wide values and are overwritten from the record's
    /// columns when the record exists.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
	public string[] PageDatas;
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    /// <summary>
    /// One reader field serves both lookups in Page_Load. EfectImages and getComments declare their
    /// own local of the same name.
    /// </summary>
    public SqlDataReader sql数据读取Reader;
    public string sourceid;
	public string SourceContent;
	/// <summary>
	/// This starts null and is built with +, which treats null as empty. After the first row,
	/// "Java" gives "Java,&amp;nbsp;".
	/// </summary>
	public string tech_lang_;
	public string operation_os_;
    protected void Page_Load(object sender, EventArgs e)
    {
		// The page reads words 7 to 11 from this array, so source.xml must supply at least 12
		// entries.
		pageWords=System_object.PageWords(12,"source.aspx",Server.MapPath("~/xml/source.xml"));
		if (pageWords==null)
		{
			Response.Redirect("message.aspx?err=pagecfg");
		}
		
        // Postbacks skip all loading, so the fields keep their null defaults then.
        if (!IsPostBack)
        {
			WebPageKeyWords=Conn_class.WebPageKeyWords();
			WebCopyRight.Text=Conn_class.getWebCopyRight();
            // & does not short-circuit, so both tests always run. Comparing a missing id (null)
            // with "" does not throw, so a missing id still reaches the redirect.
            if ((Request.QueryString["id"] != null)&(Request.QueryString["id"]!=""))
            {
					sourceid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                    // PageDatas indices used below are: 3 = language ids, 4 = OS ids, 5 to 7 =
                    // meta text, 10 = content, 12 = download path, 13 = image id.
                    PageDatas = Conn_class.Return_Array("select * from Lt_source_data where sourceid=" + sourceid + "", 15);

					 if (PageDatas!=null)
					 {
						 // When column 5 is blank, entry 0 falls back to column 2.
						 if (PageDatas[5].Trim()!="")
						 {
							WebPageKeyWords[0]=PageDatas[5].Trim();
						 }
						 else
						 {
							WebPageKeyWords[0]=PageDatas[2].Trim();
						 }
						 
						// Entries 4 and 3 fall back to column 5 when their own column is blank.
						if (PageDatas[6].Trim()!="")
						{
							WebPageKeyWords[4]=PageDatas[6].Trim();
						 }
						else
						{
							WebPageKeyWords[4]=PageDatas[5].Trim();
						}

						 if (PageDatas[7].Trim()!="")
						 {
							WebPageKeyWords[3]=PageDatas[7].Trim();
						 }
						 else
						 {
							WebPageKeyWords[3]=PageDatas[5].Trim();
						 }

						 string tech_lang=PageDatas[3].Trim();
						 string operation_os=PageDatas[4].Trim();
						 // The file path from column 12 goes into the downfile.aspx query string,
						 // and word 7 is the link text.
						 sourceDownfile.Text="[<a href=\"/downfile.aspx?fp="+PageDatas[12].Trim()+"\">" + pageWords[7] + "</a>]";
						         Conn = new SqlConnection(Conn_class.Return_Conn());
				                 Conn.Open();
				 
						 Lt_SqlCommand =new SqlCommand();
						 Lt_SqlCommand.Connection = Conn;
						 // Both lookups reuse Conn one after the other. Each reader is closed
						 // before the next command runs, since a connection allows only one open
						 // reader.
						 Lt_SqlCommand.CommandText = "select * from Lt_code_class where ptypeid in(" + InParameters(Lt_SqlCommand, "ptypeid", tech_lang) + ")";
						 sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
						 while (sql数据读取Reader.Read())
				         {
										 tech_lang_=tech_lang_+sql数据读取Reader["product_type"].ToString().Trim()+",&nbsp;";
				                        
				         }
				         sql数据读取Reader.Close();
				         Lt_SqlCommand.Dispose();

						 Lt_SqlCommand =new SqlCommand();
						 Lt_SqlCommand.Connection = Conn;
						 Lt_SqlCommand.CommandText = "select * from Lt_operation_class where systemid in(" + InParameters(Lt_SqlCommand, "systemid", operation_os) + ")";
						 sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
						 while (sql数据读取Reader.Read())
				         {
										operation_os_=operation_os_+sql数据读取Reader["system_type"].ToString().Trim()+",&nbsp;";
				         }
				         sql数据读取Reader.Close();
				         Lt_SqlCommand.Dispose();

				         // The shared connection is closed only after both readers have been
				         // closed.
				         Conn.Close();
				         Conn = null;

						if (tech_lang_!=null)
						{
						      // The 7 removed characters are the trailing ",&nbsp;" (1 + 6).
						      // tech_lang_ stays null when no rows matched, and then no label is
						      // shown.
						      this.tech_lang_="["+pageWords[10]+"]："+"<strong>"+tech_lang_.Substring(0,tech_lang_.Length-7)+"</strong>";
				        }						  

						if (operation_os_!=null)
						{
						      this.operation_os_="["+pageWords[11]+"]："+"<strong>"+operation_os_.Substring(0,operation_os_.Length-7)+"</strong>";                
				        }           
				        	       
				        // Column 10 is HTML-decoded before it is written to the page.
				        this.SourceContent=HttpContext.Current.Server.HtmlDecode(PageDatas[10].ToString());
					}
					// Comments are loaded by sourceid whether or not the record was found.
					LiteralComments.Text=this.getComments(sourceid);
					if (PageDatas!=null)
					{
						// Column 13 holds the image id whose approved images are shown.
						EfectImagesData.Text = this.EfectImages(PageDatas[13].ToString());
					}

            }
            else
            {
                Response.Redirect("/message.aspx?err=iderr");
            }
        }
    }

    /// <summary>
    /// Splits values on commas and adds one parameter per item to the given command, named name
    /// plus its index, with the item trimmed. It returns the comma-joined names for an IN list. An
    /// empty string still yields one parameter bound to "", so the list is never empty. The
    /// parameters belong to this command, so the caller must run the same command.
    /// </summary>
    private string InParameters(SqlCommand command, string name, string values)
    {
        string[] items = values.Split(',');
        string names = null;
        for (int n = 0; n < items.Length; n++)
        {
            if (n > 0)
            {
                names = names + ",";
            }
            names = names + "@" + name + n;
            command.Parameters.AddWithValue("@" + name + n, items[n].Trim());
        }
        return names;
    }

	/// <summary>
	/// Only images with confirmid 1 are shown. With none, the result is null rather than an empty
	/// paragraph.
	/// </summary>
	protected string EfectImages(string imageid)
    {
        string Return_Str = null;
        SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand mycommand = new SqlCommand("select * from Lt_images_list where imageid=@imageid and confirmid=1", Conn);
        mycommand.Parameters.AddWithValue("@imageid", imageid);
        SqlDataReader sql数据读取Reader = mycommand.ExecuteReader();
        // HasRows makes sure the paragraph tags wrap only a set that has at least one image.
        if (sql数据读取Reader.HasRows)
        {
            Return_Str = Return_Str + "<p align=\"center\">";
            while (sql数据读取Reader.Read())
            {
                Return_Str = Return_Str + "<img src=\"" + sql数据读取Reader["image_path"].ToString().Trim() + "\" border=\"0\" alt=\"\" />";
            }
            Return_Str = Return_Str + "</p>";
        }
        sql数据读取Reader.Close();
        mycommand.Dispose();
        Conn.Close();
        Conn = null;
        return Return_Str;
    }

    /// <summary>
    /// Passes all arguments straight to System_object.showImage and returns its markup.
    /// </summary>
    protected string showImage(String imageUrl, int width, int height, string Url, string Alt)
    {
        return (System_object.showImage(imageUrl, width, height, Url, Alt));
    }

    protected string showImages(String imageUrl, int width, int height, string Url, string Alt, string br)
    {
        string Temp_Str = null;
        // A blank URL returns null without calling showImagesArray.
        if (imageUrl.Trim() != null && imageUrl.Trim() != "")
        {
            Temp_Str = System_object.showImagesArray(imageUrl, width, height, Url, Alt, br);
        }
        return Temp_Str;
    }
//留言模块
	protected string getComments(string sourceid)
	{
        try
        {
			  string html_str_left,html_str_right,html_message_temp,html_file_temp,html_str_end;
			  string html_str_middle = null;
			  // The template is read again on every call. html_message_temp is the text between
			  // the two markers, with the markers put back around it; they are stripped again
			  // after the loop. The left and right parts come from the file around those markers.
			  html_file_temp= System_object.ReadFile(Server.MapPath("~/template/source_reply.html"));					
              html_message_temp = "<!--<1-->" + System_object.GetsubString(html_file_temp, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
              html_str_left= System_object.GetPreString(html_file_temp,"<!--<1-->");
              html_str_right = System_object.GetEndString(html_file_temp, "<!--1>-->");

              SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
		      Conn.Open();
		      SqlCommand mycommand=new SqlCommand("select * from Lt_source_comments where sourceid=@sourceid order by id desc",Conn);
		      mycommand.Parameters.AddWithValue("@sourceid", sourceid);
		      SqlDataReader sql数据读取Reader=mycommand.ExecuteReader();
				while (sql数据读取Reader.Read())
				{
						html_str_end=html_message_temp;
						// Decoding before encoding keeps text that is already encoded from being
						// encoded twice. "&amp;" decodes to "&" and encodes back to "&amp;".
						html_str_end=html_str_end.Replace("$_item2",HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Server.HtmlDecode(sql数据读取Reader["username"].ToString().Trim())));
						html_str_end=html_str_end.Replace("$_item3",HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Server.HtmlDecode(sql数据读取Reader["contact"].ToString().Trim())));
						html_str_end=html_str_end.Replace("$_item5",sql数据读取Reader["comments_time"].ToString().Trim());
						html_str_end=html_str_end.Replace("$_item6",HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Server.HtmlDecode(sql数据读取Reader["comments"].ToString().Trim())));
						// The labels $_item1 and $_item4 get page words 8 and 9, the same for
						// every comment.
						html_str_end=html_str_end.Replace("$_item1",pageWords[8].ToString());
						html_str_end=html_str_end.Replace("$_item4",pageWords[9].ToString());
                       // Each filled copy of the block ends with a lone "\r", so the CRLF removal
                       // below only touches line breaks inside the template block.
                       html_str_middle = html_str_middle + html_str_end + "\r";
                }
                sql数据读取Reader.Close();
                mycommand.Dispose();
                Conn.Close();
                Conn = null;
                // With no comments, html_str_middle is null, and the list is then empty.
                html_str_middle =(html_str_middle ?? "").Replace("<!--<1-->", "");
                html_str_middle =html_str_middle.Replace("<!--1>-->", "");
                html_str_middle =html_str_middle.Replace("\r\n", "");
				
                return html_str_left +html_str_middle + html_str_right;
        }
        catch (Exception)
        {
            return null;
        }
	}

    /// <summary>
    /// Passes the page name to Conn_class.getPageAdv and returns its result unchanged.
    /// </summary>
    public string getPageAdv(string pageName)
    {
        return (Conn_class.getPageAdv(pageName));
    }
 
}
