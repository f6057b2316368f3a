/*
 * Shows a signed-in member's profile for editing and saves the changes. On first load the page
 * checks the login session, fills the edit boxes from the member's Lt_user_center row and shows
 * the stored photo. Button1 reads the boxes back and checks the confirmation code kept in the
 * session. It then saves at most one uploaded .gif or .jpg and writes the row with a parameterised
 * update. Every outcome of a save ends in a redirect to message.aspx with an action code. The
 * shared Conn, Lt_SqlCommand and reader fields are opened and closed within a single call of
 * Page_Load or WebAdvs1Col, while the save path uses its own using-scoped connections.
 */
using System;

using System.Resources;  
using System.Web;  
using System.Web.Security;  
using System.Web.SessionState;  
using System.Web.UI;  
using System.Web.UI.HtmlControls;  
using System.Web.UI.WebControls;  
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class control : System.Web.UI.Page
{
    public string[] WebPageKeyWords;
    /// <summary>
    /// Page_Load reads indexes 18 and 20, so an array shorter than 21 entries would throw before
    /// the boxes are filled.
    /// </summary>
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    /// <summary>
    /// A new page instance serves each request, so Page_Load and Button1_Click each reload this
    /// from Session["VUserLoginID"] rather than relying on an earlier value.
    /// </summary>
    public string useridData;
    public string user_nameData;

    protected publish_webtop Pager1;
    protected Literal Literal1;
    protected TextBox user_name;
    protected Literal userPhotoData;
    protected TextBox user_password;
    protected TextBox user_password1;
    protected TextBox user_telephone;
    protected TextBox user_email;
    protected TextBox user_qq;
    protected TextBox user_http;
    protected TextBox user_remark;
    protected FileUpload FileUpload1;
    protected HiddenField HiddenField1;
    protected TextBox confirm_data;
    protected Button Button1;
    protected HtmlForm form1;
    protected Literal WebCopyRight;

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    /// <summary>
    /// Config words and the login check run on every request, postbacks included, so Button1_Click
    /// is reached only with a non-empty session id.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //载入页面配置词汇
        pageWords = System_object.PageWords(21,"control.aspx",Server.MapPath("~/xml/control.xml"));
        // Response.Redirect(string) ends the response by default, so none of the code below runs
        // when the page words are missing.
        if(pageWords==null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        
        //检查登录权限
        if(!checkedUlogin())
        {
            // Same early exit for a visitor without a login id in the session.
            Response.Redirect("/login.aspx");
        }
        
        //获取网页元数据
        WebPageKeyWords = Conn_class.WebPageWords("control.aspx");
        
        // Filling only on the first request matters: on a postback the boxes hold what the member
        // typed, and reloading the row here would overwrite those edits before Button1_Click reads
        // them.
        if(!IsPostBack)
        {   
            Button1.Text=pageWords[18];          
            WebCopyRight.Text = Conn_class.getWebCopyRight(); 
            
            // Convert.ToString turns a missing session value into an empty string, which then
            // matches no userid.
            useridData = Convert.ToString(Session["VUserLoginID"]);
            
            Conn = new SqlConnection(Conn_class.Return_Conn()); 
            Conn.Open();
            Lt_SqlCommand=new SqlCommand("select * from Lt_user_center where userid=@userid",Conn);
            Lt_SqlCommand.Parameters.AddWithValue("@userid",useridData);
            sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
            // When no row matches, the boxes stay empty and the welcome text is not set.
            if(sql数据读取Reader.Read())
            {
                                           
                user_name.Text=sql数据读取Reader["user_name"].ToString().Trim();
                user_telephone.Text=sql数据读取Reader["user_telephone"].ToString().Trim();
                user_email.Text=sql数据读取Reader["user_email"].ToString().Trim();
                user_qq.Text=sql数据读取Reader["user_qq"].ToString().Trim();
                user_http.Text=sql数据读取Reader["user_http"].ToString().Trim();
                user_remark.Text=sql数据读取Reader["user_remark"].ToString().Trim();
                
                string user_photo_=sql数据读取Reader["user_photo"].ToString().Trim();
                // An empty path shows no picture, but the hidden field is still set, to an empty
                // string.
                if(user_photo_!="")
                {
                    userPhotoData.Text="<img src=\""+user_photo_+"\" width=\"120\" />";
                }
                HiddenField1.Value=user_photo_;
                
                //欢迎词
                Literal1.Text=pageWords[20]+"：<font color=\"#ff0000\">"+sql数据读取Reader["user_lastlogin"].ToString().Trim()+"</font>";                
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();           
        }        
    }
    
    /*
    //页面广告调用函数
    */
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    
    //修改保存用户数据
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The click handler rereads the id because field values do not survive between requests.
        useridData = Convert.ToString(Session["VUserLoginID"]);
        
        string password_update=null;
        string chk_username=null;
        string chk_password=null;
        string chk_telephone=null;
        string chk_email=null;
        string chk_qq=null;
        string chk_http=null;
        string chk_remark=null;
        string album_id=null;

        chk_username=System_object.我要替换字符串内容(user_name.Text);
        chk_password=System_object.Pwd_Replace(user_password.Text);
        
        // A blank password box leaves password_update null, so the UPDATE gets no password clause
        // and the stored value is kept; only a non-empty value goes through Md5 with 32 and is
        // added.
        if(chk_password!="")
        {
            chk_password=System_object.Md5(chk_password,32);
            password_update=",user_password=@user_password ";
        }
        else
        {
            chk_password=null;
        }
        
        chk_telephone=System_object.我要替换字符串内容(user_telephone.Text);
        chk_email=System_object.我要替换字符串内容(user_email.Text);
        chk_qq=System_object.我要替换字符串内容(user_qq.Text);
        chk_http=System_object.我要替换字符串内容(user_http.Text);
        chk_remark=System_object.我要替换字符串内容(user_remark.Text);
        
        //上传图像变量设置
        string my_user_image_;
        my_user_image_=null;
        string my_user_image_max_ = "";
        // The currently stored photo path is read first, so it can either be kept or have its file
        // removed once a new upload is saved; a missing row gives an empty string.
        using(SqlConnection PhotoConn = new SqlConnection(Conn_class.Return_Conn()))
        using(SqlCommand PhotoCommand = new SqlCommand("select user_photo from Lt_user_center where userid=@userid",PhotoConn))
        {
            PhotoCommand.Parameters.AddWithValue("@userid",useridData ?? "");
            PhotoConn.Open();
            my_user_image_max_ = Convert.ToString(PhotoCommand.ExecuteScalar()).Trim();
        }
        int long_photo;
        string show_photo;
        DateTime NowTime = DateTime.Now;
        string DateName=NowTime.ToString();
        // Uploads must be under 2000000 bytes of ContentLength and are stored under the
        // /public/upload/ virtual folder.
        long_photo =  2000000;
        show_photo =  "/public/upload/";
        
        //验证确认码
        album_id=System_object.我要替换字符串内容(confirm_data.Text);
        // The code must be non-empty and equal to the box value, and it is removed from the
        // session at once, so each code serves one submit only.
        if(Convert.ToString(Session["ConfirmImageNumber"])!="" && Convert.ToString(Session["ConfirmImageNumber"])==album_id)
        {
            Session.Remove("ConfirmImageNumber");
            //保存上传图像
            string images_url = null;
            string images_name_= "";
            System.Web.HttpFileCollection imagesFiles = System.Web.HttpContext.Current.Request.Files;
            try
            {
                
                // Every posted file is visited, but only the first one (i == 0) can be saved.
                for (int i = 0; i < imagesFiles.Count; i++)
                {
                    System.Web.HttpPostedFile file = imagesFiles[i];
                    
                    string fileName = System.IO.Path.GetFileName(file.FileName);
                    int length = file.ContentLength;
                    string extension = System.IO.Path.GetExtension(fileName);
                    DateTime NowTime1 = DateTime.Now;
                    // The timestamp is reduced to fourteen digits (yyyyMMddHHmmss) and becomes the
                    // stored file name together with the original extension.
                    string NowTime_buff=NowTime1.ToString("yyyy-MM-dd HH:mm:ss");
                    NowTime_buff=NowTime_buff.Replace(":","");
                    NowTime_buff=NowTime_buff.Replace("-","");
                    NowTime_buff=NowTime_buff.Replace(" ","");

                    // The extension is lowercased before the test, so ".JPG" passes, while ".jpeg"
                    // or ".png" are skipped and leave images_url null.
                    if(i==0 && length<long_photo)
                    {
                        if(extension.ToLower()==".gif" || extension.ToLower()==".jpg")
                        {
                            fileName=NowTime_buff+extension;
                            // Always true here, because the extension is ".gif" or ".jpg".
                            if(fileName.Trim().IndexOf(".")!=-1)
                            {
                                images_name_=show_photo+fileName; 
                            }
                            
                            file.SaveAs(System.Web.HttpContext.Current.Request.MapPath(show_photo) + fileName);
                            images_url=fileName;
                        }
                    }              
                }
            }
            catch(Exception)
            {
                
            }
            
            //确定写入照片名称
            my_user_image_=images_name_;
            // images_url is set only after SaveAs succeeded; in that case the old file under the
            // site root is deleted and the new path stored, otherwise the old path is written back
            // unchanged.
            if(images_url!="" && images_url!=null)
            {
                System_object.DeleteFile(Server.MapPath("~/")+my_user_image_max_);//删除旧上传图象
                my_user_image_=images_name_;
            }
            else
            {
                my_user_image_=my_user_image_max_;
            }
            
            // Only the optional password fragment is concatenated into the statement; every value
            // travels as a parameter, and user_name is not part of the update.
            string sql_01="update Lt_user_center set user_telephone=@user_telephone,";
            sql_01+="user_email=@user_email,user_qq=@user_qq,";
            sql_01+="user_http=@user_http,user_remark=@user_remark,";
            sql_01+="user_photo=@user_photo"+password_update+" where userid=@userid";

            bool updated=false;
            try
            {
                using(SqlConnection UpdateConn = new SqlConnection(Conn_class.Return_Conn()))
                using(SqlCommand UpdateCommand = new SqlCommand(sql_01,UpdateConn))
                {
                    UpdateCommand.Parameters.AddWithValue("@user_telephone",chk_telephone ?? "");
                    UpdateCommand.Parameters.AddWithValue("@user_email",chk_email ?? "");
                    UpdateCommand.Parameters.AddWithValue("@user_qq",chk_qq ?? "");
                    UpdateCommand.Parameters.AddWithValue("@user_http",chk_http ?? "");
                    UpdateCommand.Parameters.AddWithValue("@user_remark",chk_remark ?? "");
                    UpdateCommand.Parameters.AddWithValue("@user_photo",my_user_image_ ?? "");
                    // The parameter is added only when its placeholder exists, so the parameter
                    // list always matches the statement.
                    if(password_update!=null)
                    {
                        UpdateCommand.Parameters.AddWithValue("@user_password",chk_password);
                    }
                    UpdateCommand.Parameters.AddWithValue("@userid",useridData ?? "");
                    UpdateConn.Open();
                    UpdateCommand.ExecuteNonQuery();
                    updated=true;
                }
            }
            catch(Exception)
            {
                // Any failure while opening the connection or running the update is reported to
                // the member as mdyno.
                updated=false;
            }

            if(updated)
            {
                //返回信息
                Button1.Enabled = false;
                Response.Redirect("message.aspx?action=mdyok");                
            }
            else
            {
                Response.Redirect("message.aspx?action=mdyno");
            }
        }
        else 
        {
            // A wrong or empty confirmation code skips the upload and the update entirely.
            Response.Redirect("message.aspx?action=non");
        }   
    }
    
    /*
    //
    //指定条数的图广告图片或链接方式发布
    //调用格式：Replace_test.Text = WebAdvs1Col(10);
    */
    public string WebAdvs1Col(int advItems)
    {
        // Builds the advertisement list from a template: Temp[0] is the whole template and Temp[1]
        // the item fragment, which is filled once per row and joined with "\r".
        try
        {
            string output_str=null;
            string item_str=null;
            string output_str0=null;
            string MainStr=null;
            string PhotoListItem=null;
            
            //读广告发布模板
            string[] Temp = Conn_class.getTemplate(Server.MapPath("~/template/WebAdvs1Col.html"),1);
            PhotoListItem = Temp[1];
            
            //读取数据库数据，代入模板输出。            
            Conn	= new SqlConnection(Conn_class.Return_Conn());	
            Conn.Open();
            // advItems is an int, so only a number reaches TOP; rows come in descending
            // links_order.
            Lt_SqlCommand = new SqlCommand("select top "+advItems+" * from Lt_webadvs order by links_order desc",Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while(sql数据读取Reader.Read())
            {
                output_str=PhotoListItem;
                // A row with a links_file renders an image link sized by links_width; otherwise
                // links_title is rendered as a text link.
                if(sql数据读取Reader["links_file"].ToString().Trim()!=null && sql数据读取Reader["links_file"].ToString().Trim()!="")
                {
                    output_str0="<a href=\""+sql数据读取Reader["links_url"].ToString()+"\"><img src=\""+sql数据读取Reader["links_file"].ToString()+"\" width=\""+sql数据读取Reader["links_width"].ToString()+"\" border=\"0\" alt=\""+sql数据读取Reader["links_title"].ToString().Trim()+"\" /></a>";
                    output_str=output_str.Replace("$_item1",output_str0);
                }
                else
                {
                    output_str=output_str.Replace("$_item1","<a href=\""+sql数据读取Reader["links_url"].ToString()+"\" title=\""+sql数据读取Reader["links_title"].ToString().Trim()+"\">"+sql数据读取Reader["links_title"].ToString().Trim()+"</a>");
                }
                //repeat item
                item_str=item_str+output_str+"\r";                
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn=null;

            //combin all string
            Temp[0]=Temp[0].Replace(Temp[1],item_str);
            MainStr=Temp[0];
            
            return MainStr;
        }
        catch(System.Exception) 
        {
            // Any failure returns null instead of markup.
            return null;
        }        
    }
    
    //检查用户登录权限
    protected bool checkedUlogin()
    {
        // Returns true only when the session value converts to a non-empty string.
        bool chkLogin = false;
        
        if(Convert.ToString(Session["VUserLoginID"])==null || Convert.ToString(Session["VUserLoginID"])=="")
        {
            chkLogin = false;
        }
        else 
        {
            chkLogin = true;
        }
        return chkLogin;
    }
}
