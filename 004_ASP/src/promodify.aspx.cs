/*
 * Serves the admin form for editing one product and saves its changes. On the first request
 * Page_Load fills the discount dropdown, copies the catalog and product ids into hidden fields,
 * and has WriteColumHtml build one HTML input row per active catalog column. On every request it
 * builds the first row of two file inputs, and ItemCount_SelectedIndexChanged adds more rows. On
 * submit, DordatoAction saves uploaded .gif/.jpg files and merges their pipe-separated paths with
 * the stored album through Replace_ProductImages. It then trims the comma-separated URL list,
 * deletes files that are no longer kept, and updates Lt_products and Lt_productslist through
 * ExecuteSqlWithParameters. The Conn/Conn_ connections and their command and reader fields are
 * shared by several methods, and each method opens and closes them itself.
 */
using System; 
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI; 
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts; 
using System.Web.UI.HtmlControls;

public partial class admin_promodify : System.Web.UI.Page
{
	//定义信息映象数组
	public string []pageWords;
    //定义连接数据库
    private ConnClass Conn_class =new ConnClass();
    //定义系统设置
    private SysClass System_object=new SysClass();
    /// <summary>
    /// Two connection fields exist because WriteColumHtml keeps the product reader open on Conn_
    /// while it reads the catalog columns through Conn.
    /// </summary>
    public System.Data.SqlClient.SqlConnection    Conn;
    public System.Data.SqlClient.SqlConnection    Conn_;
    //用于读取数据，read方法只能定义一次
    public System.Data.SqlClient.SqlCommand    Lt_SqlCommand;
    /// <summary>
    /// Command paired with Conn_, used by WriteColumHtml and ProductOldimage.
    /// </summary>
    public System.Data.SqlClient.SqlCommand    Lt_SqlCommand_;
    //定义sql数据读取
    public System.Data.SqlClient.SqlDataReader    sql数据读取Reader;
    //定义sql数据读取
    public System.Data.SqlClient.SqlDataReader    sql数据读取Reader_;
    //定义数组，用于存放文件质料信息
    public string Array_infomation_images;
	/// <summary>
	/// Scratch row and cell, reassigned for every table row built in Page_Load and in the ItemCount
	/// handler.
	/// </summary>
	public System.Web.UI.WebControls.TableRow   tr;
    public System.Web.UI.WebControls.TableCell  tc;
    //
    public string file_save_path;
    //
    public string ProductImagesData;
    /// <summary>
    /// Filled by DordatoAction with one pipe-separated segment per posted file, in post order; a
    /// rejected or empty file leaves an empty segment so later positions keep their place.
    /// </summary>
    public string ProductImagesDataModify;

    

  	/// <summary>
  	/// Runs on every request: it checks the login, loads the page text, fills the form only on the
  	/// first request, and always rebuilds the first upload row.
  	/// </summary>
  	protected void Page_Load(object sender, EventArgs e )
	{
	    //验证登录
	    if (!checkedUlogin())
	    {
	       //未登录，转向到登录页面
	       Response.Redirect("login.aspx");
	    }

		//显示页面语言
	    pageWords=System_object.PageWords(8,"promodify.aspx",Server.MapPath("~/admin/xml/promodify.xml"));
	    // pageWords is read later at indexes 2, 5, 6 and 7, so a failed load sends the user to the
	    // message page.
	    if(pageWords==null)
		 {
		      Response.Redirect("../message.aspx?err=pagecfg");
		 }
		    // Loading only on the first request keeps the user's posted edits on a submit instead
		    // of reloading them from the database.
		    if(!this.Page.IsPostBack)
		     {
		        // Both catalogid and id must be present and non-empty; otherwise the request is
		        // sent to the site root.
		        if (Request.QueryString["catalogid"]!="" && Request.QueryString["catalogid"]!=null && Request.QueryString["id"]!="" && Request.QueryString["id"]!=null)
				 {

                     // ScriptTimeout is in seconds, so 180 allows three minutes.
                     Server.ScriptTimeout = 180;//设置超时值为3分钟


					  //将控件名称替换为中文
					  CheckBox1.Text=pageWords[2];
					  //绑定产品折扣
					  ptypeid.Items.Clear();
	                  // The dropdown text is product_type and its value is ptypeid, in
	                  // product_typeorder order; it must be filled before WriteColumHtml selects
	                  // the stored ptypeid by value.
	                  Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                      Conn.Open();
                      Lt_SqlCommand  = new System.Data.SqlClient.SqlCommand("select * from Lt_product_type order by product_typeorder asc",Conn);
                      sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
                      while(sql数据读取Reader.Read())
                       {
                          ptypeid.Items.Add(new ListItem(sql数据读取Reader["product_type"].ToString().Trim(),sql数据读取Reader["ptypeid"].ToString().Trim()));    
                       }
                      sql数据读取Reader.Close(); 
                      Lt_SqlCommand.Dispose();        
	                  Conn.Close();  
	                  Conn=null;
                    //显示栏目
                     catalogid.Value=Request.QueryString["catalogid"].ToString();
                     // The hidden fields carry the ids into the postback, where DordatoAction
                     // reads them instead of the query string.
                     productid.Value=Request.QueryString["id"].ToString();
			         //显示栏目
				     catalogid.Value=Request.QueryString["catalogid"].ToString();
				     productid.Value=Request.QueryString["id"].ToString();
				     //标签栏目
			         LabelColum.Text=WriteColumHtml(Request.QueryString["catalogid"].ToString(),Request.QueryString["id"].ToString());
				 }
				else
				 {
					Response.Redirect("~/"); 
				 }
		    }
        //定义滚动文件的Literal
        System.Web.UI.WebControls.Literal tmpliteral       = new System.Web.UI.WebControls.Literal();
        // Label for upload row 1, made of pageWords[5] followed by "1:"; the ItemCount handler
        // numbers later rows from 2.
        tmpliteral.Text    ="" + pageWords[5] +"1:";
        //定义Table中控件
        System.Web.UI.WebControls.FileUpload fileload      =new System.Web.UI.WebControls.FileUpload();
        // Two file inputs per row; DordatoAction walks Request.Files in post order, so each row
        // gives two positions in the album list.
        System.Web.UI.WebControls.FileUpload fileload1     =new System.Web.UI.WebControls.FileUpload();
        //猎头
        tr             = new TableRow();
        tc             = new TableCell();
        // Each row has three cells 120, 240 and 240 wide: the label and the two file inputs.
        tc.Width       = 120;
        tc.HorizontalAlign = HorizontalAlign.Center;
        tr.Cells.Add(tc);  
        tc             = new TableCell();
        tc.Width       = 240;
        tr.Cells.Add(tc);   
        tc             = new TableCell();
        tc.Width       =240;
        tr.Cells.Add(tc);  
        //行做行加到Table里面
        Table1.Rows.Add(tr);
        //向列添加控件
        Table1.Rows[0].Cells[0].Controls.Add(tmpliteral);
        // Dynamically added controls are not kept between requests, so this first row is recreated
        // on every request, postbacks included.
        Table1.Rows[0].Cells[1].Controls.Add(fileload);
        Table1.Rows[0].Cells[2].Controls.Add(fileload1);
	}
	
	 /*提交*/
	  public void DordatoAction(object sender,CommandEventArgs e )
	  {
	    //以当前时间的最后一个字符作为文件夹编号
	    string folder_letter = (DateTime.Now.Second % 10).ToString();
	    // The folder digit is the current second modulo 10, so a submit at second 37 saves into
	    // "/product/folder7/".
	    file_save_path = "/product/folder" +folder_letter + "/"; 
        // The same relative path is used as the stored prefix of every saved file.
        string tmpfile_save_path = "/product/folder" +folder_letter + "/";
        string Request_catalogid = catalogid.Value;
        string Request_productid = System_object.Check_Integer(productid.Value); 
	    //产品相册
        ProductImagesDataModify ="";
        //文件最大大小
	    int  limitfilesize =2000000 ;
		// 声明 HttpFileCollection 对象存储上载的文件集合
		HttpFileCollection  myfilecollection  =  HttpContext.Current.Request.Files;
		// Any exception while saving uploads shows the pageWords[7] message and returns before any
		// database change.
		try
		{
		
	      // Every posted file input counts, empty ones included, and each adds one segment to
	      // ProductImagesDataModify.
	      for (int i = 0; i < myfilecollection.Count ; i ++)
		  {
		        //从客户端获得上载文件对象并赋予myfile对象
                System.Web.HttpPostedFile myfile = myfilecollection[i];
                //文件名和大小
                string filename =System.IO.Path.GetFileName(myfile.FileName);
                // ContentLength is in bytes; with the 2000000 limit, a file of exactly 2,000,000
                // bytes is rejected.
                int filesize =myfile.ContentLength;
                string sExtension = System.IO.Path.GetExtension(filename);  
                //编号
                string number =  DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");  //将时间转化为字符型
                number=number.Replace(":","");                              //去掉中间的“:”
                number=number.Replace("-","");
                number=number.Replace(" ","");
                
                    // A rejected file still appends "|" so the remaining uploads keep their
                    // positions.
                    if(filesize< limitfilesize)
                    {
                        // Only .gif and .jpg pass, matched case-insensitively; an empty input has
                        // no extension and goes to the else branch.
                        if(sExtension.ToLower()==".gif" || sExtension.ToLower()==".jpg")
                        {
                              if (filename.Trim().IndexOf(".")!=-1)
                              {
                                     //删除原图片
						              try
						              {
                                       // Removes any file in the target folder with the client's
                                       // original name; errors are ignored.
                                       if(System.IO.File.Exists(Server.MapPath(file_save_path)+filename))
		                                {
		                                   System.IO.File.Delete(""+Server.MapPath(file_save_path)+filename);
		                                }
		                               }
		                               catch(Exception err)
		                               {}
		                               //新图片编号
                                       filename=number+(i+1)+sExtension;                      //生成文件名
                                       // The saved name is the timestamp, then the 1-based file
                                       // index, then the extension, so the third file becomes the
                                       // 14 digits plus "3.jpg"; the index keeps names distinct
                                       // within one submit.
                                       myfile.SaveAs(HttpContext.Current.Request.MapPath(file_save_path) + filename); //生成新上载文件 
                                       //产品图片                                       
                                       ProductImagesDataModify=ProductImagesDataModify+tmpfile_save_path+filename+"|";
                              }
                        }
                        else
                        {
                        //事先质料，用于更换
                          ProductImagesDataModify +="|";  
                        }
                    }
                    else
                    {
                    //事先质料，用于更换
                      ProductImagesDataModify +="|";  
                    }
		  }
		  // Drops the trailing "|": valid, empty, valid gives "A|" + "|" + "C|" and ends as
		  // "A||C". With no posted files the string is empty, so Substring throws and the catch
		  // shows the error.
		  ProductImagesDataModify=ProductImagesDataModify.Substring(0,ProductImagesDataModify.Length-1);
		 }
		 catch(Exception err)
		 {
		  ShowLabel.Text="<font color=\"#FF0000\">"+pageWords[7]+"</font>";
		  return;
		 }
        //过滤掉旧的文件,得到新上载文件总计
        string[] ProductOldimage_info=ProductOldimage(Request_productid);         //提取以前的产品相册
        // Merges the stored product_pices list (index 0) with the new uploads, position by
        // position or as a whole replacement depending on CheckBox1.
        ProductImagesDataModify=Replace_ProductImages(ProductOldimage_info[0],ProductImagesDataModify);
        //获得以前的质料
        //获得处理后的质料
        string product_large_modify="";
        // Collects the entries of product_last_large that are kept, each followed by a comma.
        string ProductLargeDataModify="";
        
        try
        {
        // A missing product_large field makes Trim throw, and the catch leaves the value empty.
        product_large_modify  =Request.Form["product_large"].Trim().ToString();
        }
        catch(Exception err)
        {
        }
        //对处理后的质料进行筛选
        string product_last_large=Request.Form["product_last_large"].Trim().ToString();
        // An empty product_last_large means no URL entries are kept.
        if(product_last_large!="")
        {
        //如果处理后的质料不为空而上载的质料为空,则首先去掉curImages文件夹下相应的文件,再更新数据库.
             if(product_large_modify!="")
             {     
                  // Both lists are comma-terminated: "a.jpg,,b.jpg," becomes "a.jpg,b.jpg," and
                  // then "a.jpg,b.jpg"; product_last_large loses only its final character.
                  product_large_modify    =product_large_modify.Replace(",,",",");
                  product_large_modify    =product_large_modify.Substring(0,product_large_modify.Length-1);
                  product_last_large      =product_last_large.Substring(0,product_last_large.Length-1);
                  string[]sp1             =product_large_modify.Split(',');
                  string[]sp2             =product_last_large.Split(',');
                  for (int j=0 ; j<sp1.Length; j++)
                  {
                      // An entry of the last list is kept when it contains a selected value as a
                      // substring; with sp1 = [a.jpg, b.jpg] and sp2 = [x/a.jpg, x/c.jpg], only
                      // "x/a.jpg," is added. An entry matched by two selected values is added
                      // twice.
                      if (product_last_large.IndexOf(sp1[j])!=-1)
                      {
                       for (int k=0 ; k<sp2.Length;k++)
                        {
                           if (sp2[k].IndexOf(sp1[j])!=-1)
                             {
                               ProductLargeDataModify=ProductLargeDataModify+sp2[k]+",";
                             }
                        }
                      }
                  }
             }
             else
             {
                 // With nothing selected, every entry of the last list is deleted from disk, but
                 // only when SiteFilePath resolves it inside the site root.
                 product_last_large  =product_last_large.Substring(0,product_last_large.Length-1);
                 string[] array      =product_last_large.Split(',');
                 for(int dd=0;dd<array.Length;dd++)
                 {
                     //删除原图片
		             string siteFile=SiteFilePath(array[dd]);
		             if(siteFile!=null)
		             {
		                 System_object.DeleteFile(siteFile);
		             }

                 }
             }
         }
         else
         {
         ProductLargeDataModify="";
         }
         //生成正确的材料方法
         if ( ProductLargeDataModify!="")
         {
          // Drops the trailing comma left by the loop above.
          ProductLargeDataModify =ProductLargeDataModify.Substring(0,ProductLargeDataModify.Length-1);
         }
	     //标记替换后的值
	     string Sql_ProductImagesData=null;
		 // When a last list was posted, the files of the stored product_images list (index 1) are
		 // deleted and the column gets the filtered list; otherwise the stored value is written
		 // back unchanged.
		 if (product_last_large.Trim()!="" && product_last_large.Trim()!=null)
		 {
		   //删除URL中的图片
		   string[]array2=ProductOldimage_info[1].Split(',');
		   for (int jj=0;jj<array2.Length;jj++)
		   {
		       //删除原图片
		        string siteFile=SiteFilePath(array2[jj]);
		        if(siteFile!=null)
		        {
		            System_object.DeleteFile(siteFile);
		        }
		   }
		   Sql_ProductImagesData=ProductLargeDataModify;
		 }
		 else
		 {
		      Sql_ProductImagesData=ProductOldimage_info[1];
		 }
		 
		 if (product_last_large.Trim()!="" && product_last_large.Trim()!=null)
		 {
		   //删除URL中的图片
		    string[]array2=ProductOldimage_info[1].Split(',');
		    for (int kk=0;kk<array2.Length;kk++)
		   {
		       //删除URL文件
		        System_object.DeleteFile(SiteFilePath(array2[kk]));
		   }
		   Sql_ProductImagesData=ProductLargeDataModify;
		 }
		 else
		 {
		      Sql_ProductImagesData=ProductOldimage_info[1];
		 }
		 //写Sql语句
         string ptypeid_String  =  ptypeid.Text.Trim(); 
         //sql参数
         List<SqlParameter> Sql_parameters = new List<SqlParameter>();
	     //处理自定义质料
         string Sql_new         =null;
         // The SET list starts with ptypeid; every later piece ends with a comma until
         // product_uptime closes it.
         Sql_new                ="update Lt_products set ptypeid=@ptypeid,";
         Sql_parameters.Add(new SqlParameter("@ptypeid",ptypeid_String));
	      //栏目
         Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
         Conn.Open();
         // Same column query as WriteColumHtml, so each column here matches a form input named
         // after colum_name.
         Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_catalog_colum where catalogid=@catalogid and colum_state=1 order by colum_order asc,colum_isdef desc",Conn);
         Lt_SqlCommand.Parameters.AddWithValue("@catalogid",Request_catalogid);
         sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
         // Numbers the parameters @colum1, @colum2 and so on, one per default column.
         int colum_index=0;
         while(sql数据读取Reader.Read())
         {
               //判断类型
                if(sql数据读取Reader["colum_isdef"].ToString().Trim()=="1")
                {
                    //数值和文本都以参数传入
                    colum_index++;
                    // Default columns (colum_isdef "1") are columns of Lt_products itself: the
                    // name from Lt_catalog_colum becomes the column identifier and the posted
                    // value a parameter, e.g. the second default column "price" adds
                    // "price=@colum2,".
                    Sql_new =Sql_new+""+sql数据读取Reader["colum_name"].ToString().Trim()+"=@colum"+colum_index+",";
                    Sql_parameters.Add(new SqlParameter("@colum"+colum_index,Request.Form[sql数据读取Reader["colum_name"].ToString().Trim()].ToString().Trim()));
                }
                else
                {
                // Other columns live in Lt_productslist and are updated at once on a separate
                // connection while this reader stays open; a missing form value is stored as "",
                // and a missing row means nothing is updated.
                List<SqlParameter> list_parameters = new List<SqlParameter>();
                list_parameters.Add(new SqlParameter("@colum_data",(Request.Form[sql数据读取Reader["colum_name"].ToString().Trim()] ?? "").Trim()));
                list_parameters.Add(new SqlParameter("@colid",sql数据读取Reader["colid"].ToString().Trim()));
                list_parameters.Add(new SqlParameter("@productid",Request_productid));
                list_parameters.Add(new SqlParameter("@colum_name",sql数据读取Reader["colum_name"].ToString().Trim()));
                ExecuteSqlWithParameters("update Lt_productslist set colum_data=@colum_data where colid=@colid and productid=@productid and colum_name=@colum_name",list_parameters);
                }
         }
         sql数据读取Reader.Close(); 
         Lt_SqlCommand.Dispose();
	     Conn.Close();
	     Conn = null;
	     //加上内容
         Sql_new =Sql_new+"product_remark=@product_remark,";
         Sql_parameters.Add(new SqlParameter("@product_remark",Request.Form["Lt_content"].ToString().Trim()));
         Sql_new =Sql_new+"product_pices=@product_pices,";
         Sql_parameters.Add(new SqlParameter("@product_pices",ProductImagesDataModify));
         Sql_new =Sql_new+"product_images=@product_images,";
         Sql_parameters.Add(new SqlParameter("@product_images",""+Sql_ProductImagesData));
         // product_uptime gets the server's current time as text, formatted by the current
         // culture.
         Sql_new =Sql_new+"product_uptime='"+System.DateTime.Now.ToString()+"'";
         Sql_new =Sql_new+" where productid=@productid";
         Sql_parameters.Add(new SqlParameter("@productid",Request_productid));
         // The label shows pageWords[6] only when the UPDATE ran without an exception.
         if(ExecuteSqlWithParameters(Sql_new,Sql_parameters))
         {
          ShowLabel.Text="<font color=\"#0000CC\">"+pageWords[6]+"</font>";
         //生成静态文件
         if(Conn_class.getColum_value("select html from Lt_sys_config")=="0")
         {
             System.Threading.Thread.Sleep(500);
             // When the html setting in Lt_sys_config is "0", the product's publish page is
             // fetched over http from the current SERVER_NAME and written to
             // ~/html/product_{id}.html.
             string loginin_site_true="http://"+Request.ServerVariables["SERVER_NAME"];
             string get_product_html_path ="/publish/product.aspx?id="+Request_productid+"";
             string put_product_html_path =Server.MapPath("~/html/")+"product_"+Request_productid+".html";
             System_object.MakeHtmlFile(loginin_site_true+get_product_html_path,put_product_html_path);
         }
        //生成静态文件
         }
        else
         {
          // A failed UPDATE shows the pageWords[7] message; files already saved or deleted stay
          // that way.
          ShowLabel.Text="<font color=\"#FF0000\">"+pageWords[7]+"</font>";
         }
    }
    //用于替换新上载的产品图片中以前有的图片
     public string Replace_ProductImages(string old_ProductImages,string new_ProductImages)
    {
        // If either list is empty, the new list is returned unchanged and nothing is deleted.
        string sss ="";
        sss =new_ProductImages;
        //旧质料和新质料库不为空
        if (old_ProductImages!="" && new_ProductImages!="")
        {
          //获得数据库的质料库
         string[]a =old_ProductImages.Split('|');
         //获得上载的质料库
         string[]b =new_ProductImages.Split('|');  
         //通过复选框标记是替换还是增加
         if(CheckBox1.Checked==true)
         {
            //删除以前相同的文件,可以不判断
            for (int d=0;d<a.Length;d++)
            {
                // With CheckBox1 checked, the new list replaces the whole album: each stored entry
                // longer than one character that is not a substring of the new list has its file
                // deleted.
                if (new_ProductImages.IndexOf(a[d])==-1 && a[d].Trim().Length>1)
                {
		            //删除原图片
		            try
		            {
                    // Stored entries look like "/product/folder7/name.jpg" and are resolved
                    // against the site root.
                    if(System.IO.File.Exists(Server.MapPath("~/")+a[d]))
		             {
		                System.IO.File.Delete(""+Server.MapPath("~/")+a[d]);
		             }
		            }
		            catch(Exception err)
		            {}
                }
            }
            //传上来的值不变
            sss=new_ProductImages;
         }
         else
         {
             //替换文件中的值
           //定义返回的值  
           string tmp ="";
           //以上传的文件为准
           if (a.Length>=b.Length)
           {
             //循环以上传的质料为准
             for (int i=0;i<b.Length;i++)
              {
                  //如果以前的值为空以当前的值为准
                 if (b[i].Trim().Length>1 && a[i].Trim().Length>1)
                  {
                    //删除以前的图片原来有值
                    //删除原图片
		            try
		            {
                    // Position by position, an entry counts as filled when it is longer than one
                    // character; when both old and new are filled, the old file is deleted and the
                    // new entry used.
                    if(System.IO.File.Exists(Server.MapPath("~/")+a[i]))
		             {
		                System.IO.File.Delete(""+Server.MapPath("~/")+a[i]);
		             }
		            }
		            catch(Exception err)
		            {}
                    tmp =tmp+b[i].Trim()+"|";
                  }
                  else if(b[i].Trim().Length>1)
                  {
                     // Only the new entry is filled, so it fills the slot.
                     tmp =tmp+b[i].Trim()+"|";
                  }
                  else
                  {
                     // The new entry is empty, so the old entry is kept.
                     tmp =tmp+a[i].Trim()+"|";
                  }
              }
             //循环质料库中为替换的值单独处理,不管b中是空与否
              for (int i=b.Length;i<a.Length;i++)
              {
               // Stored entries beyond the uploaded count are kept; old "A|B|C" with new "|N"
               // gives "A|N|C", and B's file is deleted.
               tmp =tmp+a[i].Trim()+"|";
              }
              // Drops the trailing "|".
              tmp =tmp.Substring(0,tmp.Length-1);
           }
           //以以前数据库里面的产品相册为准
           else
           {
             //循环以上传的质料为准
             for (int i=0;i<a.Length;i++)
              {
                  //如果以前的值为空以当前的值为准
                 if (a[i].Trim().Length>1 && b[i].Trim().Length>1)
                  {
                   //删除以前的图片原来有值
                    //删除原图片
		            try
		            {
                    // Same rule as the branch above, for when more slots were uploaded than are
                    // stored.
                    if(System.IO.File.Exists(Server.MapPath("~/")+a[i]))
		             {
		                System.IO.File.Delete(""+Server.MapPath("~/")+a[i]);
		             }
		            }
		            catch(Exception err)
		            {}
                    tmp =tmp+b[i].Trim()+"|";
                  }
                  else if(a[i].Trim().Length>1)
                  {
                     // The stored entry is filled and the upload is empty, so the stored entry is
                     // kept.
                     tmp =tmp+a[i].Trim()+"|";
                  }
                  else
                  {
                     // The stored entry is empty, so the uploaded one is used, even if it is also
                     // empty.
                     tmp =tmp+b[i].Trim()+"|";
                  }
              }
             //循环质料库中为替换的值单独处理,不管b中是空与否
              for (int i=a.Length;i<b.Length;i++)
              {
               // Uploaded entries beyond the stored count are appended as they are.
               tmp =tmp+b[i].Trim()+"|";
              }
              tmp =tmp.Substring(0,tmp.Length-1);
           }
          
           sss =tmp;
         }
        }
         // Returns the merged pipe-separated album that DordatoAction writes to product_pices.
         return sss;
     }
	 /*添加URL*/
	 protected void ItemCount_SelectedIndexChanged(object sender, System.EventArgs e)
	   {
	     // ItemCount is the requested number of upload rows; non-numeric text makes Convert throw.
	     int i=Convert.ToInt32(ItemCount.Text);
	     
	     // A value of 1 needs only the row Page_Load already built.
	     if(i!=1)
	     {
	         // First adds i empty rows, then i-1 rows whose controls go into Rows[k-1]; for i = 3,
	         // the controls land in Rows[1] and Rows[2] after Page_Load's Rows[0], and the rows
	         // added later stay empty. Rows built here are not recreated on the submit postback,
	         // but their file inputs are still posted and reach Request.Files.
	         for(int j=i;j>0;j--)
	         {
	             tr             = new TableRow();
                 tc             = new TableCell();
                 tc.Width       = 120;
                 tc.HorizontalAlign = HorizontalAlign.Center;
                 tr.Cells.Add(tc);  
                 tc             = new TableCell();
                 tc.Width       = 240;
                 tr.Cells.Add(tc);   
                 tc             = new TableCell();
                 tc.Width       =240;
                 tr.Cells.Add(tc);  
                 //行做行加到Table里面
                 Table1.Rows.Add(tr);
            }
	        //定义滚动文件的Literal
	        for(int k=2;k<=i;k++)
	        {
               System.Web.UI.WebControls.Literal tmpliteral       = new System.Web.UI.WebControls.Literal(); 
               // Numbers rows from 2 because Page_Load's row is 1.
               tmpliteral.Text                                    = ""+pageWords[5]+""+k+":"; 
               //定义Table中控件
               System.Web.UI.WebControls.FileUpload fileload      =new System.Web.UI.WebControls.FileUpload();
               System.Web.UI.WebControls.FileUpload fileload1     =new System.Web.UI.WebControls.FileUpload();
               //猎头
               tr             = new TableRow();
               tc             = new TableCell();
               tc.Width       = 120;
               tc.HorizontalAlign = HorizontalAlign.Center;
               tr.Cells.Add(tc);  
               tc             = new TableCell();
               tc.Width       = 240;
               tr.Cells.Add(tc);   
               tc             = new TableCell();
               tc.Width       =240;
               tr.Cells.Add(tc);  
               //行做行加到Table里面
               Table1.Rows.Add(tr);
               //向列添加控件
               Table1.Rows[k-1].Cells[0].Controls.Add(tmpliteral);
               Table1.Rows[k-1].Cells[1].Controls.Add(fileload);
               Table1.Rows[k-1].Cells[2].Controls.Add(fileload1);
	        }
	     }
	   }
    /*写产品栏目*/
    protected string WriteColumHtml(string catalogid,string productid)
    {
        //定义返回的值
        string returnColumValue="";
	    // The product row is read on Conn_ and kept open while the columns are read on Conn; each
	    // custom column opens a third connection.
	    Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_products where productid=@productid",Conn_);
        Lt_SqlCommand_.Parameters.AddWithValue("@productid",productid);
        sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
        // If the product does not exist, nothing is built, the method returns "", and the dropdown
        // and Lt_content stay untouched.
        if(sql数据读取Reader_.Read())
         {
          //显示产品折扣
          ptypeid.SelectedIndex=ptypeid.Items.IndexOf(ptypeid.Items.FindByValue(sql数据读取Reader_["ptypeid"].ToString()));
          //添加产品栏目
          Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
          Conn.Open();
          // Only active columns (colum_state 1) of the requested catalog, ordered by colum_order
          // and with default columns first on ties.
          Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_catalog_colum where catalogid=@catalogid and colum_state=1 order by colum_order asc,colum_isdef desc",Conn);
          Lt_SqlCommand.Parameters.AddWithValue("@catalogid",Request.QueryString["catalogid"].ToString());
          sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
          while(sql数据读取Reader.Read())
            {
               //显示标签
               returnColumValue=returnColumValue+"<tr><td height=\"30\">"+sql数据读取Reader["colum_text"].ToString().Trim()+"：\r";
               //判断类型
                if(sql数据读取Reader["colum_isdef"].ToString().Trim()=="1")
                {
                     //默认栏目
                     returnColumValue=returnColumValue+"<input id=\""+sql数据读取Reader["colum_name"].ToString().Trim()+"\" name=\""+sql数据读取Reader["colum_name"].ToString().Trim()+"\" type=\"text\" size=\"70\" maxlength=\"200\" runat=\"server\" value=\""+Server.HtmlEncode(sql数据读取Reader_[sql数据读取Reader["colum_name"].ToString().Trim()].ToString().Trim())+"\" "+sql数据读取Reader["colum_js"].ToString().Trim()+" />\r";
                }
                else
                {
                      //自定义栏目
                      //得到栏目类型和值
                     System.Data.SqlClient.SqlConnection listConn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                     listConn.Open();
                     System.Data.SqlClient.SqlCommand listCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_productslist where productid=@productid and colum_name=@colum_name",listConn);
                     listCommand.Parameters.AddWithValue("@productid",productid);
                     listCommand.Parameters.AddWithValue("@colum_name",sql数据读取Reader["colum_name"].ToString().Trim());
                     System.Data.SqlClient.SqlDataReader listReader=listCommand.ExecuteReader();
                     if(listReader.Read())
                     {
                        returnColumValue=returnColumValue+"<input id=\""+sql数据读取Reader["colum_name"].ToString().Trim()+"\" name=\""+sql数据读取Reader["colum_name"].ToString().Trim()+"\" type=\"text\" size=\"70\" maxlength=\"200\" runat=\"server\" value=\""+Server.HtmlEncode(listReader["colum_data"].ToString().Trim())+"\" "+sql数据读取Reader["colum_js"].ToString().Trim()+" />\r";
                     }
                     listReader.Close();
                     listCommand.Dispose();
	                 listConn.Close();
	                 listConn = null;
                }
                // Set inside the loop, so Lt_content gets product_remark only when the catalog has
                // at least one active column.
                Lt_content.Value=sql数据读取Reader_["product_remark"].ToString().Trim();
                returnColumValue=returnColumValue+"</td></tr>\r";
            }
          sql数据读取Reader.Close(); 
          Lt_SqlCommand.Dispose();
	      Conn.Close();
	      Conn = null;
	     //添加产品栏目结束
        }
        // The outer reader and Conn_ are closed after the nested connections, since the column
        // loop reads field values from this reader.
        sql数据读取Reader_.Close(); 
        Lt_SqlCommand_.Dispose();
	    Conn_.Close();
	    Conn_ = null;
	    return returnColumValue;
    }
   //获得数据库中的质料库
   protected  string[]  ProductOldimage(string productid)
   {
                //定义返回的值  
        string[] returnMessage=new string[2];
	    Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        // Index 0 holds product_pices (pipe-separated), index 1 holds product_images
        // (comma-separated).
        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select productid,product_pices,product_images from Lt_products where productid=@productid",Conn_);
        Lt_SqlCommand_.Parameters.AddWithValue("@productid",productid);
        sql数据读取Reader_=Lt_SqlCommand_.ExecuteReader();
        // If no product matches, both entries stay null.
        if(sql数据读取Reader_.Read())
         {
             //原来产品图片
             returnMessage[0]=sql数据读取Reader_["product_pices"].ToString().Trim();
             //原来URL
             returnMessage[1]=sql数据读取Reader_["product_images"].ToString().Trim();
         }
        sql数据读取Reader_.Close(); 
        Lt_SqlCommand_.Dispose();
	    Conn_.Close();
	    Conn_ = null;
        return returnMessage;
   }
    //获得网站根目录下的文件完整路径,不在根目录下时返回null
    private string SiteFilePath(string relativePath)
    {
        // Any exception, such as invalid path characters, makes the result null.
        try
        {
            string root = System.IO.Path.GetFullPath(Server.MapPath("~/"));
            // The relative path is appended to the root and normalized, so
            // "/product/folder3/a.jpg" resolves under the site root while "../x" may resolve
            // outside it.
            string full = System.IO.Path.GetFullPath(root + relativePath);
            // The trailing separator keeps a root such as "C:\site" from matching "C:\site2\...".
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                root = root + System.IO.Path.DirectorySeparatorChar;
            }
            // The match ignores case; a path outside the root gives null, and callers skip
            // deleting it.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full : null;
        }
        catch (Exception)
        {
            return null;
        }
    }
    //执行带参数的sql语句
    private bool ExecuteSqlWithParameters(string sqlText,List<SqlParameter> parameters)
    {
        bool returnValue=false;
        try
        {
            // Each call opens its own connection, and the using blocks close it even when the
            // command throws.
            using (System.Data.SqlClient.SqlConnection execConn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn()))
            {
                execConn.Open();
                using (System.Data.SqlClient.SqlCommand execCommand = new System.Data.SqlClient.SqlCommand(sqlText,execConn))
                {
                    execCommand.Parameters.AddRange(parameters.ToArray());
                    execCommand.ExecuteNonQuery();
                    // True means ExecuteNonQuery finished; the row count is not checked, so an
                    // UPDATE that matches no rows still returns true.
                    returnValue=true;
                }
            }
        }
        catch(Exception)
        {
            // Any exception, connection or SQL, is reported only as false.
            returnValue=false;
        }
        return returnValue;
    }
    //验证是否登录
    /*判断用户登录*/
    
	protected bool checkedUlogin()
	 {
	     //判断是否有操作权限
	     bool returnCheckedValue=false;
	     // The user counts as logged in when the session value Adm_LantLoginID converts to a
	     // non-empty string; the value itself is not checked further.
	     if(Convert.ToString(Session["Adm_LantLoginID"])==null || Convert.ToString(Session["Adm_LantLoginID"])=="")
	     {
             returnCheckedValue=false;
	     }
         else
         {
            returnCheckedValue=true;
         }
         return returnCheckedValue;
	 }
}
