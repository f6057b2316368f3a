/*
 * Loads one row of Lt_source_data, identified by the id query value, into an admin edit form and
 * writes the edited values back. On first load, Page_Load fills the class dropdown as a two-level
 * tree. It then fills the text fields from the row and ticks the tech and OS checklist items whose
 * ids appear in the stored comma lists. Button1_Click saves an optional thumbnail and attachment
 * into one of ten folders, replacing or deleting the old files. It then runs an UPDATE, confirms
 * the image record, and may regenerate a static HTML page. Every request first requires an admin
 * session value and a loaded page-text array.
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
//----IO处理文件所需的命名空间
using System.IO;
//----引入可执行SQL文件的命名空间
using System.Data.SqlClient;
public partial class admin_source_modify : System.Web.UI.Page
{
/// <summary>
/// Helpers used throughout: Conn_class supplies the connection string and single-value queries,
/// System_object supplies text, file and SQL helpers.
/// </summary>
private ConnClass Conn_class = new ConnClass();
private SysClass System_object = new SysClass();
/// <summary>
/// Localised UI strings loaded per request; indexes 13 to 16 are used for the dropdown's first
/// entry and for the status messages.
/// </summary>
public string[] pageWords ;  //定义页面文本数组
public SqlConnection Conn;   //链接数据库对象
public SqlConnection Conn_;   //链接数据库对象
public SqlCommand Lt_SqlCommand; //SQL数据命令对象sql数据读取
public SqlCommand Lt_SqlCommand_; //SQL数据命令对象sql数据读取
public SqlDataReader sql数据读取Reader;   //SQL数据读取对象
public SqlDataReader sql数据读取Reader_;   //SQL数据读取对象
/// <summary>
/// Holds the row's imageid only within one request; HiddenField1 carries it to the postback,
/// because a page instance's fields are recreated on each request.
/// </summary>
public string imageid; 
public string sourceid; 
    protected void Page_Load(object sender, EventArgs e)
    {
	   //----验证管理员是否登陆
		if (checkedUlogin() == false)
		{Response.Redirect("login.aspx");}		


        // Sets the script timeout, in seconds, for the long upload and HTML generation steps.
        Server.ScriptTimeout = 18000; 
	   //-----读取页面语言文本------
    pageWords=System_object.PageWords(22,"source_modify.aspx",Server.MapPath("~/admin/xml/source_modify.xml"));
	  // Response.Redirect ends the request, so no later code indexes into a null array.
	  if (pageWords==null) { Response.Redirect("message.aspx?err=pagecfg");}  

    // The form is filled only on first load, so the values the user edits are not overwritten
    // before Button1_Click reads them.
    if (!Page.IsPostBack)
    {
        // A missing or empty id sends the user to source_upload.aspx, so sourceid is always set
        // when the queries below run.
        if(Request.QueryString["id"]!=null&&Request.QueryString["id"]!="")
        {
        sourceid = System_object.Check_Integer(Request.QueryString["id"].ToString());
        // Copies the id into a form field, because Button1_Click reads the id from there rather
        // than from the query string.
        sourceid_.Value = sourceid;
        classid.Items.Clear();
        // Entry valued "0" placed above all real classes.
        classid.Items.Add(new ListItem(pageWords[13], "0"));
        Conn = new SqlConnection(Conn_class.Return_Conn());
	    Conn.Open();    
	    // Top-level classes are rows with parentid 0; each is followed right away by its children,
	    // so the list reads parent, -child, -child, parent, and so on.
	    Lt_SqlCommand=new SqlCommand("select * from Lt_source_class where classid<>0 and parentid=0 order by class_order asc",Conn);
	    sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
	    if(sql数据读取Reader.HasRows)
            {
            while(sql数据读取Reader.Read())
            {
            classid.Items.Add(new ListItem(sql数据读取Reader["class_name"].ToString().Trim(), sql数据读取Reader["classid"].ToString().Trim()));   //数据绑定
            // A second connection is opened for each parent, because the outer reader is still
            // open on Conn while the child query runs.
            Conn_ = new SqlConnection(Conn_class.Return_Conn());
	        Conn_.Open();    
	        Lt_SqlCommand_=new SqlCommand("select * from Lt_source_class where classid<>0 and parentid="+sql数据读取Reader["classid"].ToString().Trim()+" order by class_order asc",Conn_);
	        sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
	        while(sql数据读取Reader_.Read())
            {
            classid.Items.Add(new ListItem("-"+sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));   //数据绑定
            }
            sql数据读取Reader_.Close();
	        Lt_SqlCommand_.Dispose();
	        Conn_.Close();
            Conn_ = null;
            }
            } 
        sql数据读取Reader.Close();
	    Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;
        
        

        string str_tech;
        string str_os;
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
	    Conn_.Open();    
	    // Reads the row being edited; if no row matches, the fields stay empty and the tech and OS
	    // lists are not filled.
	    Lt_SqlCommand_=new SqlCommand("select * from Lt_source_data where sourceid="+sourceid+"",Conn_);
	    sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
	    if(sql数据读取Reader_.Read())
        {
        // FindByValue yields null for a class missing from the list, so IndexOf gives -1 and no
        // class is selected.
        classid.SelectedIndex = classid.Items.IndexOf(classid.Items.FindByValue(sql数据读取Reader_["classid"].ToString()));
        source_title.Text = sql数据读取Reader_["source_title"].ToString().Trim();
        page_title.Text = sql数据读取Reader_["page_title"].ToString().Trim();
        page_keywords.Text = sql数据读取Reader_["page_keywords"].ToString().Trim();
        page_description.Text = sql数据读取Reader_["page_description"].ToString().Trim();
        source_url.Text = sql数据读取Reader_["source_url"].ToString().Trim();
        source_from.Text = sql数据读取Reader_["source_from"].ToString().Trim();
        // Content is stored HTML-encoded (see Button1_Click), so it is decoded before going into
        // the editor.
        Lt_content.Value = HttpContext.Current.Server.HtmlDecode(sql数据读取Reader_["source_content"].ToString().Trim());
        source_image1_.Value = sql数据读取Reader_["source_image1"].ToString().Trim();
        source_image2_.Value = sql数据读取Reader_["source_image2"].ToString().Trim();
        imageid = sql数据读取Reader_["imageid"].ToString().Trim();
        // A stored imageid of "0" is replaced by the value that getProceduredValue returns for
        // "max_imageID", so later image uploads have an id to attach to.
        if (imageid == "0")
           { imageid = Conn_class.getProceduredValue("max_imageID", "@getID", SqlDbType.BigInt); }
        HiddenField1.Value = imageid;
        // Shows the current attachment path; Button1_Click compares the submitted text with
        // source_image2 to tell whether it changed.
        ftppath.Text = sql数据读取Reader_["source_image2"].ToString().Trim();
        // The stored list is wrapped in "0," and ",0" so every id, including the first and last,
        // sits between commas. For example, "3,5" becomes "0,3,5,0", and ",3," then matches while
        // ",35," does not.
        str_tech = "0,"+sql数据读取Reader_["tech_lang"].ToString().Trim()+",0";
        str_os = "0,"+sql数据读取Reader_["operation_os"].ToString().Trim()+",0";

        Conn = new SqlConnection(Conn_class.Return_Conn());
	    Conn.Open();    
        tech_lang.Items.Clear();
	    Lt_SqlCommand=new SqlCommand("select * from Lt_code_class order by product_typeorder asc",Conn);
	    sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
	    while(sql数据读取Reader.Read())
        {
        this.tech_lang.Items.Add(new ListItem(sql数据读取Reader["product_type"].ToString().Trim(), sql数据读取Reader["ptypeid"].ToString().Trim()));   //数据绑定
        }
        sql数据读取Reader.Close();
	    Lt_SqlCommand.Dispose();
	    
	    // Ticks each item whose value, wrapped in commas, StrIndexOf finds in str_tech.
	    foreach (ListItem li in tech_lang.Items)
        {
           if (System_object.StrIndexOf(str_tech,","+li.Value+","))
              {li.Selected = true; }
         }
         
        operation_os.Items.Clear();
         Lt_SqlCommand=new SqlCommand("select * from Lt_operation_class order by system_typeorder asc",Conn);
	    sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
	    while(sql数据读取Reader.Read())
        {
        this.operation_os.Items.Add(new ListItem(sql数据读取Reader["system_type"].ToString().Trim(), sql数据读取Reader["systemid"].ToString().Trim()));   //数据绑定
        }
        sql数据读取Reader.Close();
	    Lt_SqlCommand.Dispose();
	    
	    foreach (ListItem li in operation_os.Items)
        {
           if (System_object.StrIndexOf(str_os, "," + li.Value + ","))
              { li.Selected = true; }
        }
        
	    Conn.Close();
        Conn = null;
        }
        // These closes sit outside the row check, so the connection is released whether or not a
        // row was found.
        sql数据读取Reader_.Close();
	    Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        
        }else{
              // Reached only when the id is missing on first load.
              Response.Redirect("source_upload.aspx");
             }
        
     }
  }

    /// <summary>
    /// Collects the form values, handles uploads, and then saves everything in a single UPDATE; the
    /// order matters because the saved file paths feed the UPDATE.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        string sourceid = System_object.Check_Integer(sourceid_.Value);
        string class_id = System_object.Check_Integer(classid.Text);
        string source_title_ = System_object.我要替换字符串内容(source_title.Text);
        string page_title_ = System_object.我要替换字符串内容(page_title.Text);
        string page_keywords_ = System_object.我要替换字符串内容(page_keywords.Text);
        string page_description_ = System_object.我要替换字符串内容(page_description.Text);
        string source_url_ = System_object.我要替换字符串内容(source_url.Text);
        string source_from_ = System_object.我要替换字符串内容(source_from.Text);
        // Encoded after 我要替换字符串内容; Page_Load decodes it again when it shows the content.
        string source_content_ = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Lt_content.Value));
        string source_image1 = source_image1_.Value;
        string source_image2 = source_image2_.Value;
        string tech_lang_ = null;  //声明一个变量用来装产品类型

        // Joins the ticked ids with a trailing comma and then trims it: ticking 3 and 5 gives
        // "3,5," and then "3,5". With none ticked the value is "0".
        foreach (ListItem li in tech_lang.Items)
        {
           if (li.Selected) 
           {
               tech_lang_ = tech_lang_+ li.Value + "," ;
           }
        }

        if (tech_lang_ != null)
        {
             tech_lang_ = tech_lang_.Substring(0, tech_lang_.Length - 1);
        }
        else{
            tech_lang_ = "0";
            }

//------------------
        string operation_os_ = null;  //声明一个变量用来装操作系统

        foreach (ListItem li in operation_os.Items)
        {
           if (li.Selected) 
           {
               operation_os_ = operation_os_ + li.Value + ",";
           }
        }

        if (operation_os_ != null)
        {
             operation_os_ = operation_os_.Substring(0, operation_os_.Length - 1);
        }
        else{
             operation_os_ = "0";
            }

		


            #region
            //*****************上传文件-begin****************
            string img_name = ""; //缩略图图片文件名
            string rarFile_name = ""; //RAR压缩文件文件名
            //-----------------------------用来做子文件夹的变量
            DateTime timeNow = System.DateTime.Now;
            // The seconds value modulo 10 picks one of folder0 to folder9; for example, second 47
            // gives "/source/folder7/".
            string folderno = (timeNow.Second % 10).ToString();
            string folderroot = "/source/folder" + folderno + "/";
            //------------------------------
            HttpFileCollection uploadFiles = HttpContext.Current.Request.Files; //获取上传文件集合   
            try
            {
                // Position matters: file 0 may only be a thumbnail and file 1 only an attachment,
                // and any further files are ignored. A file that is too large or has the wrong
                // extension is skipped, so its name stays empty.
                for (int i = 0; i < uploadFiles.Count; i++)
                {
                    HttpPostedFile postedFile = uploadFiles[i];
                    string fileName = Path.GetFileName(postedFile.FileName);
                    int fileSize = postedFile.ContentLength;//文件大小，单位为字节   
                    string fileExtension = System.IO.Path.GetExtension(fileName);//文件后缀
                    // The timestamp loses its dashes, colons and space, leaving 14 digits. Suffix
                    // "0" or "1" then keeps the thumbnail and attachment names apart within the
                    // same second.
                    string newFileName = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); //赋给新的文件名
                    newFileName = newFileName.Replace(":", ""); //去掉时间中的分隔符
                    newFileName = newFileName.Replace("-", "");
                    newFileName = newFileName.Replace(" ", "");
                    //-------------------处理上传多个文件（新功能）
                    int MaxSize = 1000 * 1000; //默认所有附件大小不超过1兆(M)
                    if (i == 0 && fileSize < MaxSize)//这里是判断第一个文件,要以gif和jpg结尾的
                    {
                        if (fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg")
                        {
                            fileName = newFileName + "0" + fileExtension; //形成新的文件名 
                            postedFile.SaveAs(HttpContext.Current.Request.MapPath(folderroot) + fileName);//文件另存为         
                            if (fileName.Trim().IndexOf(".") != -1)
                            { img_name = fileName; }
                          }
                        }
                    if (i == 1 && fileSize < MaxSize)//这里是判断第二个文件,要以rar、doc、xls或swf结尾的
                    {
                        if (fileExtension.ToLower() == ".rar" || fileExtension.ToLower() == ".doc" || fileExtension.ToLower() == ".xls" || fileExtension.ToLower() == ".swf")
                        {
                            fileName = newFileName + "1" + fileExtension; //形成新的文件名
                            postedFile.SaveAs(HttpContext.Current.Request.MapPath(folderroot) + fileName);//文件另存为         
                            if (fileName.Trim().IndexOf(".") != -1)
                            { rarFile_name = fileName; }
                          }                       
                    }
                }

            }
            catch (System.Exception)//如果保存文件出错就提示
            {
                // On a save error the alert is written, but the method goes on and uses whatever
                // names were set before the error.
                Response.Write("<script type='text/javascript'>alert('" + pageWords[14] + "  ');</script>");
            }

            //---------优先判断是不是上传了新缩略图-----------//

            if (img_name.Trim().IndexOf(".") != -1)
            {
                // The old thumbnail is deleted unless its path contains "source_demo.gif", so that
                // file is never removed.
                if (!System_object.StrIndexOf(source_image1, "source_demo.gif")) System_object.DeleteFile(Server.MapPath("~/") + source_image1);
                source_image1 = folderroot + img_name;
            }

            //--------再判断附件是上传新附件还是FTP部分---//
            if (CheckBox1.Checked) //如果勾选了FTP部分
            {
                // When FTP is ticked, the typed path wins. The old attachment is deleted only if
                // the path changed, and any attachment just uploaded is deleted because it will
                // not be used.
                if (source_image2 != ftppath.Text)
                {
                    System_object.DeleteFile(Server.MapPath("~/") + source_image2);
                }
                source_image2 = System_object.我要替换字符串内容(ftppath.Text);
                if (rarFile_name.Trim().IndexOf(".") != -1)
                {
                    System_object.DeleteFile(Server.MapPath("~/source/folder" + folderno + "/") + rarFile_name);
                }
            }
            else if (rarFile_name.Trim().IndexOf(".") != -1)
            {
                // A newly uploaded attachment replaces the old one, whose file is deleted; with
                // neither FTP nor an upload, source_image2 keeps its old value.
                System_object.DeleteFile(Server.MapPath("~/") + source_image2);
                source_image2 = folderroot + rarFile_name;
            }

            //*****************上传文件-end****************
            #endregion

        long parsedImageId;
        // A non-numeric hidden value becomes "0", so imageid is always a number when it is placed
        // into the SQL text.
        imageid = long.TryParse(HiddenField1.Value, out parsedImageId) ? parsedImageId.ToString() : "0";

       
        string publish_sql = null;
        publish_sql = "update Lt_source_data set classid='"+class_id+"',source_title='"+source_title_+"',tech_lang='"+tech_lang_+"',operation_os='"+operation_os_+"',page_title='"+page_title_+"',";
        publish_sql = publish_sql + "page_keywords='"+page_keywords_+"',page_description='"+page_description_+"',source_url='"+source_url_+"',";
        // The two image paths go in as parameters, while the other fields are built into the text
        // after passing through 我要替换字符串内容.
        publish_sql = publish_sql + "source_from='"+source_from_+"',source_content='"+source_content_+"',source_image1=@source_image1,";
        publish_sql = publish_sql + "source_image2=@source_image2,imageid="+imageid+" where sourceid="+sourceid+"";

        bool updated;
        try
        {
            using (SqlConnection updateConn = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand updateCommand = new SqlCommand(publish_sql, updateConn))
            {
                // A null path is sent as DBNull.
                updateCommand.Parameters.Add("@source_image1", SqlDbType.NVarChar).Value = (object)source_image1 ?? DBNull.Value;
                updateCommand.Parameters.Add("@source_image2", SqlDbType.NVarChar).Value = (object)source_image2 ?? DBNull.Value;
                updateConn.Open();
                updateCommand.ExecuteNonQuery();
                updated = true;
            }
        }
        catch (SqlException)
        {
            // Only SqlException is caught here; any other exception leaves the method.
            updated = false;
        }

        if (updated)
        {
            // Runs only after a successful update and marks the image rows with this imageid as
            // confirmed.
            System_object.执行sql语句("update Lt_upload_image set confirmid=1 where imageid=" + imageid + "");//确认上传的相关图片为真实使用

            

			        //---以下为动态生成Html文件部分代码-----------------
                    if (Conn_class.getColum_value("select html from Lt_sys_config") == "0")
                    {
			        // Static HTML is produced only when the html config column reads "0". The
			        // pause comes before MakeHtmlFile fetches the public page for this sourceid.
			        System.Threading.Thread.Sleep (500);//延时500毫秒
			        string Publish_source_domain = "http://" + Request.ServerVariables["SERVER_NAME"];
			        string Path_publish_source = @"/publish/source.aspx?id="+sourceid+"";
                    // The output name is source_{id}.html under ~/html/, so each save overwrites
                    // the previous file for the same id.
                    string filePath = Server.MapPath("~/html/") + "source_" + sourceid + ".html";
                    System_object.MakeHtmlFile(Publish_source_domain + Path_publish_source, filePath);
                    //--------------------------------
                    }

            // The success text is shown only if the UPDATE did not throw.
            ShowLabel.Text = "<font color=\"#0000ff\">" + pageWords[15] + "</font>";//恭喜你编辑成功
          }
        else
             {ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[16] + "</font>";}//对不起,编辑失败. 

	}

 
//====以下为判断是否已经登陆 开始====
    protected Boolean checkedUlogin()
    {
    Boolean Ur;
     // Convert.ToString returns an empty string for a missing session entry, so an absent login ID
     // counts as not logged in.
     if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {Ur = false;}
     else
        {Ur = true;}
    return Ur;

    }
//===以上为判断是否已经登陆 结束=====
}
