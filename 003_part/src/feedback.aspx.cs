using System;
using System.Data.SqlClient;


using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text.RegularExpressions;

public partial class feedback : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    /// <summary>
    /// pageWords is rebuilt from feedback.xml on every request, and the page reads it by position
    /// (index 10 for the button), so the list must have at least that many entries.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;

    /// <summary>
    /// Reused by ProjectList1Col and WebAdvs1Col. Each call replaces these with new objects, closes
    /// them after its rows are read and sets Conn back to null.
    /// </summary>
    public  SqlConnection Conn;
    public  SqlCommand Lt_SqlCommand;
    public  SqlDataReader sql数据读取Reader;

    protected publish_webtop Pager1;
    protected Literal Literal1;
    protected TextBox say_title;
    protected TextBox say_remark;
    protected FileUpload FileUpload1;
    protected TextBox say_user;
    protected TextBox say_telephone;
    protected TextBox say_qq;
    protected TextBox say_email;
    protected TextBox confirm_data;
    protected Button Button1;
    protected HtmlForm form1;
    protected Literal WebCopyRight;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A null result sends the visitor to the configuration message. Response.Redirect ends the
        // response here, so the pageWords[10] read below never sees null.
        pageWords = System_object.PageWords(12, "feedback.aspx", Server.MapPath("~/xml/feedback.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?action=pagecfg");
        }

        WebPageKeyWords = Conn_class.WebPageWords("feedback.aspx");

        if (!IsPostBack)
        {

            Button1.Text = pageWords[10];

            WebCopyRight.Text = Conn_class.getWebCopyRight();

            string[] pageUser;

            // Convert.ToString turns a missing session entry into an empty string, and that is
            // what getUserArray receives for a visitor who is not signed in. A null array leaves
            // the boxes empty.
            pageUser = Conn_class.getUserArray(Convert.ToString(Session["VUserLoginID"]));
            if (pageUser != null)
            {
                // Array slots map as name 1, telephone 2, email 3 and QQ 4; QQ is read from the
                // later slot.
                say_user.Text = pageUser[1];
                say_telephone.Text = pageUser[2];
                say_qq.Text = pageUser[4];
                say_email.Text = pageUser[3];
            }
        }
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {

        string s_user;

        // Anonymous feedback is stored with userid "0", and a signed-in visitor's session id
        // replaces it.
        s_user = "0";
        if (Convert.ToString(Session["VUserLoginID"]) != "")
        {
            s_user = Convert.ToString(Session["VUserLoginID"]);
        }

        string f_say_title;
        string f_say_remark;

        string f_say_user;
        string f_say_telephone;
        string f_say_qq;
        string f_say_email;




        string f_text;

        f_say_title = System_object.我要替换字符串内容(say_title.Text);
        f_say_remark = System_object.我要替换字符串内容(say_remark.Text);
        f_say_user = System_object.我要替换字符串内容(say_user.Text);
        f_say_telephone = System_object.我要替换字符串内容(say_telephone.Text);
        f_say_qq = System_object.我要替换字符串内容(say_qq.Text);
        f_say_email = System_object.我要替换字符串内容(say_email.Text);
      
        f_text = System_object.我要替换字符串内容(confirm_data.Text);

        // An empty session code (none issued, or already used) and a wrong code both reload
        // feedback.aspx without saving anything.
        if (Convert.ToString(Session["ConfirmImageNumber"]) != "")
        {
            if (Convert.ToString(Session["ConfirmImageNumber"]) == f_text)
            {
                // Removing the code on a match means a resubmitted form finds an empty session
                // value and fails the outer check.
                Session.Remove("ConfirmImageNumber");
                int i;
                int FileSize;

                string rootDir;
                string s_path=null;

                HttpFileCollection uploadFiles;
                uploadFiles = HttpContext.Current.Request.Files;

                // Compared with ContentLength in bytes using strict less-than, so a file of
                // exactly 2000000 bytes is not saved.
                FileSize = 2000000;  //修改文件大小
                rootDir = "/public/files/"; //修改文件路径
               
                try
                {
                    // The loop visits every posted file, but the i == 0 test below lets only the
                    // first entry in Request.Files be saved.
                    for (i = 0; i < uploadFiles.Count; i++)
                    {
                        HttpPostedFile postedFile = uploadFiles[i];

                        string fileName, fileExtension;
                        int fileSize;

                        string s_text;

                        fileName = Path.GetFileName(postedFile.FileName);
                        fileSize = postedFile.ContentLength;
                        fileExtension = Path.GetExtension(fileName);

                        // The stored file name is the current time with its separators removed, 14
                        // digits in yyyyMMddHHmmss order, plus the original extension. The
                        // client's own name is dropped, and two uploads in the same second get the
                        // same name.
                        s_text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        s_text = s_text.Replace(":", "");
                        s_text = s_text.Replace("-", "");
                        s_text = s_text.Replace(" ", "");

                        if (i == 0 && fileSize < FileSize)
                        {

                            // Extensions are lower-cased first, so "REPORT.JPG" passes as ".jpg".
                            // Any other extension, or none, saves nothing and leaves s_path null.
                            if (fileExtension.ToLower() == ".rar" || fileExtension.ToLower() == ".doc"
                                || fileExtension.ToLower() == ".xls" || fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg")
                                {
                                    fileName = s_text + fileExtension;
                                    postedFile.SaveAs(HttpContext.Current.Request.MapPath(rootDir) + fileName);
                                    // s_path is set only after SaveAs returns, so a failed save
                                    // leaves it null. It holds just the generated name, without
                                    // the folder.
                                    if (fileName.Trim().IndexOf(".") != -1)
                                    {
                                        s_path = fileName;
                                    }

                                }

                         
                        }


                    }
                }
                catch (Exception)
                {
                   
                }




                // Runs whether or not a file was saved, and ExecuteSqlWithParameters turns a null
                // s_path into an empty string. Success redirects to the feedback message page and
                // failure reloads the form.
                if (ExecuteSqlWithParameters("insert into Lt_user_say(say_title,say_remark,userid,say_user,say_telephone,say_qq,say_email,say_file) values(@say_title,@say_remark,@userid,@say_user,@say_telephone,@say_qq,@say_email,@say_file)",
                    new SqlParameter("@say_title", f_say_title),
                    new SqlParameter("@say_remark", f_say_remark),
                    new SqlParameter("@userid", s_user),
                    new SqlParameter("@say_user", f_say_user),
                    new SqlParameter("@say_telephone", f_say_telephone),
                    new SqlParameter("@say_qq", f_say_qq),
                    new SqlParameter("@say_email", f_say_email),
                    new SqlParameter("@say_file", s_path)))
                {
                    System.Threading.Thread.Sleep(500);
                    Response.Redirect("message.aspx?action=feedback");
                }
                else
                {
                    Response.Redirect("feedback.aspx");
                }
            }
            else
            {
                Response.Redirect("feedback.aspx");
            }
        }
        else
        {
            Response.Redirect("feedback.aspx");
        }
    }

    //=======产品列表======
    public string ProjectList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {

        // Returns one HTML block listing rows of Lt_article_data_view, newest articleid first.
        // classid limits the rows to one class, noclassid excludes a comma list of classes,
        // showItem above zero caps the count and Pic_width sets the image width. A config value of
        // "1" selects article.aspx?id= links, and any other value selects /html/article_{id}.html
        // links. Any exception returns an empty string.
        string s_picview;


        s_picview = Conn_class.getColum_value("select html from Lt_sys_config");

        string s_sqlStr;
        string s_items;
        string s_middle = null;
        string s_itemStr = null;
        string s_returnStr;
        string[] s_temp;

        string s_pic;

        string s_noclassid_yes;

        s_noclassid_yes = "no";


        try
        {
            if ((!(noclassid == "")) && (!(noclassid == null)))
            {
                s_noclassid_yes = "yes";
                // Only digits and commas survive, so "3, 5;x" becomes "3,5" before it is placed in
                // the NOT IN list.
                noclassid = Regex.Replace(noclassid, "[^0-9,]", "");
            }

            // For showItem 5 the prefix is " top 5 ", giving "select  top 5 * from ...". Zero or a
            // negative value drops the prefix, so every row is returned.
            if (showItem > 0)
            {
                s_items = " top " + showItem + " ";
              
            }
            else
            {
                s_items = null;
            }

            // The four branches combine "all classes" or "one class" with "exclusions given" or
            // "no exclusions".
            if (classid == "" | classid == null)
            {
                //===========构建的sql语句开始
                if (s_noclassid_yes == "yes")
                {
                    s_sqlStr = "select " + s_items + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";

                }
                else
                {
                    s_sqlStr = "select " + s_items + "* from Lt_article_data_view order by articleid desc";

                }
                //=========构建的sql语句结束  		
            }
            else
            {
                //===========构建的sql语句开始
                if (s_noclassid_yes == "yes")
                {
                    s_sqlStr = "select " + s_items + "* from Lt_article_data_view where classid=@classid and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    s_sqlStr = "select " + s_items + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
                //===========构建的sql语句结束
            }


            // Slot 0 is the whole template and slot 1 is an item fragment found inside it. The
            // fragment is filled once per row, and the joined result later replaces it in slot 0.
            s_temp = Conn_class.getTemplate(Server.MapPath("~/template/ProjectList1Col.html"), 1);

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();

            Lt_SqlCommand = new SqlCommand(s_sqlStr, Conn);
            // Added for every query, although only the two single-class branches reference
            // @classid.
            Lt_SqlCommand.Parameters.AddWithValue("@classid", classid ?? "");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // Each row starts from a fresh copy of the fragment. $_item2 takes article_time
                // and $_item1 takes an image link or a text link.
                s_itemStr = s_temp[1];
                s_itemStr = s_itemStr.Replace("$_item2", sql数据读取Reader["article_time"].ToString());

                if (s_picview == "1")
                {
                    // The image form is used when image_title is anything but "0" and
                    // article_image1 is non-blank. Otherwise the trimmed title becomes the link
                    // text.
                    if ((sql数据读取Reader["image_title"].ToString().Trim() != "0") && (sql数据读取Reader["article_image1"].ToString().Trim() != null) && (sql数据读取Reader["article_image1"].ToString().Trim() != ""))
                    {
                        s_pic = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                        s_itemStr = s_itemStr.Replace("$_item1", s_pic);
                    }
                    else
                    {
                        s_itemStr = s_itemStr.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                    }
                }
                else
                {

   
                    if ((sql数据读取Reader["image_title"].ToString().Trim() != "0") && (sql数据读取Reader["article_image1"].ToString().Trim() != null) && (sql数据读取Reader["article_image1"].ToString().Trim() != ""))
                    {
                        s_pic = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                        s_itemStr = s_itemStr.Replace("$_item1", s_pic);
                    }
                    else
                    {
                        s_itemStr = s_itemStr.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");

                    }

                }
                  
                    s_middle = s_middle + s_itemStr + "\r";
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            // With no rows s_middle is still null, and String.Replace with a null replacement
            // removes the fragment, so only the template's surrounding markup is returned.
            s_temp[0] = s_temp[0].Replace(s_temp[1], s_middle);
            s_returnStr = s_temp[0];


        }
        catch (Exception)
        {
            s_returnStr = "";
        }

        return s_returnStr;

    }

     //==========广告图片链接
    public string WebAdvs1Col(int advItems)
    {
        // Builds the advert block from the top advItems rows of Lt_webadvs in descending
        // links_order, using the same fragment scheme as ProjectList1Col. It returns null rather
        // than an empty string when anything fails.
        string s_itemStr = null;
        string s_returnStr;
        string[] s_temp;
        string s_middle = null;
        string s_pic;

        try
        {
            s_temp = Conn_class.getTemplate(Server.MapPath("~/template/WebAdvs1Col.html"), 1);

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // advItems is formatted as plain digits in the TOP clause, and a value of 0 yields an
            // empty list.
            Lt_SqlCommand = new SqlCommand("select top " + advItems + " * from Lt_webadvs order by links_order desc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                s_itemStr = s_temp[1];


                // A non-blank links_file gives an image sized by links_width. Otherwise
                // links_title becomes the link text.
                if (sql数据读取Reader["links_file"].ToString().Trim() != null && sql数据读取Reader["links_file"].ToString().Trim() != "")
                {
                    s_pic = "<a href=\"" + sql数据读取Reader["links_url"].ToString() + "\"><img src=\"" + sql数据读取Reader["links_file"].ToString() + "\" width=\"" + sql数据读取Reader["links_width"].ToString() + "\" border=\"0\" alt=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\" /></a>";
                    s_itemStr = s_itemStr.Replace("$_item1", s_pic);
                }
                else
                {
                    s_itemStr = s_itemStr.Replace("$_item1", "<a href=\"" + sql数据读取Reader["links_url"].ToString() + "\" title=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\">" + sql数据读取Reader["links_title"].ToString().Trim() + "</a>");

                }

                s_middle = s_middle + s_itemStr + "\r";
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            s_temp[0] = s_temp[0].Replace(s_temp[1], s_middle);
            s_returnStr = s_temp[0];


        }
        catch (Exception)
        {
            s_returnStr = null;
        }

        return s_returnStr;

    }

    /// <summary>
    /// Runs one statement on its own connection, which the using blocks close even when it throws.
    /// A null parameter value is replaced by an empty string before the parameter is added, so a
    /// missing attachment is stored as "" rather than NULL. It returns true when ExecuteNonQuery
    /// completes and false on any exception, and Button1_Click picks its redirect from that result.
    /// </summary>
    private bool ExecuteSqlWithParameters(string sqlText, params SqlParameter[] parameters)
    {
        try
        {
            using (SqlConnection sqlConn = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand sqlCommand = new SqlCommand(sqlText, sqlConn))
            {
                foreach (SqlParameter parameter in parameters)
                {
                    if (parameter.Value == null)
                    {
                        parameter.Value = "";
                    }
                    sqlCommand.Parameters.Add(parameter);
                }
                sqlConn.Open();
                sqlCommand.ExecuteNonQuery();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
