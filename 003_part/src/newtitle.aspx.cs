/*
 * Serves a page for posting a new forum topic. The first load fills the labels, the contact boxes
 * of a signed-in visitor and the class drop-down from Lt_bbs_class. On submit the handler reads
 * the subtitle switch from Lt_sys_config, checks the confirmation code, saves at most one
 * attachment under /temp/files/ and inserts the topic into Lt_bbs_data. It then finds the new row
 * by user, title and time and passes its page URL and an html/title_{id}.html path to
 * MakeHtmlFile. bbsList1Col and WebAdvs1Col build HTML lists from templates and share the page's
 * Conn, Lt_SqlCommand and reader fields.
 */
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

public partial class newtitle : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
 
    public  string[] WebPageKeyWords;
    public  string[] pageWords;

    public  SqlConnection Conn;
    public  SqlCommand Lt_SqlCommand;
    public  SqlDataReader sql数据读取Reader;

    protected publish_webtop Pager1;
    protected Literal Literal1;
    protected DropDownList classid;
    protected TextBox bbs_title;
    protected TextBox bbs_tag;
    protected HtmlInputHidden Lt_content;
    protected TextBox user_name;
    protected TextBox user_telephone;
    protected TextBox user_qq;
    protected TextBox user_email;
    protected TextBox confirm_data;
    protected Button Button1;
    protected HtmlForm form1;
    protected Literal WebCopyRight;
 
	
    protected void Page_Load(object sender, EventArgs e)
    {
        // A null list redirects, and the redirect ends the response before pageWords[11] is read.
        pageWords = System_object.PageWords(15, "newtitle.aspx", Server.MapPath("~/xml/newtitle.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (!IsPostBack)
        {

            Button1.Text = pageWords[11];
            // Unlike the feedback page, this is set only on the first load, so on a postback
            // WebPageKeyWords stays null.
            WebPageKeyWords = Conn_class.WebPageWords("newtitle.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();

            string[] pageUser;

            // Convert.ToString gives "" for a visitor with no session id, and a null array leaves
            // the contact boxes empty. Slots map as name 1, telephone 2, email 3 and QQ 4.
            pageUser = Conn_class.getUserArray(Convert.ToString(Session["VUserLoginID"]));
            if (pageUser != null)
            {
                user_name.Text = pageUser[1];
                user_telephone.Text = pageUser[2];
                user_qq.Text = pageUser[4];
                user_email.Text = pageUser[3];
             
            }

            // Clearing first removes any items declared in markup, so the list holds only database
            // classes. Because this runs only on the first load, the items and the selection
            // persist through view state on postbacks.
            classid.Items.Clear();

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_class order by class_order asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // The text is class_name and the value is classid, ordered by class_order
                // ascending.
                classid.Items.Add(new ListItem(sql数据读取Reader["class_name"].ToString().Trim(), sql数据读取Reader["classid"].ToString().Trim()));
                
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
        }

    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    protected void Button1_Click(object sender, EventArgs e)
    {

        string sConfig;

        // Only the first config row is read. Its subtitle value must be exactly "0" for the topic
        // to be inserted further down.
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_sys_config", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read())
        {

            sConfig = sql数据读取Reader["subtitle"].ToString().Trim();
        }
        else
        {
            // With no config row sConfig is null, which fails the "0" test and later sends the
            // visitor to action=forbid.
            sConfig = null;

        }

        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;
        
        string myuser;

        myuser = "0";
        // Anonymous topics are stored with userid "0".
        if (Convert.ToString(Session["VUserLoginID"]) != "")
        {
            myuser = Convert.ToString(Session["VUserLoginID"]);
        }

        string f_classid;
        string f_bbs_title;
        string f_bbs_tag;
        string f_user_name;
        string f_user_telephone;
        string f_user_qq;
        string f_user_email;
        string f_bbs_content;
        string f_text;

        // DropDownList.Text returns the selected value, so this is the classid rather than the
        // class name. Unlike the other fields, it is not passed through 我要替换字符串内容.
        f_classid = classid.Text;
        f_bbs_title = System_object.我要替换字符串内容(bbs_title.Text);
        f_bbs_tag = System_object.我要替换字符串内容(bbs_tag.Text);
        f_user_name = System_object.我要替换字符串内容(user_name.Text);
        f_user_telephone = System_object.我要替换字符串内容(user_telephone.Text);
        f_user_qq = System_object.我要替换字符串内容(user_qq.Text);
        f_user_email = System_object.我要替换字符串内容(user_email.Text);
        // The body comes straight from the posted Lt_content field. It is passed through 我要替换字符串内容
        // and then HTML-encoded, so any "<" left after that is stored as "&lt;".
        f_bbs_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Request.Form["Lt_content"].ToString()));
        f_text = System_object.我要替换字符串内容(confirm_data.Text);

        // An empty or mismatched code redirects to action=noerr with nothing saved. A match
        // removes the code, so the same code cannot post twice.
        if (Convert.ToString(Session["ConfirmImageNumber"]) != "")
        {
            if (Convert.ToString(Session["ConfirmImageNumber"]) == f_text)
            {
                Session.Remove("ConfirmImageNumber");

                int i;
                int FileSize;

                string rootDir;
                string s_path;

                HttpFileCollection uploadFiles;
                uploadFiles = HttpContext.Current.Request.Files;

                // This is a byte limit with strict less-than, so a file of exactly 2000000 bytes
                // is skipped.
                FileSize = 2000000;  //修改文件大小
                rootDir = "/temp/files/"; //修改文件路径
                s_path = "";
                try
                {
                    // Only index 0 can pass the test below, so any later files in Request.Files
                    // are ignored.
                    for (i = 0; i < uploadFiles.Count; i++)
                    {
                        HttpPostedFile postedFile = uploadFiles[i];

                        string fileName,fileExtension;
                        int fileSize;
                       
                        string s_text;

                        fileName = Path.GetFileName(postedFile.FileName);
                        fileSize = postedFile.ContentLength;
                        fileExtension = Path.GetExtension(fileName);

                        // The file name becomes the current time as 14 digits in yyyyMMddHHmmss
                        // order plus the original extension, and uploads in the same second share
                        // a name.
                        s_text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        s_text = s_text.Replace(":", "");
                        s_text = s_text.Replace("-", "");
                        s_text = s_text.Replace(" ", "");

                        if (i == 0 && fileSize < FileSize)
                        {
                            // Lower-casing lets ".ZIP" pass. This page also accepts .zip and .psd,
                            // which the feedback page does not.
                            if (fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg" || fileExtension.ToLower() == ".doc" || fileExtension.ToLower() == ".xls"
                                || fileExtension.ToLower() == ".rar" || fileExtension.ToLower() == ".zip" || fileExtension.ToLower() == ".psd")
                                {
                            fileName = s_text + fileExtension;
                            // Unlike the feedback page, s_path is set before SaveAs and keeps the
                            // folder prefix ("/temp/files/" + name). If SaveAs throws, the catch
                            // resets it to "".
                            if (fileName.Trim().IndexOf(".") != -1)
                            {
                                s_path = rootDir + fileName;
                            }

                            postedFile.SaveAs(HttpContext.Current.Request.MapPath(rootDir) + fileName);
                                }
                        }


                    }
                }
                catch (Exception)
                {
                    s_path = "";
                }

                    //===========构建的sql语句开始

                    string sql1;
                    sql1 = "insert into Lt_bbs_data(classid,";
                    sql1 = sql1 + "bbs_title,bbs_tag,userid,user_name,";

                    sql1 = sql1 + "user_telephone,user_qq,user_email,bbs_content,bbs_file,";
                    sql1 = sql1 + "bbs_time,bbs_hits) values(";
                    sql1 = sql1 + "@classid,";
                    sql1 = sql1 + "@bbs_title,@bbs_tag,@userid,@user_name,";

                    sql1 = sql1 + "@user_telephone,@user_qq,@user_email,@bbs_content,@bbs_file,";

                    string s_time;

                    // The time text is captured once, so the same value is written to bbs_time and
                    // used to find the row again after the insert.
                    s_time = System.DateTime.Now.ToString();

                    // bbs_hits is written as the literal 0 rather than as a parameter.
                    sql1 = sql1 + "@bbs_time,0)";

                    //===========构建的sql语句结束

                    if (sConfig == "0")
                    {
                        //==============执行sql
                        if (ExecuteSqlWithParameters(sql1,
                            new SqlParameter("@classid", f_classid),
                            new SqlParameter("@bbs_title", f_bbs_title),
                            new SqlParameter("@bbs_tag", f_bbs_tag),
                            new SqlParameter("@userid", myuser),
                            new SqlParameter("@user_name", f_user_name),
                            new SqlParameter("@user_telephone", f_user_telephone),
                            new SqlParameter("@user_qq", f_user_qq),
                            new SqlParameter("@user_email", f_user_email),
                            new SqlParameter("@bbs_content", f_bbs_content),
                            new SqlParameter("@bbs_file", s_path),
                            new SqlParameter("@bbs_time", s_time)))
                        {
                            Button1.Enabled = false;
                            System.Threading.Thread.Sleep(500);

                            Conn = new SqlConnection(Conn_class.Return_Conn());
                            Conn.Open();
                            // The insert does not return the new bbsid, so the row is looked up by
                            // userid, title and the saved time string. Ordering by bbsid
                            // descending picks the newest row if several match.
                            Lt_SqlCommand = new SqlCommand("select top 1 bbsid,classid from Lt_bbs_data where userid=@userid and bbs_title=@bbs_title and bbs_time=@bbs_time order by bbsid desc", Conn);
                            Lt_SqlCommand.Parameters.AddWithValue("@userid", myuser);
                            Lt_SqlCommand.Parameters.AddWithValue("@bbs_title", f_bbs_title ?? "");
                            Lt_SqlCommand.Parameters.AddWithValue("@bbs_time", s_time);
                            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                            if (sql数据读取Reader.Read())
                            {
                                string url_http;
                                string url_address;

                                string path_Add;

                                // For bbsid 42 the URL ends in /publish/title.aspx?id=42 and the
                                // target path is ~/html/title_42.html, both handed to
                                // MakeHtmlFile. The host comes from the SERVER_NAME variable.
                                url_http = "http://" + Request.ServerVariables["SERVER_NAME"];
                                url_address = "/publish/title.aspx?id=" + sql数据读取Reader["bbsid"].ToString().Trim() + "";

                                path_Add = Server.MapPath("~/html/");
                                path_Add = path_Add + "title_" + sql数据读取Reader["bbsid"].ToString().Trim() + ".html";

                                System_object.MakeHtmlFile(url_http + url_address, path_Add);


                            }

                            // If no row is found, MakeHtmlFile is not called, but the visitor is
                            // still redirected to the success message.
                            sql数据读取Reader.Close();
                            Lt_SqlCommand.Dispose();
                            Conn.Close();
                            Conn = null;


                            Response.Redirect("message.aspx?action=title");
                        }
                        else
                        {
                            // A failed insert stays on the page and shows pageWords[14] in red
                            // instead of redirecting.
                            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[14] + "</font>";

                        }
                    }
                    else
                    {
                        // Any subtitle value other than "0" blocks posting, even though the
                        // confirmation code has already been removed.
                        Response.Redirect("message.aspx?action=forbid");
                    }
              
            }
            else
            {
                Response.Redirect("message.aspx?action=noerr");
            }
        }
        else
        {
            Response.Redirect("message.aspx?action=noerr");
        }


    }

    public string bbsList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {

        // Follows the same query and template scheme as the feedback page's ProjectList1Col, over
        // Lt_bbs_data ordered by bbsid descending. classid picks one class, noclassid excludes
        // classes and showItem above zero adds a TOP clause. It returns "" when anything fails.
        string s_sqlStr;
        string s_items;
        string s_middle = null;
        string s_itemStr = null;
        string s_returnStr;
        string[] s_temp;


        string s_noclassid_yes;

        s_noclassid_yes = "no";


        try
        {
            if ((!(noclassid == "")) && (!(noclassid == null)))
            {
                s_noclassid_yes = "yes";
                // Only digits and commas survive, so "2,x7" becomes "2,7".
                noclassid = Regex.Replace(noclassid, "[^0-9,]", "");
            }

            if (showItem > 0)
            {
                s_items = " top " + showItem + " ";

            }
            else
            {
                s_items = null;
            }

            if (classid == "" | classid == null)
            {
                //===========构建的sql语句开始
                if (s_noclassid_yes == "yes")
                {
                    s_sqlStr = "select " + s_items + "* from Lt_bbs_data where classid not in(" + noclassid + ") order by bbsid desc";

                }
                else
                {
                    s_sqlStr = "select " + s_items + "* from Lt_bbs_data order by bbsid desc";

                }
                //=========构建的sql语句结束  		
            }
            else
            {
                //===========构建的sql语句开始
                if (s_noclassid_yes == "yes")
                {
                    s_sqlStr = "select " + s_items + "* from Lt_bbs_data where classid=@classid and classid not in(" + noclassid + ") order by bbsid desc";
                }
                else
                {
                    s_sqlStr = "select " + s_items + "* from Lt_bbs_data where classid=@classid order by bbsid desc";
                }
                //===========构建的sql语句结束
            }

            // Slot 1 is the row fragment that is filled per row and then swapped into slot 0. With
            // no rows the null replacement removes the fragment.
            s_temp = Conn_class.getTemplate(Server.MapPath("~/template/bbsList1Col.html"), 1);

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();

            Lt_SqlCommand = new SqlCommand(s_sqlStr, Conn);
            Lt_SqlCommand.Parameters.AddWithValue("@classid", classid ?? "");
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                s_itemStr = s_temp[1];
                s_itemStr = s_itemStr.Replace("$_item2", sql数据读取Reader["bbs_time"].ToString());

                // The title is HTML-encoded once and used for both the title attribute and the
                // link text, and the id is attribute-encoded. $_item2 receives bbs_time as stored.
                string s_bbsTitle = HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim());
                s_itemStr = s_itemStr.Replace("$_item1", "<a href=\"title.aspx?id=" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["bbsid"].ToString()) + "\" title=\"" + s_bbsTitle + "\">" + s_bbsTitle + "</a>");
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
            s_returnStr = "";
        }

        return s_returnStr;

    }
    //==========广告图片链接
    public string WebAdvs1Col(int advItems)
    {
        // Works like the feedback page's version: the top advItems adverts in descending
        // links_order are rendered into WebAdvs1Col.html. An image link is used when links_file is
        // non-blank, and the method returns null on any failure.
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
            Lt_SqlCommand = new SqlCommand("select top " + advItems + " * from Lt_webadvs order by links_order desc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                s_itemStr = s_temp[1];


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
    /// Turns null parameter values into "", so a topic without an attachment stores bbs_file as "".
    /// It uses one connection per call, and its bool result decides between the redirect and the
    /// error label.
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
