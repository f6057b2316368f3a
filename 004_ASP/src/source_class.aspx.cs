/*
 * Runs an admin page for a two-level category tree in Lt_source_class. It lists the categories,
 * edits one or adds one from a form, and deletes a category together with its children, their icon
 * files and the Lt_source_data rows and files filed under them. Page_Load checks the session login
 * and loads the pageWords texts that every other method reads. On the first request it builds the
 * list, then deletes or loads a row when an id is given. The connection, command and reader fields
 * are shared: each method opens, reads and closes them before the next method uses them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_source_class : System.Web.UI.Page
{
	/// <summary>
	/// Texts from the page's XML config, used for labels, messages and link text; the highest index
	/// read is 19, so the array must hold at least 20 entries.
	/// </summary>
	public string[] pageWords;
    ConnClass Conn_class = new ConnClass();
    /// <summary>
    /// Conn and Conn_ exist as a pair so a nested query can run on Conn_ while a reader on Conn is
    /// still open, as in showArticle_class and delSourceClass.
    /// </summary>
    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlConnection Conn_;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Set from the query string on load and from HiddenField1 on click, and overwritten with each
    /// row's classid inside deleteArticle.
    /// </summary>
    public string classid;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the request by default, so no code below runs for a visitor
        // without a login value.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        // A null result means the page texts could not be loaded, and the page cannot run without
        // them.
        pageWords = System_object.PageWords(20, "source_class.aspx", Server.MapPath("~/admin/xml/source_class.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        // The dropdown, table and form are built only on the first request; postbacks keep them
        // through view state, and Button1_Click rebuilds them after a save.
        if (!Page.IsPostBack)
        {
            Button1.Text = pageWords[10];
            init_parentid();
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                // HiddenField1 carries the id into the postback, where a non-empty value makes
                // Button1_Click run an update instead of an insert.
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                HiddenField1.Value = classid;

                // The delete runs only when action is non-empty and the token equals the one
                // written into the delete links. The action value itself is not compared, so
                // ?id=5&action=x&token=<matching> also deletes class 5.
                if (Request.QueryString["action"] != null && Request.QueryString["action"] != "" && Request.QueryString["token"] == System_object.DeleteToken("source_class_deltoken"))
                {
                    delSourceClass(classid);
                    // The redirect goes to the page without a query string, so the reloaded list
                    // carries no id, action or token.
                    System.Threading.Thread.Sleep(500);
                    Response.Redirect("source_class.aspx");
                    return;
                }
                showModify(classid);
            }
        }
    }
    /// <summary>
    /// Rebuilds the parent dropdown. The first option has value "0" and means top level. After it
    /// come the top-level classes in class_order, so through this form a class can only be placed
    /// one level deep. It then calls showArticle_class, so the table is rebuilt every time the
    /// dropdown is.
    /// </summary>
    protected void init_parentid()
    {

        // Clearing is needed because this runs again after each save; without it the options would
        // repeat.
        parentid.Items.Clear();
        parentid.Items.Add(new ListItem(pageWords[13], "0"));

        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_source_class where classid<>0 and parentid=0 order by class_order asc", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            parentid.Items.Add(new ListItem(sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));

        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        showArticle_class();
    }
    /// <summary>
    /// Loads one row into the form fields. If no row matches, the fields keep their current values.
    /// </summary>
    protected void showModify(string classid1)
    {
        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_source_class where classid=" + classid1 + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            // If the stored parentid is not among the options, FindByValue gives null and IndexOf
            // gives -1, which clears the selection.
            parentid.SelectedIndex = parentid.Items.IndexOf(parentid.Items.FindByValue(sql数据读取Reader_["parentid"].ToString()));
            class_name.Text = sql数据读取Reader_["class_name"].ToString().Trim();
            class_order.Text = sql数据读取Reader_["class_order"].ToString().Trim();
            page_title.Text = sql数据读取Reader_["page_title"].ToString().Trim();
            page_keywords.Text = sql数据读取Reader_["page_keywords"].ToString().Trim();
            page_description.Text = sql数据读取Reader_["page_description"].ToString().Trim();
            Lt_content.Value = sql数据读取Reader_["class_remark"].ToString().Trim();
            // Keeps the current icon path so an update that uploads a new icon can delete the old
            // file.
            HiddenField2.Value = sql数据读取Reader_["class_ico"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
    }
    /// <summary>
    /// An empty HiddenField1 means insert, anything else means update. A value that is not a whole
    /// number stops with the error text pageWords[15].
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        classid = HiddenField1.Value;
        long classNumber;
        if (classid != "" && classid != null && !long.TryParse(classid, out classNumber))
        {
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
            return;
        }
        string class_ico1 = null;
        string class_ico1_old = null;

        string[] upfile_class_ico;
        // A null result is treated as no new icon; otherwise element 0 is used as the stored icon
        // path.
        upfile_class_ico = System_object.GetForm_files(1, "/source/upload/");
        if (upfile_class_ico != null)
        {
            class_ico1 = upfile_class_ico[0];
        }
        // Text on a DropDownList returns the selected value, e.g. "0" for top level.
        string parentid1 = parentid.Text;
        string class_name1 = System_object.我要替换字符串内容(class_name.Text);
        string class_order1 = System_object.Check_Integer(class_order.Text);
        string page_title1 = System_object.我要替换字符串内容(page_title.Text);
        string page_keywords1 = System_object.我要替换字符串内容(page_keywords.Text);
        string page_description1 = System_object.我要替换字符串内容(page_description.Text);
        string class_remark1 = System_object.我要替换字符串内容(Lt_content.Value);

        string sql = null;
        string hasImgSql = null;

        // Insert branch: when no file was uploaded, class_ico is stored as an empty string.
        if (classid == "" || classid == null)
        {
            sql = "insert into Lt_source_class(parentid,class_name,class_order,page_title,page_keywords,page_description,";
            sql += "class_ico,class_remark) values(@parentid,@class_name,@class_order,@page_title,";
            sql += "@page_keywords,@page_description,@class_ico,@class_remark)";
            System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(sql);
            // A parameter whose value is null is sent as not supplied and the command fails, so
            // each value falls back to an empty string.
            insertCommand.Parameters.AddWithValue("@parentid", parentid1 ?? "");
            insertCommand.Parameters.AddWithValue("@class_name", class_name1 ?? "");
            insertCommand.Parameters.AddWithValue("@class_order", class_order1 ?? "");
            insertCommand.Parameters.AddWithValue("@page_title", page_title1 ?? "");
            insertCommand.Parameters.AddWithValue("@page_keywords", page_keywords1 ?? "");
            insertCommand.Parameters.AddWithValue("@page_description", page_description1 ?? "");
            insertCommand.Parameters.AddWithValue("@class_ico", class_ico1 ?? "");
            insertCommand.Parameters.AddWithValue("@class_remark", class_remark1 ?? "");
            // On success the dropdown and table are rebuilt, so a new top-level class appears as a
            // parent option at once.
            if (executeSourceClassCommand(insertCommand))
            {
                Literal1.Text = "<font color=\"#0000ff\">"+pageWords[14]+"</font>";
                init_parentid();
            }
            else
            {
                Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
            }
        }
        else
        {
            // The icon column changes only when a new file came up. The old file named in
            // HiddenField2 is deleted first, with its path taken relative to the site root.
            if (upfile_class_ico != null)
            {
                class_ico1 = upfile_class_ico[0];
                class_ico1_old = HiddenField2.Value;
                System_object.DeleteFile(Server.MapPath("~/") + class_ico1_old);
                hasImgSql = ",class_ico=@class_ico";
            }
            sql = "update Lt_source_class set parentid=@parentid,class_name=@class_name,class_order=@class_order,";
            sql += "page_title=@page_title,page_keywords=@page_keywords,page_description=@page_description,class_remark=@class_remark";
            // Appending a null string adds nothing, so without an upload the SET list ends at
            // class_remark.
            sql += hasImgSql; 
            sql += " where classid=@classid";
            System.Data.SqlClient.SqlCommand updateCommand = new System.Data.SqlClient.SqlCommand(sql);
            updateCommand.Parameters.AddWithValue("@parentid", parentid1 ?? "");
            updateCommand.Parameters.AddWithValue("@class_name", class_name1 ?? "");
            updateCommand.Parameters.AddWithValue("@class_order", class_order1 ?? "");
            updateCommand.Parameters.AddWithValue("@page_title", page_title1 ?? "");
            updateCommand.Parameters.AddWithValue("@page_keywords", page_keywords1 ?? "");
            updateCommand.Parameters.AddWithValue("@page_description", page_description1 ?? "");
            updateCommand.Parameters.AddWithValue("@class_remark", class_remark1 ?? "");
            // This parameter is added only when its placeholder is in the SQL text, keeping the
            // two in step.
            if (hasImgSql != null)
            {
                updateCommand.Parameters.AddWithValue("@class_ico", class_ico1 ?? "");
            }
            // The id is passed as the string from HiddenField1, which was checked above to parse
            // as a long.
            updateCommand.Parameters.AddWithValue("@classid", classid);

            if (executeSourceClassCommand(updateCommand))
            {
                Literal1.Text = "<font color=\"#0000ff\">" + pageWords[14] + "</font>";
                init_parentid();
            }
            else
            {
                Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
            }
        }
    }
    /// <summary>
    /// Opens a fresh connection, attaches the command to it and runs it. Returns true on success
    /// and false on any exception. In both cases the finally block disposes the command and closes
    /// the connection, so callers must not reuse the command.
    /// </summary>
    private bool executeSourceClassCommand(System.Data.SqlClient.SqlCommand command)
    {
        System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        try
        {
            connection.Open();
            command.Connection = connection;
            command.ExecuteNonQuery();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            command.Dispose();
            connection.Close();
        }
    }
    /// <summary>
    /// Builds the category table as HTML into Class_Label: a header row, then one row per top-level
    /// class, each followed by its direct children, whose first cell is a dot. Deeper levels are
    /// not listed.
    /// </summary>
    protected void showArticle_class()
    {
        string classid_;
        string ArticleClass = "";
        Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_source_class where classid<>0 and parentid=0 order by class_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        ArticleClass += "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        ArticleClass += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[16] + "</td>" +
            "<td align=\"center\">&nbsp;" + pageWords[2] + "</td>" +
            "<td align=\"center\">&nbsp;" + pageWords[3] + "</td>" +
            "<td align=\"center\">&nbsp;" + pageWords[17] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";

        while (sql数据读取Reader.Read())
        {
            classid_ = sql数据读取Reader["classid"].ToString();
            ArticleClass += "<tr bgcolor=\"#f6f6f6\">";
            ArticleClass += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["classid"].ToString().Trim() + "</td>";
            ArticleClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_name"].ToString().Trim() + "</td>";
            ArticleClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_order"].ToString().Trim() + "</td>";
            ArticleClass += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader["class_ico"].ToString().Trim() + "\" /></td>";
            ArticleClass += "<td align=\"center\">&nbsp;<a href=\"source_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\">"+pageWords[18]+"</a></td>";
            // The link carries the same token that Page_Load compares before deleting.
            ArticleClass += "<td align=\"center\">&nbsp;<a href=\"source_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("source_class_deltoken") + "\">" + pageWords[19] + "</a></td>";
            ArticleClass += "</tr>";


            // A second connection is needed because the outer reader still holds Conn. With N
            // top-level classes this makes N+1 queries.
            Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_source_class where classid<>0 and parentid=" + classid_ + " order by class_order ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {

                ArticleClass += "<tr bgcolor=\"#E8F1FF\">";
                ArticleClass += "<td height=\"30\" align=\"center\">&nbsp;·</td>";
                ArticleClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_name"].ToString().Trim() + "</td>";
                ArticleClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_order"].ToString().Trim() + "</td>";
                ArticleClass += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader_["class_ico"].ToString().Trim() + "\" /></td>";
                ArticleClass += "<td align=\"center\">&nbsp;<a href=\"source_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\">" + pageWords[18] + "</a></td>";
                ArticleClass += "<td align=\"center\">&nbsp;<a href=\"source_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("source_class_deltoken") + "\">" + pageWords[19] + "</a></td>";
                ArticleClass += "</tr>";
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }

        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        ArticleClass += "</table>";
        Conn.Close();
        Conn = null;
        Class_Label.Text = ArticleClass;
    }
    /// <summary>
    /// Deletes a class and its direct children. It collects their ids into a comma list and removes
    /// their icon files, then deletes the rows and passes the list to deleteArticle. For example,
    /// class 5 with children 8 and 9 gives "5,8,9,0". If no row matches, the list is "5,0".
    /// </summary>
    protected void delSourceClass(string classid1)
    {
        string classid_joined = "" + classid1 + ",";
        Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_source_class where classid=" + classid1 + "", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read())
        {
            // An empty path is skipped, so the site root alone is never passed to DeleteFile.
            if (sql数据读取Reader["class_ico"].ToString().Trim() != "")
            {
                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["class_ico"].ToString().Trim());
            }
            Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_source_class where parentid=" + classid1 + " order by class_order ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                classid_joined += sql数据读取Reader_["classid"].ToString().Trim() + ",";
                if (sql数据读取Reader_["class_ico"].ToString().Trim() != "")
                {
                    System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader_["class_ico"].ToString().Trim());
                }
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;
        // The delete runs after both readers are closed; it removes the class itself and every row
        // whose parentid is that class.
        Conn_class.执行sql语句("delete from Lt_source_class where classid<>0 and (parentid=" + classid1 + " or classid=" + classid1 + ")");
        // Closes the list after its trailing comma, so the IN clause stays well-formed.
        classid_joined += "0";
        deleteArticle(classid_joined);
    }
    /// <summary>
    /// For each data row in the listed classes, deletes both image files and the row's uploaded
    /// images, then deletes the rows themselves. The rows are deleted only after the reader and
    /// connection are closed.
    /// </summary>
    protected void deleteArticle(string classid_joined)
    {
        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();

        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_source_data where classid in(" + classid_joined + ")", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            classid = sql数据读取Reader_["classid"].ToString().Trim();
            string source_image1 = sql数据读取Reader_["source_image1"].ToString().Trim();
            // The image is left in place when StrIndexOf matches it against "source_demo.gif".
            if (!System_object.StrIndexOf(source_image1, "source_demo.gif")) System_object.DeleteFile(Server.MapPath("~/") + source_image1);
            string source_image2 = sql数据读取Reader_["source_image2"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/") + source_image2);
            // delimageList uses its own connection, because this reader still holds Conn_.
            delimageList(sql数据读取Reader_["imageid"].ToString().Trim());
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        Conn_class.执行sql语句("delete from Lt_source_data where classid in(" + classid_joined + ")");
    }
    /// <summary>
    /// Deletes the files listed in Lt_upload_image for one imageid and returns at once when the id
    /// is empty. Its locals share the field names, so the fields that deleteArticle is still
    /// reading are not replaced. Any exception is swallowed, so one failed lookup does not stop
    /// deleteArticle's loop.
    /// </summary>
    protected void delimageList(string imageid_)
    {
        try
        {
            if (imageid_ == null || imageid_ == "")
            {
                return;
            }
            System.Data.SqlClient.SqlConnection Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            System.Data.SqlClient.SqlCommand Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_upload_image where imageid=@imageid", Conn_);
            Lt_SqlCommand_.Parameters.AddWithValue("@imageid", imageid_);
            System.Data.SqlClient.SqlDataReader sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {

                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader_["image_path"].ToString().Trim());

            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        catch (Exception)
        {
        }
    }
    protected bool checkedUlogin()
    {
        bool AdminLoginEdition = false;
        // Convert.ToString of a missing session value gives an empty string, so a missing key and
        // a blank value both count as not logged in.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            AdminLoginEdition = false;
        }
        else
        {
            AdminLoginEdition = true;
        }
        return AdminLoginEdition;


    }
    /// <summary>
    /// Field initializers run when the page object is built, so this is ready before Page_Load,
    /// although it is declared last.
    /// </summary>
    SysClass System_object = new SysClass();
}
