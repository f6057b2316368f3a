/*
 * Shows a project-request form and two template-driven HTML lists. On the first load, Page_Load
 * fills two checkable lists from lookup tables and prefills the contact fields from the session
 * user. On submit, Button1_Click checks the typed verification text against a session value and
 * keeps at most the first uploaded file. It then inserts one row into Lt_object_code and redirects
 * according to the result. ProjectList1Col and WebAdvs1Col each read rows, fill one copy of a row
 * fragment per record and put the result back into the outer template. Page_Load and both list
 * methods share the Conn, Lt_SqlCommand and reader fields, opening and closing them in turn.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

public partial class project : System.Web.UI.Page
{
    ConnClass Conn_class=new ConnClass();//连接类
    SysClass System_object=new SysClass();//系统函数

    /// <summary>
    /// Set on every request, postbacks included, from Conn_class.WebPageWords for this page name.
    /// </summary>
    public string[] WebPageKeyWords;
    /// <summary>
    /// Loaded from xml/project.xml; index 15 supplies the submit button caption.
    /// </summary>
    public string[] pageWords;
    /// <summary>
    /// These three fields are reused by Page_Load, ProjectList1Col and WebAdvs1Col. Each method
    /// opens Conn, reads, then closes it and sets it to null, so their calls must not overlap.
    /// </summary>
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A null result sends the user to the message page. Response.Redirect(url) ends the
        // response, so nothing below runs in that case.
        pageWords=System_object.PageWords(17,"project.aspx",Server.MapPath("~/xml/project.xml"));
        if(pageWords==null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        WebPageKeyWords=Conn_class.WebPageWords("project.aspx");
        // Runs only on the first request; on postback the controls keep their values and
        // selections from view state.
        if (!IsPostBack)
        {
           //提交表单
           Button1.Text=pageWords[15];
           //网站版权
           WebCopyRight.Text=Conn_class.getWebCopyRight();

           //客户登录取数据
           string[] user_data=Conn_class.getUserArray(Convert.ToString(Session["VUserLoginID"]));
           // Convert.ToString turns a missing session value into an empty string before the
           // lookup. In the returned array, index 3 holds the email and index 4 the QQ number, not
           // the other way round.
           if(user_data!=null)
           {
             user_name.Text=user_data[1];
             user_telephone.Text=user_data[2];
             user_qq.Text=user_data[4];
             user_email.Text=user_data[3];
           }

           //读取技术类型
           tech_lang.Items.Clear();
           // One connection serves both lookup queries. Each reader is closed before the next
           // command runs, since a SqlConnection normally allows only one open reader at a time.
           Conn=new SqlConnection(Conn_class.Return_Conn());
           Conn.Open();
           Lt_SqlCommand=new SqlCommand("select * from Lt_code_class order by product_typeorder asc",Conn);
           sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
           while(sql数据读取Reader.Read())
           {
             // Item text is product_type and value is ptypeid. Button1_Click joins the selected
             // items' Text, so names rather than ids are what get stored.
             tech_lang.Items.Add(new ListItem(sql数据读取Reader["product_type"].ToString().Trim(), sql数据读取Reader["ptypeid"].ToString().Trim()));
           }
           sql数据读取Reader.Close();
           Lt_SqlCommand.Dispose();

           //读取操作系统
           operation_os.Items.Clear();
           Lt_SqlCommand=new SqlCommand("select * from Lt_operation_class order by system_typeorder asc",Conn);
           sql数据读取Reader=Lt_SqlCommand.ExecuteReader();
           while(sql数据读取Reader.Read())
           {
             // Same pattern: system_type is shown and systemid is the value, and again only the
             // text is saved on submit.
             operation_os.Items.Add(new ListItem(sql数据读取Reader["system_type"].ToString().Trim(), sql数据读取Reader["systemid"].ToString().Trim()));
           }
           sql数据读取Reader.Close();
           Lt_SqlCommand.Dispose();
           // Closing and nulling the shared field leaves it free for the list methods called while
           // the page renders.
           Conn.Close();
           Conn=null;
        }
    }

    //<!--取页面内容-->
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    //<!--取页面内容-->

    protected void Button1_Click(object sender, EventArgs e)
    {
        // An empty session login ID means an anonymous visitor, whose row is stored with userid
        // "0".
        string UserLoginID="0";
        if(Convert.ToString(Session["VUserLoginID"])!="")
        {
           UserLoginID=Convert.ToString(Session["VUserLoginID"]);
        }
        string code_title_txt=System_object.我要替换字符串内容(code_title.Text);
        string tech_lang_txt=null;
        //处理技术类型
        foreach(ListItem item in tech_lang.Items)
        {
           if(item.Selected)
           {
             // Builds a comma-joined list of the selected names. For example, picking "C#" and
             // "Java" gives "C#,Java,", and the trailing comma is cut below.
             tech_lang_txt=tech_lang_txt + item.Text + ",";
           }
        }
        // With nothing selected the text stays null, and it is later stored as an empty string
        // through the ?? in the insert.
        if(tech_lang_txt!=null)
        {
           tech_lang_txt=tech_lang_txt.Substring(0,(tech_lang_txt.Length)-1);
        }
        //处理操作系统
        string operation_os_txt=null;
        foreach(ListItem item in operation_os.Items)
        {
           if(item.Selected)
           {
             operation_os_txt=operation_os_txt + item.Text + ",";
           }
        }
        if(operation_os_txt!=null)
        {
           operation_os_txt=operation_os_txt.Substring(0,(operation_os_txt.Length)-1);
        }
        //处理操作系统
        string code_time_txt=System_object.Check_Integer(code_time.Text);
        string code_money_txt=System_object.Check_Integer(code_money.Text);
        string code_exp_txt=System_object.我要替换字符串内容(code_exp.Text);
        string code_remark_txt=System_object.我要替换字符串内容(code_remark.Text);
        string user_name_txt=System_object.我要替换字符串内容(user_name.Text);
        string user_telephone_txt=System_object.我要替换字符串内容(user_telephone.Text);
        string user_qq_txt=System_object.我要替换字符串内容(user_qq.Text);
        string user_email_txt=System_object.我要替换字符串内容(user_email.Text);

        // DateTime.Now.ToString() uses the current culture's format, and it is stored as text in
        // code_now.
        string user_date=System.DateTime.Now.ToString();
        //上载设置
        int Upload_size=2000000; //上载限制2000K

        //上传路慢
        string upPath = "/public/code/";
        //上载判断=========================================================================
        string confirm_data_txt = System_object.我要替换字符串内容(confirm_data.Text); //验证数据
        // Both conditions must hold, so an empty session value fails even when the typed text is
        // also empty. A mismatch reloads a blank form.
        if(Convert.ToString(Session["ConfirmImageNumber"])!="" && Convert.ToString(Session["ConfirmImageNumber"])==confirm_data_txt)
        {
            // Cleared at once so one verification value can back only one submission.
            Session["ConfirmImageNumber"]="";
            string Update_file = null;
            string files="";
            HttpFileCollection uploadFiles = System.Web.HttpContext.Current.Request.Files;
            try
            {
               // Every posted file is visited, but only the one at index 0 can pass the check
               // below.
               for(int i = 0; i < uploadFiles.Count; i++)
               {
                 HttpPostedFile postedFile = uploadFiles[i];
                 string fileName = Path.GetFileName(postedFile.FileName);
                 int fileSize = postedFile.ContentLength;
                 string fileExtension = Path.GetExtension(fileName);
                 // Stripping '-', ':' and the space turns "yyyy-MM-dd HH:mm:ss" into 14 digits.
                 // Those digits plus the extension become the stored file name, so the uploaded
                 // name is discarded.
                 string fileDateTime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                 fileDateTime=fileDateTime.Replace(":","");
                 fileDateTime=fileDateTime.Replace("-","");
                 fileDateTime=fileDateTime.Replace(" ","");
                 // The size must be strictly under 2,000,000 bytes.
                 if(i==0 && fileSize < Upload_size)
                 {
                     // The extension is lowercased first, so ".JPG" and ".Zip" are accepted as
                     // well.
                     if(fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg" || fileExtension.ToLower() == ".doc" || fileExtension.ToLower() == ".xls" || fileExtension.ToLower() == ".rar" || fileExtension.ToLower() == ".zip" || fileExtension.ToLower() == ".psd")
                     {
                       fileName=fileDateTime+fileExtension;
                       if (fileName.Trim().IndexOf(".") != -1)
                       {
                         // files keeps the virtual path "/public/code/<digits><ext>" for the
                         // code_file column, while SaveAs writes to the mapped physical folder.
                         files=upPath+fileName;
                       }
                       postedFile.SaveAs(System.Web.HttpContext.Current.Request.MapPath(upPath) + fileName);
                     }
                 }
               }
            }
            catch (Exception ex)
            {
            }
            // Empty when no file qualified, so code_file is stored as "".
            Update_file=files;
            // The 14 parameters must stay in the same order as the column list. code_confirm is
            // always inserted as the literal 0.
            string Lt_sql="insert into Lt_object_code(userid,";//1
            Lt_sql+="code_title,tech_lang,operation_os,code_time,code_money,";//2
            Lt_sql+="code_exp,code_remark,code_file,user_name,user_telephone,";//3
            Lt_sql+="user_qq,user_email,code_now,code_confirm) values(";//4
            Lt_sql+="@userid,@code_title,@tech_lang,@operation_os,@code_time,@code_money,";
            Lt_sql+="@code_exp,@code_remark,@code_file,@user_name,@user_telephone,";
            Lt_sql+="@user_qq,@user_email,@code_now,0)";
            bool saved;
            try
            {
              using (SqlConnection insertConn = new SqlConnection(Conn_class.Return_Conn()))
              using (SqlCommand insertCmd = new SqlCommand(Lt_sql, insertConn))
              {
                // The ?? "" makes every parameter carry a value, because the tech and OS lists are
                // null when nothing was selected.
                insertCmd.Parameters.AddWithValue("@userid", UserLoginID ?? "");
                insertCmd.Parameters.AddWithValue("@code_title", code_title_txt ?? "");
                insertCmd.Parameters.AddWithValue("@tech_lang", tech_lang_txt ?? "");
                insertCmd.Parameters.AddWithValue("@operation_os", operation_os_txt ?? "");
                insertCmd.Parameters.AddWithValue("@code_time", code_time_txt ?? "");
                insertCmd.Parameters.AddWithValue("@code_money", code_money_txt ?? "");
                insertCmd.Parameters.AddWithValue("@code_exp", code_exp_txt ?? "");
                insertCmd.Parameters.AddWithValue("@code_remark", code_remark_txt ?? "");
                insertCmd.Parameters.AddWithValue("@code_file", Update_file ?? "");
                insertCmd.Parameters.AddWithValue("@user_name", user_name_txt ?? "");
                insertCmd.Parameters.AddWithValue("@user_telephone", user_telephone_txt ?? "");
                insertCmd.Parameters.AddWithValue("@user_qq", user_qq_txt ?? "");
                insertCmd.Parameters.AddWithValue("@user_email", user_email_txt ?? "");
                insertCmd.Parameters.AddWithValue("@code_now", user_date ?? "");
                insertConn.Open();
                // Counts as saved when at least one row is affected; any exception while opening
                // or executing counts as not saved.
                saved = insertCmd.ExecuteNonQuery() > 0;
              }
            }
            catch (Exception)
            {
              saved = false;
            }
            if(saved)
            {
             Button1.Enabled=false;
             // Success goes to message.aspx with action=project, and failure reloads an empty
             // form.
             Response.Redirect("message.aspx?action=project");
            }else{
             Response.Redirect("project.aspx");
            }
        }else{
            //上载判断=========================================================================
            Response.Redirect("project.aspx");
        }
    }

    //编号列表只允许数字和逗号
    private static bool IsIdList(string value)
    {
      // Null and empty pass; otherwise only digits, commas and whitespace are allowed. For
      // example, "3, 7" passes and "3a" fails.
      return value == null || Regex.IsMatch(value, @"^[0-9,\s]*$");
    }

    //前台文章列表
    public string ProjectList1Col(string classid,string noclassid,int showItem,int Pic_width)
    {
      // A config value of "1" makes links point to article.aspx?id=N; any other value gives
      // /html/article_N.html.
      string htmlUrl = Conn_class.getColum_value("select html from Lt_sys_config");//URL模式
      string s = null;//SQL文
      string htm1 = null;//执行记录
      string htm2 = null;//临时变量1
      string htm3 = null;//临时变量2
      string htm = null;//临时变量
      string showItem_txt = null;
      bool noClassID = false;
      try
      {
        if (!IsIdList(classid) || !IsIdList(noclassid))
        {
          // A rejected list returns null, while a failure inside the query returns "".
          return null;
        }
        if (noclassid != "" && noclassid != null)
        {
          noClassID = true;
        }
        if (showItem > 0)
        {
          // A showItem of 0 or less leaves TOP out and returns every row. For example, 5 gives
          // "select  top 5 * from ...".
          showItem_txt = " top " + showItem + " ";
        }
        //判断当前所有文章
        if ((classid == "" || classid == null))
        {
          // Four query shapes result from the mix of an empty or given classid and an empty or
          // given noclassid, all newest articleid first.
          if (noClassID)
          {
            s = "select " + showItem_txt + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";//执行语句
          }
          else
          {
            s = "select " + showItem_txt + "* from Lt_article_data_view order by articleid desc";//执行语句
          }
        }
        else //判断该类文章
        {
          if (noClassID)
          {
            s = "select " + showItem_txt + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";//执行语句
          }
          else
          {
            s = "select " + showItem_txt + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";//执行语句
          }
        }
        // Element 1 is the row fragment repeated per record. Element 0 is the whole template,
        // whose copy of that fragment is replaced by all rows at the end.
        string[] templatehtm_Arr = Conn_class.getTemplate(Server.MapPath("~/template/ProjectList1Col.html"), 1);
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand(s, Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        while (sql数据读取Reader.Read())
        {
          // Each row starts from a fresh copy of the fragment: $_item2 becomes article_time and
          // $_item1 becomes a text link or an image link.
          htm2 = templatehtm_Arr[1];
          htm2 = htm2.Replace("$_item2", sql数据读取Reader["article_time"].ToString());//item--2
          if (htmlUrl == "1")//HTML URL
          {
            // The image form is used only when image_title is not "0" and article_image1 is
            // non-empty; its width comes from Pic_width.
            if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
            {
              htm = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim()+ "\" /></a>";
              htm2 = htm2.Replace("$_item1", htm);//item--1
            }
            else
            {
              htm2 = htm2.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");//item--1
            }
          }//HTML URL
          else
          {
            if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
            {

              htm = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
              htm2 = htm2.Replace("$_item1", htm);//item--1
            }
            else
            {
              htm2 = htm2.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");//item--1
            }							  
          }
          // Rows are joined with a carriage return.
          htm3 = htm3 + htm2 + "\r";
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;
        //读取HTML模版
        templatehtm_Arr[0] = templatehtm_Arr[0].Replace(templatehtm_Arr[1], htm3);
        htm1 = templatehtm_Arr[0];
      }//try
      catch (Exception e)
      {
        // On any failure an empty string is returned in place of the list markup.
        htm1 = "";
      }
      return htm1;
    }
    //前台文章列表----------------



    //前台滚动图片
    public string WebAdvs1Col(int advItems)
    {
      string htm1 = null;
      string htm2 = null;
      string htm3 = null;
      try
      {
          string[] templatehtm_Arr = Conn_class.getTemplate(Server.MapPath("~/template/WebAdvs1Col.html"), 1);
          Conn = new SqlConnection(Conn_class.Return_Conn());
          Conn.Open();
          // advItems goes straight into TOP, so 0 returns no rows. Rows come highest links_order
          // first.
          Lt_SqlCommand = new SqlCommand("select top " + advItems + " * from Lt_webadvs order by links_order desc", Conn);
          sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
          while (sql数据读取Reader.Read())
          {
            htm2 = templatehtm_Arr[1];
            // A non-empty links_file gives an image link sized by links_width; otherwise the title
            // is shown as a text link.
            if(sql数据读取Reader["links_file"].ToString().Trim()!=null && sql数据读取Reader["links_file"].ToString().Trim()!="")
            {
              htm3="<a href=\""+sql数据读取Reader["links_url"].ToString()+"\"><img src=\""+sql数据读取Reader["links_file"].ToString()+"\" width=\""+sql数据读取Reader["links_width"].ToString()+"\" border=\"0\" alt=\""+sql数据读取Reader["links_title"].ToString().Trim()+"\" /></a>";
              htm2 = htm2.Replace("$_item1", htm3);//item--1
            }
            else
            {
              htm2 = htm2.Replace("$_item1", "<a href=\"" + sql数据读取Reader["links_url"].ToString() + "\" title=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\">" + sql数据读取Reader["links_title"].ToString().Trim() + "</a>");//item--1
            }
            htm1 = htm1 + htm2 + "\r";
          }
          sql数据读取Reader.Close();
          Lt_SqlCommand.Dispose();
          Conn.Close();
          Conn = null;
          //读取HTML模版
          templatehtm_Arr[0] = templatehtm_Arr[0].Replace(templatehtm_Arr[1], htm1);
          htm2 = templatehtm_Arr[0];
      }//try
      catch (Exception e)
      {
        // Errors here return null, unlike ProjectList1Col, which returns "".
        htm2 = null;
      }
      return htm2;
    }
    //前台滚动图片----------------
}
