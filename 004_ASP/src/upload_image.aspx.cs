/*
 * Saves each file posted to DordatoAction into /product/folder0 to /product/folder9, the folder
 * depending on the current second, when the file is under 1,000,000 bytes and has a .gif or .jpg
 * extension. Each file writes an alert script and a button that calls the client-side setid() into
 * the response. pro_small_image ends up holding the generated name of the last file processed,
 * whether or not that file was saved.
 */
using System;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI.WebControls;

public partial class admin_upload_image : System.Web.UI.Page
{
	//引入站务处理公共类
	ConnClass Conn_class=new ConnClass();
	SysClass System_object=new SysClass();

	//本页面特别声明的较为重要的变量
	public string[] pageWords;
	public string pro_small_image;
	public string upload_folder_number;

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
		//程序运行的最大时间
		Server.ScriptTimeout = 18000; 
		//引入当前页语言包
		pageWords=System_object.PageWords(9,"upload_image.aspx",Server.MapPath("~/admin/xml/upload_image.xml"));
		//检测语言包数组
		if(pageWords==null)
		{
			Response.Redirect("message.aspx?err=pagecfg");
		}
		// The button caption is set on every request, postbacks included.
		Up_button.Text=pageWords[8];
	}
	
	/// <summary>
	/// 文件的读取与新过程。
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public void DordatoAction(Object sender, CommandEventArgs e)
	{
		int myimg = 1000000; // 最大容量(byte)
		// At second 23, for example, files go to /product/folder3/.
		upload_folder_number=(DateTime.Now.Second%10).ToString();
		String RealVirtualFilePath = "/product/folder"+upload_folder_number+"/";
		//获取我们上传的文件列表
		HttpFileCollection hfc = HttpContext.Current.Request.Files;
		int i;
		try
		{
			for (i = 0; i <= hfc.Count - 1; i++)
			{
				HttpPostedFile hpf = hfc[i];
				string myfilename=Path.GetFileName(hpf.FileName);
				int myfilelength=hpf.ContentLength;
				string myfiletype=Path.GetExtension(myfilename);
				//时间：2006年12月30日22时51分4秒
				string mydatetime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				mydatetime=mydatetime.Replace(":","");
				mydatetime=mydatetime.Replace("-","");
				mydatetime=mydatetime.Replace(" ","");
				//20061230225104
				myfilename=mydatetime+i.ToString()+myfiletype;
				//取得上传文件的图片名称
				if(myfilename.Trim().IndexOf(".")!=-1)
				{
					// The name is recorded before the size and type checks, so rejected files set
					// it too.
					pro_small_image=myfilename; //供其调用
				}       
				//下来检测文件大小和类型
				if (myfilelength < myimg)
				{
					//文件格式是否为.gif或.jpg
					if(myfiletype==".gif" || myfiletype==".jpg")
					{
						//执行保存文件
						hpf.SaveAs(HttpContext.Current.Request.MapPath(RealVirtualFilePath) + myfilename);
					}
					else
					{
						Response.Write("<script type='text/javascript'>alert('"+pageWords[4]+"  ');</script>");
					}
				}
				else
				{
					Response.Write("<script type='text/javascript'>alert('"+pageWords[5]+"  ');</script>");
				}
				// One setid() button is written for every file, whatever the outcome.
				Response.Write("<input type='button' name='Button' value='"+pageWords[6]+"' onClick=\"setid();\"><br /><br /><br />");
			}
		}
		catch(Exception)
		{
			// An exception ends the loop and writes a single button labelled pageWords[7].
			Response.Write("<input type='button' name='Button' value='"+pageWords[7]+"' onClick=\"setid();\"><br /><br /><br />");
		}
	}
	
	/// <summary>
	/// 判断用户是否已经登录
	/// </summary>
	/// <returns></returns>
	protected bool checkedUlogin()
	{
		// Convert.ToString turns a missing session entry into an empty string, so both cases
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
