/*
 * Manages advertisement links in Lt_webadvs, each with a title, URL, order, width, height and an
 * optional uploaded .gif, .jpg or .swf file. On first load, action=del deletes the row named by
 * id, first removing its stored file, and redirects. Any other action loads that row into the form
 * and keeps its id in Hiddenid, after which showlinks renders the list. Button1_Click saves one
 * upload into /public/upload/ and then inserts a row when Hiddenid is empty or updates the
 * existing row. HiddenField1 carries the row's current file path across the postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_webadvs : System.Web.UI.Page
{
    /// <summary>
    /// Return_Conn supplies connection strings. System_object provides page words, Check_Integer,
    /// DeleteFile and text handling, while Conn_class.执行sql语句 runs the insert, update and delete
    /// statements.
    /// </summary>
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    //公开变量
    public string[] pageWords;          //显示页面上的文字内容

    /// <summary>
    /// showModify uses the underscored connection, command and reader, and the other methods use
    /// the plain set. Every method opens and closes its own connection within one call.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Holds the raw id query value, which is passed unchanged to dellinkinfo or showModify.
    /// </summary>
    public string linkid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        // ScriptTimeout is in seconds, so 18000 leaves room for large uploads posted to
        // Button1_Click.
        Server.ScriptTimeout = 18000;   //修改上传服务器的超时设置
        
        // Fifteen words are loaded. Indexes 1 to 3, 7, 8, 10, 11 and 14 are read later, so a null
        // array has to stop the request here.
        pageWords = System_object.PageWords(15, "webadvs.aspx", Server.MapPath("~/admin/xml/webadvs.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        if (!Page.IsPostBack)
        {
            if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null)
            {
                // Only the exact value del deletes; every other non-empty action, such as mdy,
                // opens the row for editing.
                if (Request.QueryString["action"].ToString() == "del")
                {
                    linkid = Request.QueryString["id"].ToString();
                    dellinkinfo(linkid);
                    // Redirecting to the bare page drops action=del from the address, so reloading
                    // the result does not send the delete again.
                    System.Threading.Thread.Sleep(500);
                    Response.Redirect("webadvs.aspx");
                }
                else
                {
                    linkid = Request.QueryString["id"].ToString();
                    
                    showModify(linkid);
                    // Setting Hiddenid switches the next Button1_Click from insert to update for
                    // this row.
                    Hiddenid.Value = linkid;
                }
            }
            // The delete branch never gets here because its redirect ends the request, so the list
            // is drawn only for a plain load or an edit load.
            showlinks();
        }
    }
    //显示修改的页面
    protected void showModify(string linkid1)
    {
        // Looks up the row with linkid bound as a parameter and copies its fields into the form.
        // The stored links_file goes into HiddenField1 so that an edit without a new upload keeps
        // it.
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_webadvs where linkid=@linkid", Conn_);
        Lt_SqlCommand_.Parameters.AddWithValue("@linkid", linkid1);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();

        // When no row matches, the form stays empty, although Page_Load still puts the id into
        // Hiddenid.
        if (sql数据读取Reader_.Read())
        {

            links_title.Text = sql数据读取Reader_["links_title"].ToString().Trim();
            links_order.Text = sql数据读取Reader_["links_order"].ToString().Trim();
            links_url.Text = sql数据读取Reader_["links_url"].ToString().Trim();
            links_width.Text = sql数据读取Reader_["links_width"].ToString().Trim();
            links_height.Text = sql数据读取Reader_["links_height"].ToString().Trim();

            HiddenField1.Value = sql数据读取Reader_["links_file"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();

        Conn_.Close();
        Conn_ = null;

    }
    //删除内容信息
    protected void dellinkinfo(string linkid1)
    {
        //删除图片
        Conn = new SqlConnection(Conn_class.Return_Conn());
        // The row is read first to find its links_file, and the file is removed before the row
        // itself is deleted.
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_webadvs where linkid=@linkid", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@linkid", linkid1);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read())
        {
            if (sql数据读取Reader["links_file"].ToString().Trim() != "")
            {//删除原有的图片
                string oldFilePath = SiteFilePath(sql数据读取Reader["links_file"].ToString().Trim());
                // SiteFilePath returns null for paths that resolve outside the site root or cannot
                // be resolved, and in that case no file is deleted.
                if (oldFilePath != null)
                {
                    System_object.DeleteFile(oldFilePath);
                }
            }
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();

        Conn.Close();
        Conn = null;

        //删除自由连接
        int linkidValue;
        // An id that does not parse becomes 0, so the delete then targets linkid 0.
        int.TryParse(linkid1, out linkidValue);
        // The bool result is not checked, because Page_Load redirects after this call either way.
        Conn_class.执行sql语句("delete from Lt_webadvs where linkid=" + linkidValue + "");

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string actionid = Hiddenid.Value;

        // Order, width and height pass through Check_Integer and are joined into the statements
        // unquoted. Title and URL pass through 我要替换字符串内容 and are placed inside quotes.
        string links_orders= System_object.Check_Integer(links_order.Text);
        string links_titles = System_object.我要替换字符串内容(links_title.Text);
        string links_urls = System_object.我要替换字符串内容(links_url.Text);
        string links_widths = System_object.Check_Integer(links_width.Text);
        string links_heights = System_object.Check_Integer(links_height.Text);

        string oldlinks_urlfiles = HiddenField1.Value;  //保存在隐藏域中，用于修改后还存在图片
        string new_smallimagefile = "";
        string new_smallimagefile_ = "";
        // Uploads must be strictly smaller than 1000000 bytes; larger files are skipped without a
        // message.
        int size = 1000000; 
        string virpath = "/public/upload/";

        HttpFileCollection uploadFiles1 = HttpContext.Current.Request.Files;
        //表示上传图片
        try
        {
            for (int i = 0; i < uploadFiles1.Count; i++)
            {
                HttpPostedFile postedFile = uploadFiles1[i];
                string file = System.IO.Path.GetFileName(postedFile.FileName);
                int fileSize = postedFile.ContentLength;
                string extension = System.IO.Path.GetExtension(file);
                string stringName1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                stringName1 = stringName1.Replace(":", "");
                stringName1 = stringName1.Replace("-", "");
                stringName1 = stringName1.Replace(" ", "");

                // Only the first posted file is considered, and any further files in the request
                // are ignored.
                if (i == 0)
                {
                    if (fileSize < size)
                    {
                        // The extension is lowercased first, so .JPG passes. The saved name is
                        // just the fourteen-digit timestamp plus the extension, for example
                        // yyyyMMddHHmmss.swf.
                        if (extension.ToLower() == ".gif" || extension.ToLower() == ".jpg" || extension.ToLower() == ".swf")
                        {
                            file = stringName1 + extension;
                            if (file.Trim().IndexOf(".") != -1)
                            {
                                new_smallimagefile_ = file;
                            }
                            postedFile.SaveAs(System.Web.HttpContext.Current.Request.MapPath(virpath) + file);
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
            // After an upload error the alert shows pageWords[14], and the method still goes on to
            // save the record without a new file.
            Response.Write("<script type='text/javascript'>alert('" + pageWords[14] + "  ');</script>");
        }

        // new_smallimagefile_ stays empty when nothing was saved, which leaves new_smallimagefile
        // as "" and marks "no new upload" for the branches below.
        if (new_smallimagefile_.Trim().IndexOf(".") != -1)
        {
            new_smallimagefile = virpath + new_smallimagefile_;
        }
   
        string links_urlfiles = null; 
        string sql;

        if (actionid == "" || actionid == null)
        {//添加到数据库
            // A new link records the uploaded path, or an empty string when there was none.
            links_urlfiles = new_smallimagefile;
            sql = "insert into Lt_webadvs(links_order,links_title,links_url,links_file,";
            sql = sql + "links_width,links_height) values(" + links_orders + ",'" + links_titles + "','" + links_urls + "','" + links_urlfiles + "'," + links_widths + "," + links_heights + ")";
            if (Conn_class.执行sql语句(sql) == true)
            {
                ShowLabel.Text = "<font color=\"#0000ff\">" + pageWords[7] + "</font>";
                showlinks();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
            }
        }
        else
        {//修改已经存在的链接
            //判断是否上传新图片
            if (new_smallimagefile.Trim() != "")
            {//有新上传图片
                // When a new file arrives, the old path is read fresh from the database rather
                // than from HiddenField1, that file is deleted if it lies under the site root, and
                // the row is pointed at the new upload.
                string storedFile = "";
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select links_file from Lt_webadvs where linkid=@linkid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@linkid", actionid);
                // ExecuteScalar gives null when no row matches and DBNull when the column is NULL,
                // and both leave storedFile empty.
                object storedValue = Lt_SqlCommand.ExecuteScalar();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                if (storedValue != null && storedValue != DBNull.Value)
                {
                    storedFile = storedValue.ToString().Trim();
                }
                string oldFilePath = SiteFilePath(storedFile);
                if (oldFilePath != null)
                {
                    System_object.DeleteFile(oldFilePath);
                }
                links_urlfiles = new_smallimagefile;
            }
            else
            {
                // Without an upload the path from HiddenField1 is reused, with single quotes
                // doubled so it fits inside the quoted SQL literal.
                links_urlfiles = oldlinks_urlfiles.Replace("'", "''");
            }
            int actionidValue;
            // A hidden id that does not parse becomes 0, and the update then targets linkid 0.
            int.TryParse(actionid, out actionidValue);
            sql = "update Lt_webadvs set links_order=" + links_orders + ",links_title='" + links_titles + "',";
            sql = sql + "links_url='" + links_urls + "',links_file='" + links_urlfiles + "',links_height=" + links_heights + ",links_width=" + links_widths + " where linkid=" + actionidValue + "";
            if (Conn_class.执行sql语句(sql) == true)
            {
                ShowLabel.Text = "<font color=\"#0000ff\">" + pageWords[7] + "</font>";
                showlinks();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
            }
        }
        
    }

    /// <summary>
    /// Builds the link table in links_order order and writes it to links_Label. The modify and
    /// delete links carry linkid as id, which is the value Page_Load reads back.
    /// </summary>
    protected void showlinks()
    {
        string showHtmlBody = "";
        string urlfile = null;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_webadvs order by links_order asc",Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        showHtmlBody += "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        showHtmlBody += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[1] + "</td><td align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;" + pageWords[10] + "</td><td align=\"center\">&nbsp;" + pageWords[11] + "</td></tr>";

        while (sql数据读取Reader.Read())
        {
            // The file path decides whether the fourth cell gets a preview image.
            urlfile = sql数据读取Reader["links_file"].ToString().Trim();

            showHtmlBody += "<tr bgcolor=\"#f6f6f6\">";

            showHtmlBody += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["links_title"].ToString().Trim() + "</td>";
            showHtmlBody += "<td align=\"center\">&nbsp;" + sql数据读取Reader["links_url"].ToString().Trim() + "</td>";
            showHtmlBody += "<td align=\"center\">&nbsp;" + sql数据读取Reader["links_order"].ToString().Trim() + "</td>";

            showHtmlBody += "<td align=\"left\">";
            if (urlfile != "" && urlfile != null)
            {
                // Lowercasing is for the extension test only; the img src still uses the stored
                // value. A .swf file, or any other type, leaves the cell empty.
                urlfile = urlfile.ToLower();
                if (urlfile.IndexOf(".gif") != -1 || urlfile.IndexOf(".jpg") != -1)
                {
                    showHtmlBody += "<a href=\"" + sql数据读取Reader["links_url"].ToString().Trim() + "\"><img src=\"" + sql数据读取Reader["links_file"].ToString().Trim() + "\" border=\"0\" alt=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\" /></a>";
                }
            }
            showHtmlBody += "</td>";

            showHtmlBody += "<td align=\"center\">&nbsp;<a href=\"webadvs.aspx?id=" + sql数据读取Reader["linkid"].ToString().Trim() + "&action=mdy\">" + pageWords[10] + "</a></td>";
            showHtmlBody += "<td align=\"center\">&nbsp;<a href=\"webadvs.aspx?id=" + sql数据读取Reader["linkid"].ToString().Trim() + "&action=del\">" + pageWords[11] + "</a></td>";

            showHtmlBody += "</tr>";
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();

        showHtmlBody += "</table>";
        Conn.Close();
        Conn = null;

        links_Label.Text = showHtmlBody;

    }

    //取得网站根目录下文件的物理路径，不在根目录下时返回 null
    private string SiteFilePath(string relativePath)
    {
        // Example: with a root of D:\web\, the path "/public/upload/a.jpg" resolves under the root
        // and is returned, while "../x.jpg" resolves to D:\x.jpg, fails the prefix test and gives
        // null.
        try
        {
            string root = System.IO.Path.GetFullPath(Server.MapPath("~/"));
            // Ending the root with a separator stops the prefix test from accepting sibling
            // folders; D:\web2\x would otherwise match a root of D:\web.
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                root += System.IO.Path.DirectorySeparatorChar;
            }
            string fullPath = System.IO.Path.GetFullPath(root + relativePath);
            // The prefix comparison ignores case, because the resolved path may differ from the
            // root only in letter case.
            if (fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                return fullPath;
            }
        }
        catch (Exception)
        {
        }
        // Exceptions from MapPath or GetFullPath, such as a path with invalid characters, also end
        // here and give null.
        return null;
    }

    //是否登陆
    protected bool checkedUlogin()
    {
        bool adminchk = false;
        // Convert.ToString turns a missing session entry into an empty string, so an absent or
        // blank Adm_LantLoginID returns false.
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            adminchk = false;
        }
        else
        {
            adminchk = true;
        }
        return adminchk;

    }
}
