/*
 * Lets a signed-in admin edit one Lt_video_data record and replace its image and attached file. A
 * GET with an id fills the category list as a two-level tree, loads the record into the form, and
 * keeps its sourceid and imageid in hidden fields. Without an id the request goes to
 * video_upload.aspx. On postback, Button1_Click reads the stored file paths, saves up to two
 * uploaded files, decides which paths to keep or delete, and updates the row with parameters. On
 * success it marks the upload image as confirmed and may regenerate a static HTML page.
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

public partial class admin_video_modify : System.Web.UI.Page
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
	 /// imageid is carried between requests only through HiddenField1, and sourceid only through
	 /// sourceid_.
	 /// </summary>
	 public string imageid;
	 public string sourceid;
    protected void Page_Load(object sender, EventArgs e)
    {
		if(!checkedUlogin())
		{
			Response.Redirect("login.aspx");
		}
		// Lets this request run for up to 18000 seconds (five hours) before timing out.
		Server.ScriptTimeout=18000;
		pageWords=System_object.PageWords(20,"video_modify.aspx",Server.MapPath("~/admin/xml/video_modify.xml"));
		if(pageWords==null)
		{
			  Response.Redirect("message.aspx?err=pagecfg");
		}
		if(!this.IsPostBack)
		{
			if(Request.QueryString["id"]!=null && Request.QueryString["id"]!="")
			{
				sourceid=System_object.Check_Integer(Request.QueryString["id"].ToString());
				sourceid_.Value=sourceid;
				classid.Items.Clear();
				// The first option, labelled pageWords[13], has the value "0".
				classid.Items.Add(new ListItem(pageWords[13],"0"));
				Conn=new SqlConnection(Conn_class.Return_Conn());
				Conn.Open();
				Lt_SqlCommand=new SqlCommand("select * from Lt_video_class where classid<>0 and parentid=0 order by class_order asc",Conn);
				sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
				if(sql数据读取Reader.HasRows)
				{
					while(sql数据读取Reader.Read())
					{
						classid.Items.Add(new ListItem(sql数据读取Reader["class_name"].ToString().Trim(),sql数据读取Reader["classid"].ToString().Trim()));
						// A second connection is opened for each top-level class because the outer
						// reader still holds Conn. A connection without multiple active result
						// sets serves only one open reader at a time. Children are listed right
						// after their parent with a "-" prefix, and deeper levels are not read.
						Conn_=new SqlConnection(Conn_class.Return_Conn());
						Conn_.Open();
						Lt_SqlCommand_=new SqlCommand("select * from Lt_video_class where classid<>0 and parentid="+sql数据读取Reader["classid"].ToString().Trim()+" order by class_order asc",Conn_);
						sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
						while(sql数据读取Reader_.Read())
						{
							classid.Items.Add(new ListItem("-"+sql数据读取Reader_["class_name"].ToString().Trim(),sql数据读取Reader_["classid"].ToString().Trim()));
						}
						sql数据读取Reader_.Close();
						Lt_SqlCommand_.Dispose();
						Conn_.Close();
						Conn_=null;
					}
				}
				sql数据读取Reader.Close();
				Lt_SqlCommand.Dispose();
				Conn.Close();
				Conn=null;
				Conn_=new SqlConnection(Conn_class.Return_Conn());
				Conn_.Open();
				Lt_SqlCommand_=new SqlCommand("select * from Lt_video_data where sourceid="+sourceid+"",Conn_);
				sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
				if(sql数据读取Reader_.Read())
				{
					// Selects the option whose value matches the stored classid.
					classid.SelectedIndex=classid.Items.IndexOf(classid.Items.FindByValue(sql数据读取Reader_["classid"].ToString()));
					source_title.Text=sql数据读取Reader_["source_title"].ToString().Trim();
					page_title.Text=sql数据读取Reader_["page_title"].ToString().Trim();
					page_keywords.Text=sql数据读取Reader_["page_keywords"].ToString().Trim();
					page_description.Text=sql数据读取Reader_["page_description"].ToString().Trim();
					source_url.Text=sql数据读取Reader_["source_url"].ToString().Trim();
					source_from.Text=sql数据读取Reader_["source_from"].ToString().Trim();
					Lt_content.Value=sql数据读取Reader_["source_content"].ToString().Trim();
					source_image1_.Value=sql数据读取Reader_["source_image1"].ToString().Trim();
					source_image2_.Value=sql数据读取Reader_["source_image2"].ToString().Trim();
					
					imageid=sql数据读取Reader_["imageid"].ToString().Trim();
					// An imageid of "0" means none is linked yet, so a value is fetched from
					// max_imageID instead.
					if(imageid=="0")
					{
						imageid=Conn_class.getProceduredValue("max_imageID","@getID",SqlDbType.BigInt);//有输出值的存储过程
					}
					HiddenField1.Value=imageid;
					// ftppath starts out holding the stored attached-file path, which
					// Button1_Click uses when CheckBox1 is ticked.
					ftppath.Text=sql数据读取Reader_["source_image2"].ToString().Trim();
					
				}
				sql数据读取Reader_.Close();
				Lt_SqlCommand_.Dispose();
				Conn_.Close();
				Conn_=null;
			}
			else
			{
				Response.Redirect("video_upload.aspx");
			}
		}

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
		 string sourceid=System_object.Check_Integer(sourceid_.Value);
		 string classid_=System_object.Check_Integer(classid.Text);
		 string source_title_=System_object.我要替换字符串内容(source_title.Text);
		 string page_title_=System_object.我要替换字符串内容(page_title.Text);
		 string page_keywords_=System_object.我要替换字符串内容(page_keywords.Text);
		 string page_description_=System_object.我要替换字符串内容(page_description.Text);
		 string source_url_=System_object.我要替换字符串内容(source_url.Text);
		 string source_from_=System_object.我要替换字符串内容(source_from.Text);
		 string Lt_content_=System_object.我要替换字符串内容(Lt_content.Value);
		 string old_image1="";
		 string old_image2="";
		 // The current paths are read before any upload so that the old files can be deleted once
		 // they are replaced.
		 using(SqlConnection imageConn=new SqlConnection(Conn_class.Return_Conn()))
		 using(SqlCommand imageCmd=new SqlCommand("select source_image1,source_image2 from Lt_video_data where sourceid=@sourceid",imageConn))
		 {
			 imageCmd.Parameters.AddWithValue("@sourceid",sourceid);
			 imageConn.Open();
			 using(SqlDataReader imageReader=imageCmd.ExecuteReader())
			 {
				 if(imageReader.Read())
				 {
					 old_image1=imageReader["source_image1"].ToString().Trim();
					 old_image2=imageReader["source_image2"].ToString().Trim();
				 }
			 }
		 }
		 string source_image1_path="";
		 string source_image2_path="";
		 
		 string sql_image1="";
		 string sql_image2="";
		 // In both slots, files of 10,000,000 bytes or more are skipped.
		 int MaxFileSize=10000000;
		 string _Root;
		 string Upload_image_path;
		 HttpFileCollection files=HttpContext.Current.Request.Files;
		 // The target folder is chosen by the current second. At second 47, 47%10=7 gives
		 // /video/folder7/.
		 _Root=(DateTime.Now.Second%10).ToString();
		 Upload_image_path="/video/folder"+_Root+"/";
		try
		{
			for(int i=0;i<files.Count;i++)
			{
				HttpPostedFile postedFile=files[i];
				string fileName=System.IO.Path.GetFileName(postedFile.FileName);
				int fileSize=postedFile.ContentLength;
				string Extension= System.IO.Path.GetExtension(fileName);
				// Removing the separators turns yyyy-MM-dd HH:mm:ss into a 14-digit yyyyMMddHHmmss
				// stamp, which becomes the stem of the file name.
				string formatDate=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				formatDate=formatDate.Replace(":","");
				formatDate=formatDate.Replace("-","");
				formatDate=formatDate.Replace(" ","");
				///image
				if(i==0 && fileSize<MaxFileSize)
				{
					if(Extension.ToLower()==".gif" || Extension.ToLower()==".jpg")
					{
						fileName=formatDate+"0"+Extension;//0时间
						postedFile.SaveAs(HttpContext.Current.Request.MapPath(Upload_image_path)+fileName);
						if(fileName.Trim().IndexOf(".")!=-1)
						{
							source_image1_path=fileName;//保留以便插入数据库
						}
					}
				}
				// Slot 1 takes only .rar, .doc, .xls or .swf files and saves them as the stamp
				// plus "1". A third or later file is never used.
				if(i==1 && fileSize<MaxFileSize)
				{
					if(Extension.ToLower()==".rar" || Extension.ToLower()==".doc" || Extension.ToLower()==".xls" ||Extension.ToLower()==".swf")
					{
						fileName=formatDate+"1"+Extension;//1时间
						postedFile.SaveAs(HttpContext.Current.Request.MapPath(Upload_image_path)+fileName);
						if(fileName.Trim().IndexOf(".")!=-1)
						{
							source_image2_path=fileName;//保留以便插入数据库
						}
					}
				}
			}
		}
        catch(Exception)
        {
				// A failure while saving shows the pageWords[14] alert. The update below still
				// runs, using whatever paths were set before the failure.
				Response.Write("<script type='text/javascript'>alert('"+pageWords[14]+"  ');</script>");
        }
		
		// A new image replaces the old one: the old file is deleted and the stored value becomes
		// folder plus name, such as /video/folder7/<stamp>0.jpg. With no upload, the old path is
		// kept.
		if(source_image1_path.Trim().IndexOf(".")!=-1)
		{
			System_object.DeleteFile(Server.MapPath("~/")+old_image1);
			sql_image1=Upload_image_path+source_image1_path;
		}
		else
		{
			sql_image1=old_image1;
		}
		// When CheckBox1 is ticked, the typed ftppath takes priority over any upload. The old file
		// is deleted only if the path changed, and a file just uploaded to slot 1 is deleted
		// again.
		if(CheckBox1.Checked)
		{
			if(old_image2!=ftppath.Text)
			{
				System_object.DeleteFile(Server.MapPath("~/")+old_image2);
			}
			sql_image2=System_object.我要替换字符串内容(ftppath.Text);
			if(source_image2_path.Trim().IndexOf(".")!=-1)
			{
				System_object.DeleteFile(Server.MapPath("~/")+Upload_image_path+source_image2_path);
			}
		}
		else if(source_image2_path.Trim().IndexOf(".")!=-1)
		{
			System_object.DeleteFile(Server.MapPath("~/")+old_image2);
			sql_image2=Upload_image_path+source_image2_path;
		}
		else
		{
			sql_image2=old_image2;
		}
		// imageid comes back from HiddenField1, so it is the value chosen when the form was
		// loaded, including one fetched from max_imageID.
		imageid=System_object.Check_Integer(HiddenField1.Value);
		string sql=null;
		sql="update Lt_video_data set classid=@classid,source_title=@source_title,page_title=@page_title,";
		sql=sql+"page_keywords=@page_keywords,page_description=@page_description,source_url=@source_url,";
		sql=sql+"source_from=@source_from,source_content=@source_content,source_image1=@source_image1,";
		sql=sql+"source_image2=@source_image2,imageid=@imageid where sourceid=@sourceid";
		bool updated;
		using(SqlConnection updateConn=new SqlConnection(Conn_class.Return_Conn()))
		using(SqlCommand updateCmd=new SqlCommand(sql,updateConn))
		{
			updateCmd.Parameters.AddWithValue("@classid",classid_);
			updateCmd.Parameters.AddWithValue("@source_title",source_title_);
			updateCmd.Parameters.AddWithValue("@page_title",page_title_);
			updateCmd.Parameters.AddWithValue("@page_keywords",page_keywords_);
			updateCmd.Parameters.AddWithValue("@page_description",page_description_);
			updateCmd.Parameters.AddWithValue("@source_url",source_url_);
			updateCmd.Parameters.AddWithValue("@source_from",source_from_);
			updateCmd.Parameters.AddWithValue("@source_content",Lt_content_);
			updateCmd.Parameters.AddWithValue("@source_image1",sql_image1);
			updateCmd.Parameters.AddWithValue("@source_image2",sql_image2);
			updateCmd.Parameters.AddWithValue("@imageid",imageid);
			updateCmd.Parameters.AddWithValue("@sourceid",sourceid);
			// updated is set on both paths. A SqlException only switches the message to
			// pageWords[16].
			try
			{
				updateConn.Open();
				updateCmd.ExecuteNonQuery();
				updated=true;
			}
			catch(SqlException)
			{
				updated=false;
			}
		}
		if(updated)
		{
			// The matching Lt_upload_image row is marked with confirmid=1 only after a successful
			// update.
			System_object.执行sql语句("update Lt_upload_image set confirmid=1 where imageid="+imageid+"");
			// When the html setting in Lt_sys_config is "0", the code waits half a second, fetches
			// /publish/video.aspx?id=N from this server, and writes the result to
			// ~/html/video_N.html.
			if(Conn_class.getColum_value("select html from Lt_sys_config")=="0")
			{
				System.Threading.Thread.Sleep(500);
				string url_1="http://"+Request.ServerVariables["SERVER_NAME"];
				string url_2="/publish/video.aspx?id="+sourceid+"";
				string url_path=Server.MapPath("~/html/")+"video_"+sourceid+".html";
				System_object.MakeHtmlFile(url_1+url_2,url_path);
			}
			ShowLabel.Text="<font color=\"#0000ff\">"+pageWords[15]+"</font>";
		}
		else
		{
			ShowLabel.Text="<font color=\"#ff0000\">"+pageWords[16]+"</font>";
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
