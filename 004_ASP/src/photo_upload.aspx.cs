/*
 * Adds a photo record for a logged-in admin. On the first request, Page_Load fills the classid
 * list with a placeholder valued "0" followed by the photo types in photo_typeorder. It also
 * stores the value of the stored procedure max_imageID in HiddenField1, which carries it to the
 * postback. Button1_Click saves up to two posted .gif or .jpg files under 1,000,000 bytes into
 * /public/images0 to /public/images9, the folder depending on the current second. It then inserts
 * a Lt_photo_data row with the form text, the image paths and that imageid. Only if the insert
 * succeeds does it set confirmid=1 in Lt_upphoto_image for the same imageid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI.WebControls;

public partial class admin_photo_upload : System.Web.UI.Page
{
	//引入站务处理公共类
	ConnClass Conn_class=new ConnClass();
	SysClass System_object=new SysClass();

	//本页特别声明的较为重要的变量
	public string[] pageWords;
	public SqlConnection Conn;
	public SqlConnection Conn_;
	public SqlCommand Lt_SqlCommand;
	public SqlCommand Lt_SqlCommand_;
	public SqlDataReader sql数据读取Reader;
	public SqlDataReader sql数据读取Reader_;
	public string imageid;

	/// <summary>
	/// 页面初始化。
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (checkedUlogin()==false)
		{
			Response.Redirect("login.aspx");
		}
		// ScriptTimeout is in seconds, so 18000 allows five hours per request.
		Server.ScriptTimeout = 18000; //程序运行的最大时间
		//引入当前页语言包
		pageWords=System_object.PageWords(17,"photo_upload.aspx",Server.MapPath("~/admin/xml/photo_upload.xml"));
		//检测语言包数组
		if(pageWords==null)
		{
			Response.Redirect("message.aspx?err=pagecfg");
		}
		if(!Page.IsPostBack)
		{
			classid.Items.Clear();
			//初始化类别
			classid.Items.Add(new ListItem(pageWords[13],"0"));
			Conn_=new SqlConnection(Conn_class.Return_Conn());
			Conn_.Open();
			Lt_SqlCommand_=new SqlCommand("select * from Lt_photo_type order by photo_typeorder asc",Conn_);
			sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
			while(sql数据读取Reader_.Read())
			{
				classid.Items.Add(new ListItem(sql数据读取Reader_["photo_type"].ToString().Trim(),sql数据读取Reader_["ptypeid"].ToString().Trim()));
			}
			sql数据读取Reader_.Close();
			Lt_SqlCommand_.Dispose();
			Conn_.Close();
			Conn_=null;
			// The ID is kept in HiddenField1, not in a field, because page fields are not kept
			// between the load and the button postback.
			imageid=Conn_class.getProceduredValue("max_imageID","@getID",SqlDbType.BigInt);
			HiddenField1.Value=imageid;
		}
	}
	
	/// <summary>
	/// 资料提交过程。
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Button1_Click(object sender, EventArgs e)
	{
		//表单内容
		string myclassid_=System_object.Check_Integer(classid.Text);
		// Each text field goes through 我要替换字符串内容 before it is placed between single quotes in the
		// insert below.
		string mytitle=System_object.我要替换字符串内容(photo_title.Text);
		string mypagetitle=System_object.我要替换字符串内容(page_title.Text);
		string mypagekeywords=System_object.我要替换字符串内容(page_keywords.Text);
		string mypagedescription=System_object.我要替换字符串内容(page_description.Text);
		string myurl=System_object.我要替换字符串内容(photo_url.Text);
		string myfrom=System_object.我要替换字符串内容(photo_from.Text);
		string mycontent=System_object.我要替换字符串内容(Lt_content.Value);

		string myimage="";
		string myimage_="";
		string filepath="";
		string un_pic="";
		string m_pic="";

		//开始载入图片
		int myimg = 1000000; // 最大容量(byte)
		//下面是上传图片的目录，使用前必须手工建好
		filepath=(DateTime.Now.Second%10).ToString();
		String RealVirtualFilePath = "/public/images"+filepath+"/";
		//获取我们上传的文件列表
		HttpFileCollection hfc = HttpContext.Current.Request.Files;
		try
		{
			//开始载入第一张图片
			for (int i = 0; i <= hfc.Count - 1; i++)
			{
				HttpPostedFile hpf = hfc[i];
				string myfilename=Path.GetFileName(hpf.FileName);
				int myfilelength=hpf.ContentLength;
				string myfiletype=Path.GetExtension(myfilename);
				//时间
				string mydatetime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				mydatetime=mydatetime.Replace(":","");
				mydatetime=mydatetime.Replace("-","");
				mydatetime=mydatetime.Replace(" ","");

				//仅仅允许上传2张图片
				if(i==0 && myfilelength<myimg)
				{
					//文件格式是否为.gif或.jpg
					if(myfiletype.ToLower()==".gif" || myfiletype.ToLower()==".jpg")
					{								
						myfilename=mydatetime+"0"+myfiletype;
						//执行保存文件
						hpf.SaveAs(HttpContext.Current.Request.MapPath(RealVirtualFilePath) + myfilename);
						//取得上传文件的图片名称
						if(myfilename.Trim().IndexOf(".")!=-1)
						{
							m_pic=myfilename; //供其调用
						}						
					}
				}
				if(i==1 && myfilelength<myimg)
				{
					if(myfiletype.ToLower()==".gif" || myfiletype.ToLower()==".jpg")
					{								
						myfilename=mydatetime+"1"+myfiletype;
						//执行保存文件
						hpf.SaveAs(HttpContext.Current.Request.MapPath(RealVirtualFilePath) + myfilename);
						//取得上传文件的图片名称
						if(myfilename.Trim().IndexOf(".")!=-1)
						{
							un_pic=myfilename; //供其调用
						}						
					}
				}
			}

		}
		catch(Exception)
		{
			// After an exception, any file already saved and its name stay in place, so the insert
			// below still runs with whatever was set.
			Response.Write("<script type='text/javascript'>alert('"+pageWords[14]+"  ');</script>");
		}
		//我们用来显示的保存图片
		if(m_pic.Trim().IndexOf(".")!=-1)
		{
			myimage="/public/images"+filepath+"/"+m_pic;
		}
		if(un_pic.Trim().IndexOf(".")!=-1)
		{
			myimage_="/public/images"+filepath+"/"+un_pic;
		}       
		//结束载入图片过程。

		//首先我们获得IMAGEID
		long parsedImageId;
		// The hidden value is parsed again as a long, and a non-numeric value becomes "0", so the
		// insert always gets a numeric, unquoted imageid.
		imageid=long.TryParse(HiddenField1.Value,out parsedImageId) ? parsedImageId.ToString() : "0";
		//数据库产品数据写入快过程 中使用
		string myprintstr;
		myprintstr=null;
		myprintstr="insert into Lt_photo_data(classid,photo_title,page_title,page_keywords,page_description,";
		myprintstr+="photo_url,photo_from,photo_content,photo_image1,photo_image2,";
		myprintstr+="imageid)";
		//加入我们上传图片的ID值
		myprintstr+=" values('"+myclassid_+"','"+mytitle+"','"+mypagetitle+"','"+mypagekeywords+"','"+mypagedescription+"',";
		myprintstr+="'"+myurl+"','"+myfrom+"','"+mycontent+"','"+myimage+"','"+myimage_+"',";
		myprintstr+=imageid+")";
		//执行sql语句
		if(Conn_class.执行sql语句(myprintstr))
		{
			// After a successful insert, the matching Lt_upphoto_image row is marked confirmed
			// through System_object.
			Thread.Sleep(500);
			//确认此图片已被使用
			System_object.执行sql语句("update Lt_upphoto_image set confirmid=1 where imageid="+imageid+"");
			//显示成功信息
			ShowLabel.Text="<font color=\"#0000ff\">"+pageWords[15]+"</font>";
		}
		else
		{
			// On failure only the error message is shown, and the confirmid update is not run.
			ShowLabel.Text="<font color=\"#ff0000\">"+pageWords[16]+"</font>";
		}
	}
	
	/// <summary>
	/// 判断用户是否登录
	/// </summary>
	/// <returns></returns>
	protected bool checkedUlogin()
	{
		// A missing session entry becomes an empty string through Convert.ToString, so both cases
		// return false.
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
