/*
 * Manages the site links in Lt_weblinks, each with a title, URL, order, width, height and an
 * optional uploaded file. Page_Load handles del (remove the stored file and the row, then
 * redirect) and any other action (load the row into the form and keep its id in Hiddenid), and
 * then lists all links. Button1_Click saves the first posted file under /public/upload/ with a
 * timestamp name and then inserts a row, or updates one, depending on Hiddenid. On update the
 * stored path comes from storedLinkFile, and the old file is deleted when a new upload replaces
 * it.
 */
using System;
using System.IO;
using System.Data.SqlClient;

public partial class admin_weblinks : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;

    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    public string linkid;//相关ID

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }

        // Server.ScriptTimeout is in seconds, so this allows 18000 s, i.e. five hours, per
        // request.
        Server.ScriptTimeout = 18000;

         pageWords = System_object.PageWords(15, "weblinks.aspx", Server.MapPath("~/admin/xml/weblinks.xml"));
         if (pageWords == null)
         {
             Response.Redirect("message.aspx?err=pagecfg");
         }

        if (!Page.IsPostBack)
        {
            // Any non-empty action other than "del" takes the modify branch, not only "mdy".
            if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null)
            {
                if (Request.QueryString["action"].ToString() == "del")//删除
                {
                    // The id parameter must be present for ToString to succeed; a non-integer id
                    // is then ignored inside dellinkinfo.
                    linkid = Request.QueryString["id"].ToString();
                    dellinkinfo(linkid);
                    System.Threading.Thread.Sleep(500);
                    // Redirecting to the bare page drops action=del from the URL, so a reload does
                    // not repeat the delete.
                    Response.Redirect("weblinks.aspx");
                }
                else//修改
                {
                    linkid = Request.QueryString["id"].ToString();
                    showModify(linkid);
                    // Hiddenid is set even if showModify skipped a non-integer id; Button1_Click
                    // later rejects that id through its own TryParse.
                    Hiddenid.Value = linkid;
                }
            }
            showlinks();		
        }
    }

    /// <summary>
    /// Uses the underscore-suffixed connection fields. It fills the form from one row and puts the
    /// stored file path in HiddenField1; the method does nothing for a non-integer id or a missing
    /// row.
    /// </summary>
    protected void showModify(string linkid1)
    {
        int linkid_number;
        if (!int.TryParse(linkid1, out linkid_number))
        {
            return;
        }

        Conn_ = new SqlConnection();
        Conn_.ConnectionString = Conn_class.Return_Conn();
        Conn_.Open();

        Lt_SqlCommand_ = new SqlCommand();
        Lt_SqlCommand_.Connection = Conn_;
        Lt_SqlCommand_.CommandText = "select * from Lt_weblinks where linkid=" + linkid1 + "";
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();

        if (sql数据读取Reader_.Read())
        {
            links_title.Text = sql数据读取Reader_["links_title"].ToString().Trim();
            links_order.Text = sql数据读取Reader_["links_order"].ToString().Trim();
            links_url.Text = sql数据读取Reader_["links_url"].ToString().Trim();
            HiddenField1.Value = sql数据读取Reader_["links_file"].ToString().Trim();
            links_width.Text = sql数据读取Reader_["links_width"].ToString().Trim();
            links_height.Text = sql数据读取Reader_["links_height"].ToString().Trim();
        }

        //关闭记录集
        sql数据读取Reader_.Close();

        //销毁命令对象。
        Lt_SqlCommand_.Dispose();

        //关闭连接
        Conn_.Close();
        Conn_ = null;
    }

    /// <summary>
    /// Removes one link. It reads the row first to find its file path, deletes that file under the
    /// site root when the path is non-empty, and deletes the row after the reader's connection is
    /// closed.
    /// </summary>
    protected void dellinkinfo(string linkid1)
    {
        int linkid_number;
        if (!int.TryParse(linkid1, out linkid_number))
        {
            return;
        }

        Conn = new SqlConnection();
        Conn.ConnectionString = Conn_class.Return_Conn();
        Conn.Open();

        Lt_SqlCommand = new SqlCommand();
        Lt_SqlCommand.Connection = Conn;
        Lt_SqlCommand.CommandText = "select * from Lt_weblinks where linkid="+linkid1+"";
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        if (sql数据读取Reader.Read() && sql数据读取Reader["links_file"].ToString().Trim()!="")
        {
            System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["links_file"].ToString().Trim());
        }

        //关闭记录集
        sql数据读取Reader.Close();

        //销毁命令对象。
        Lt_SqlCommand.Dispose();

        //关闭连接
        Conn.Close();
        Conn = null;

        // The row is deleted whether or not a file existed, and only after any file removal was
        // attempted.
        Conn_class.执行sql语句("delete from Lt_weblinks where linkid="+linkid1+"");
    }

    /// <summary>
    /// Gathers the form values, saves an optional upload, and then inserts a new link or updates
    /// the one whose id is in Hiddenid.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {	
        String linkid = Hiddenid.Value;
        String link_order = System_object.Check_Integer(links_order.Text);
        String link_title = System_object.我要替换字符串内容(links_title.Text);
        String link_url = System_object.我要替换字符串内容(links_url.Text);	
        String link_width = System_object.Check_Integer(links_width.Text);	
        String link_height = System_object.Check_Integer(links_height.Text); 
        String links_file = HiddenField1.Value;
        String modify_file = "";
        String new_filename = "";

        // Files must be strictly smaller than 1000000 bytes; a file of exactly that size is
        // skipped.
        Int32 upload_max_size = 1000000;
        String path = "/public/upload/";

        System.Web.HttpFileCollection files;
        int i;
        System.Web.HttpPostedFile posted_file;
        string filename;//文件名
        int file_size;//文件大小
        string extension;//文件扩展名
        string date_str;//文件日期

        files = System.Web.HttpContext.Current.Request.Files;
        try
        {
            // Every posted file is visited, but the i == 0 test below means only the first one can
            // ever be saved.
            for (i = 0; i != files.Count; i++)
            {
                posted_file = files[i];
                // GetFileName keeps only the name part of the client-supplied path.
                filename = System.IO.Path.GetFileName(posted_file.FileName);
                file_size = posted_file.ContentLength;

                extension= System.IO.Path.GetExtension(filename);

                DateTime dt1 = DateTime.Now;
                // After the separators are stripped, the yyyyMMddHHmmss layout gives a 14-digit
                // name, and the original extension is appended unchanged.
                date_str = dt1.ToString("yyyy-MM-dd HH:mm:ss");
                date_str = date_str.Replace(":","");
                date_str = date_str.Replace("-","");
                date_str = date_str.Replace(" ","");

                if (i== 0&&file_size < upload_max_size)
                {
                    // The extension is compared in lower case, so ".JPG" is accepted; any type
                    // other than .gif, .jpg or .swf is skipped without a message and leaves
                    // new_filename empty.
                    if (extension.ToLower() == ".gif" || extension.ToLower() == ".jpg" || extension.ToLower() == ".swf")
                    {
                        filename = date_str + extension;

                        //保存文件
                        posted_file.SaveAs(System.Web.HttpContext.Current.Request.MapPath(path) + filename);
                        if (filename.Trim().IndexOf(".") != -1)
                        {
                            new_filename = filename; //返回文件名
                        }

                    }
                }
            }
        }
        catch (Exception )
        {
            // Any exception in the upload loop shows pageWords[14] in an alert, but the save below
            // still runs without a new file.
            Response.Write("<script type='text/javascript'>alert('"+pageWords[14]+"  ');</script>");
        }

        if (new_filename.Trim().IndexOf(".") != -1)
        {
            // modify_file becomes "/public/upload/" plus the saved name only when a file was
            // saved, and stays empty otherwise.
            modify_file = path + new_filename;
        }

        String links_file1;
        String sql;

        // An empty Hiddenid means an insert, whose file path is the new upload path or an empty
        // string.
        if (linkid == "" || linkid == null)
        {
            links_file1 = modify_file;

            sql = "insert into Lt_weblinks(links_order,links_title,links_url,links_file,";
            sql = sql + "links_width,links_height) values(" + link_order + ",'" + link_title + "','" + link_url + "','" + links_file1 + "',";
            sql = sql + link_width + "," + link_height + ")";

            if (Conn_class.执行sql语句(sql))
            {
                ShowLabel.Text = "<font color=\"#0000ff\">"+ pageWords[7] +"</font>";
                showlinks();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
            }
        }
        else
        {
            int linkid_number;
            if (!int.TryParse(linkid, out linkid_number))
            {
                ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
                return;
            }

            // The file path is re-read from the database through storedLinkFile, replacing the
            // value taken from HiddenField1.
            links_file = storedLinkFile(linkid_number);

            // A new upload replaces the old one: the previous file is deleted before the update
            // runs. With no upload, the stored path is kept.
            if (modify_file.Trim() != "")
            {
                if (links_file != "")
                {
                    System_object.DeleteFile(Server.MapPath("~/") + links_file);
                }
                links_file1 = modify_file;
            }
            else
            {
                links_file1 = links_file;
            }

            sql = "update Lt_weblinks set links_order=" + link_order + ",links_title='" + link_title + "',";           
            // Single quotes in the file path are doubled so the path stays inside its SQL literal.
            sql = sql + "links_url='" + link_url + "',links_file='" + links_file1.Replace("'", "''") + "',links_height=" + link_height + ",links_width=" + link_width + " where linkid=" + linkid + "";

            if(Conn_class.执行sql语句(sql))
            {
                ShowLabel.Text = "<font color=\"#0000ff\">"+ pageWords[7] +"</font>";
                showlinks();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
            }
        }
    }

    /// <summary>
    /// Returns the stored file path for one link through a parameterized ExecuteScalar. It returns
    /// an empty string when no row matches (null) or the column is NULL, and the using blocks
    /// dispose the command and the connection.
    /// </summary>
    private string storedLinkFile(int id)
    {
        using (SqlConnection conn = new SqlConnection(Conn_class.Return_Conn()))
        using (SqlCommand cmd = new SqlCommand("select links_file from Lt_weblinks where linkid=@linkid", conn))
        {
            cmd.Parameters.AddWithValue("@linkid", id);
            conn.Open();
            object value = cmd.ExecuteScalar();
            return (value == null || value == DBNull.Value) ? "" : value.ToString().Trim();
        }
    }

    /// <summary>
    /// Builds the link table sorted by links_order ascending, with a header from pageWords[1], [2],
    /// [3], [10] and [11], and mdy and del links that carry each linkid.
    /// </summary>
    protected void showlinks()
    {
        string Show_str = "";//显示字符串
        string file_name = null;

        Conn = new SqlConnection();
        Conn.ConnectionString = Conn_class.Return_Conn();
        Conn.Open();

        Lt_SqlCommand = new SqlCommand();
        Lt_SqlCommand.Connection = Conn;
        Lt_SqlCommand.CommandText = "select * from Lt_weblinks order by links_order asc";
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        //开始显示结果
        Show_str = Show_str + "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        Show_str = Show_str + "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;"+ pageWords[1] +"</td><td align=\"center\">&nbsp;"+ pageWords[2] +"</td><td align=\"center\">&nbsp;"+ pageWords[3] +"</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;"+ pageWords[10] +"</td><td align=\"center\">&nbsp;"+ pageWords[11] +"</td></tr>";

        while (sql数据读取Reader.Read())
        {
            file_name = sql数据读取Reader["links_file"].ToString().Trim();
            Show_str = Show_str + "<tr bgcolor=\"#f6f6f6\">";
            Show_str = Show_str + "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["links_title"].ToString().Trim() + "</td>";
            Show_str = Show_str + "<td align=\"center\">&nbsp;" + sql数据读取Reader["links_url"].ToString().Trim() + "</td>";
            Show_str = Show_str + "<td align=\"center\">&nbsp;" + sql数据读取Reader["links_order"].ToString().Trim() + "</td>";
            Show_str = Show_str + "<td align=\"left\">";

            // The lower-cased copy is used only for the extension test; the img tag uses the
            // column value as stored, and .swf entries get an empty cell.
            if (file_name != "" && file_name != null)
            {
                file_name = file_name.ToLower();
                if (file_name.IndexOf(".gif") != -1 || file_name.IndexOf(".jpg") != -1)
                {
                    Show_str = Show_str + "<a href=\"" + sql数据读取Reader["links_url"].ToString().Trim() + "\"><img src=\"" + sql数据读取Reader["links_file"].ToString().Trim() + "\" border=\"0\" alt=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\" /></a>";
                }
            }

            Show_str = Show_str + "</td>";

            Show_str = Show_str + "<td align=\"center\">&nbsp;<a href=\"weblinks.aspx?id=" + sql数据读取Reader["linkid"].ToString().Trim() + "&action=mdy\">"+ pageWords[10] +"</a></td>";
            Show_str = Show_str + "<td align=\"center\">&nbsp;<a href=\"weblinks.aspx?id=" + sql数据读取Reader["linkid"].ToString().Trim() + "&action=del\">"+ pageWords[11] +"</a></td>";
            Show_str = Show_str + "</tr>";
        }

        //关闭记录集
        sql数据读取Reader.Close();

        //销毁命令对象。
        Lt_SqlCommand.Dispose();

        Show_str = Show_str + "</table>";

        //关闭连接
        Conn.Close();
        Conn = null;

        links_Label.Text = Show_str;
    }
    /// <summary>
    /// Convert.ToString makes a missing session entry an empty string, so both a missing and an
    /// empty login value return false.
    /// </summary>
    protected bool checkedUlogin()
    {
        Boolean ok = false;
        //判断用户是否已经登陆过论坛
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            ok = false;
        }
        else
        {
            ok = true;
        }
        return ok;
    }
}
