/*
 * Admin page for a two-level tree of video categories in Lt_video_class. It lists the top-level
 * classes with their children, loads one class for editing, saves new or changed classes, and
 * deletes a class together with its children, their icon files, and the video rows and image files
 * tied to them. Page_Load checks the session login and loads the localized labels. On first load
 * it fills the parent dropdown and the table, then either deletes or edits the class named by the
 * query string id. Deletion runs delSourceClass, then deleteArticle, then delimageList for each
 * video, passing class ids along as a comma-separated list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public partial class admin_video_class : System.Web.UI.Page
{
    /// <summary>
    /// Localized labels read from the page's XML config. The code reads indexes up to 19, so the
    /// array must hold at least 20 entries, which is the count passed to PageWords.
    /// </summary>
    public string[] pageWords;
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// The unsuffixed connection, command and reader fields serve the outer query in
    /// showArticle_class and delSourceClass. The underscored set serves single or nested queries,
    /// so two methods that use the same set must never have it open at the same time.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Set from the query string on first load and from HiddenField1 on save; deleteArticle also
    /// overwrites it for each row it reads.
    /// </summary>
    public string classid;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response by default, so nothing below runs for a visitor
        // without a login session.
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        pageWords = System_object.PageWords(20, "video_class.aspx", Server.MapPath("~/admin/xml/video_class.xml"));
        // A null result means the label config could not be loaded, and every later step indexes
        // into pageWords, so the page leaves at once.
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        // On postback the dropdown and table keep their view state; Button1_Click rebuilds them
        // itself after a successful save.
        if (!Page.IsPostBack)
        {
            Button1.Text = pageWords[10];
            init_parentid();
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                // The later queries in showModify and delSourceClass receive the result of
                // Check_Integer, not the raw query value. HiddenField1 carries it into
                // Button1_Click so the save becomes an update.
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                HiddenField1.Value = classid;
                // Deletion needs a non-empty action of any value and a token equal to the one
                // showArticle_class puts into its delete links. For example, ?id=5&action=del
                // without a matching token falls through and loads class 5 for editing.
                if (Request.QueryString["action"] != null && Request.QueryString["action"] != "" && Request.QueryString["token"] == System_object.DeleteToken("video_class_deltoken"))
                {
                    delSourceClass(classid);
                    System.Threading.Thread.Sleep(500);
                    Response.Redirect("right.aspx");
                }
                else
                {
                    showModify(classid);
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the parent dropdown with a top-level entry (value "0") followed by every top-level
    /// class (parentid=0, classid other than 0) in class_order. Only top-level classes can be
    /// picked as parents, which keeps the tree two levels deep. It ends by rebuilding the table, so
    /// one call refreshes both views.
    /// </summary>
    protected void init_parentid()
    {
        parentid.Items.Clear();
        parentid.Items.Add(new ListItem(pageWords[13], "0"));
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where classid<>0 and parentid=0 order by class_order asc", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            parentid.Items.Add(new ListItem(sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        // Conn_ must be closed here because showArticle_class reuses the underscored fields for
        // its nested child queries.
        Conn_ = null;
        showArticle_class();
    }
    /// <summary>
    /// Copies one class row into the form controls; if no row matches, the controls keep their
    /// current values. When the stored parentid is not among the dropdown values, FindByValue
    /// returns null and IndexOf gives -1, which clears the selection. A parentid of 0 selects the
    /// top-level entry.
    /// </summary>
    protected void showModify(string classid1)
    {
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where classid=" + classid1 + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            parentid.SelectedIndex = parentid.Items.IndexOf(parentid.Items.FindByValue(sql数据读取Reader_["parentid"].ToString()));
            class_name.Text = sql数据读取Reader_["class_name"].ToString().Trim();
            class_order.Text = sql数据读取Reader_["class_order"].ToString().Trim();
            page_title.Text = sql数据读取Reader_["page_title"].ToString().Trim();
            page_keywords.Text = sql数据读取Reader_["page_keywords"].ToString().Trim();
            page_description.Text = sql数据读取Reader_["page_description"].ToString().Trim();
            Lt_content.Value = sql数据读取Reader_["class_remark"].ToString().Trim();
            // The current icon path is kept so that Button1_Click can delete the old file when a
            // new icon is uploaded.
            HiddenField2.Value = sql数据读取Reader_["class_ico"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
    }
    /// <summary>
    /// Inserts when HiddenField1 is empty and otherwise updates the class whose id it holds.
    /// GetForm_files yields the uploaded icon paths or null, and only the first entry is used.
    /// Every value is sent as a command parameter, with a null turned into an empty string.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        classid = HiddenField1.Value;
        string class_ico = null;
        string old_ico = null;
        string[] class_ico_temp = System_object.GetForm_files(1, "/source/ico/");
        string Insert_or_update_sql = null;
        string new_image = null;
        // Parent and order go through Check_Integer; the text fields are passed exactly as typed.
        string parentid_ = System_object.Check_Integer(parentid.Text);
        string class_name_ = class_name.Text;
        string class_order_ = System_object.Check_Integer(class_order.Text);
        string page_title_ = page_title.Text;
        string page_keywords_ = page_keywords.Text;
        string page_description_ = page_description.Text;
        string class_remark_ = Lt_content.Value;
        if (classid == "" || classid == null)
        {
            // With no upload, class_ico stays null and the new row stores an empty icon path.
            if (class_ico_temp != null)
            {
                class_ico = class_ico_temp[0];
            }
            Insert_or_update_sql = "insert into Lt_video_class(parentid,class_name,class_order,page_title,page_keywords,page_description,";
            Insert_or_update_sql = Insert_or_update_sql + "class_ico,class_remark) values(@parentid,@class_name,@class_order,@page_title,@page_keywords,";
            Insert_or_update_sql = Insert_or_update_sql + "@page_description,@class_ico,@class_remark)";
            SqlCommand insertCommand = new SqlCommand(Insert_or_update_sql);
            insertCommand.Parameters.AddWithValue("@parentid", parentid_ ?? "");
            insertCommand.Parameters.AddWithValue("@class_name", class_name_ ?? "");
            insertCommand.Parameters.AddWithValue("@class_order", class_order_ ?? "");
            insertCommand.Parameters.AddWithValue("@page_title", page_title_ ?? "");
            insertCommand.Parameters.AddWithValue("@page_keywords", page_keywords_ ?? "");
            insertCommand.Parameters.AddWithValue("@page_description", page_description_ ?? "");
            insertCommand.Parameters.AddWithValue("@class_ico", class_ico ?? "");
            insertCommand.Parameters.AddWithValue("@class_remark", class_remark_ ?? "");
            // Success and failure show labels 14 and 15 in blue or red. On success init_parentid
            // refreshes the dropdown and table, but the form fields are not cleared.
            if (executeCommand(insertCommand) == true)
            {
                this.Literal1.Text = "<font color=\"#0000ff\">" + pageWords[14] + "</font>";
                init_parentid();
            }
            else
            {
                this.Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
            }
        }
        else
        {
            // With a new upload, the old icon file named in HiddenField2 is deleted under the
            // /source/ico/ folder, and the icon column is added to the update. With no upload,
            // new_image stays null, the concatenation adds nothing, and the stored icon is left as
            // it was.
            if (class_ico_temp != null)
            {
                class_ico = class_ico_temp[0];
                old_ico = HiddenField2.Value;
                System_object.DeleteFileUnder(Server.MapPath("~/source/ico/"), Server.MapPath("~/") + old_ico);
                new_image = ",class_ico=@class_ico ";
            }
            // With an upload the statement ends "class_remark=@class_remark ,class_ico=@class_ico
            // where classid=@classid"; without one it ends "class_remark=@class_remark where
            // classid=@classid".
            Insert_or_update_sql = "update Lt_video_class set parentid=@parentid,class_name=@class_name,class_order=@class_order," + "" +
            "page_title=@page_title,page_keywords=@page_keywords,page_description=@page_description,class_remark=@class_remark " + "" +
            "" + new_image + "where classid=@classid";
            SqlCommand updateCommand = new SqlCommand(Insert_or_update_sql);
            updateCommand.Parameters.AddWithValue("@parentid", parentid_ ?? "");
            updateCommand.Parameters.AddWithValue("@class_name", class_name_ ?? "");
            updateCommand.Parameters.AddWithValue("@class_order", class_order_ ?? "");
            updateCommand.Parameters.AddWithValue("@page_title", page_title_ ?? "");
            updateCommand.Parameters.AddWithValue("@page_keywords", page_keywords_ ?? "");
            updateCommand.Parameters.AddWithValue("@page_description", page_description_ ?? "");
            updateCommand.Parameters.AddWithValue("@class_remark", class_remark_ ?? "");
            // @class_ico is added only when the statement refers to it.
            if (new_image != null)
            {
                updateCommand.Parameters.AddWithValue("@class_ico", class_ico ?? "");
            }
            updateCommand.Parameters.AddWithValue("@classid", System_object.Check_Integer(classid) ?? "");
            if (executeCommand(updateCommand) == true)
            {
                this.Literal1.Text = "<font color=\"#0000ff\">" + pageWords[14] + "</font>";
                init_parentid();
            }
            else
            {
                this.Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
            }
        }
    }
    /// <summary>
    /// Attaches a new connection, runs the statement and returns true, or returns false on any
    /// exception. The using block closes the connection before the return. The finally block
    /// disposes the command in both cases, so callers must not reuse it.
    /// </summary>
    private bool executeCommand(SqlCommand command)
    {
        try
        {
            using (SqlConnection connection = new SqlConnection(Conn_class.Return_Conn()))
            {
                command.Connection = connection;
                connection.Open();
                command.ExecuteNonQuery();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            command.Dispose();
        }
    }
    /// <summary>
    /// Builds the class table as HTML into Class_Label: a header row, then each top-level class
    /// followed by its children, each group in class_order. For example, top-level class 3 with
    /// children 7 and 9 gives a row for 3 followed by two rows marked with a dot. Names, orders and
    /// icon paths are HTML-encoded. Each row gets an edit link and a delete link that carries the
    /// token Page_Load checks.
    /// </summary>
    protected void showArticle_class()
    {
        string store_ClassID = null;
        string MyString = "";
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where classid<>0 and parentid=0 order by class_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        MyString = MyString + "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        MyString = MyString + "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[16] + "</td><td align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;" + pageWords[17] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";
        while (sql数据读取Reader.Read())
        {
            store_ClassID = sql数据读取Reader["classid"].ToString();
            MyString = MyString + "<tr bgcolor=\"#f6f6f6\">";
            MyString = MyString + "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["classid"].ToString().Trim() + "</td>";
            MyString = MyString + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["class_name"].ToString().Trim()) + "</td>";
            MyString = MyString + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["class_order"].ToString().Trim()) + "</td>";
            MyString = MyString + "<td align=\"center\">&nbsp;<img src=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["class_ico"].ToString().Trim()) + "\" /></td>";
            MyString = MyString + "<td align=\"center\">&nbsp;<a href=\"video_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\">" + pageWords[18] + "</a></td>";
            MyString = MyString + "<td align=\"center\">&nbsp;<a href=\"video_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("video_class_deltoken") + "\">" + pageWords[19] + "</a></td>";
            MyString = MyString + "</tr>";
            // A second connection is opened for each top-level row because the outer reader still
            // holds Conn open. Without MARS, an ADO.NET connection allows only one open reader at
            // a time.
            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where classid<>0 and parentid=" + store_ClassID + " order by class_order ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                MyString = MyString + "<tr bgcolor=\"#E8F1FF\">";
                MyString = MyString + "<td height=\"30\" align=\"center\">&nbsp;·</td>";
                MyString = MyString + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader_["class_name"].ToString().Trim()) + "</td>";
                MyString = MyString + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader_["class_order"].ToString().Trim()) + "</td>";
                MyString = MyString + "<td align=\"center\">&nbsp;<img src=\"" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader_["class_ico"].ToString().Trim()) + "\" /></td>";
                MyString = MyString + "<td align=\"center\">&nbsp;<a href=\"video_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\">" + pageWords[18] + "</a></td>";
                MyString = MyString + "<td align=\"center\">&nbsp;<a href=\"video_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("video_class_deltoken") + "\">" + pageWords[19] + "</a></td>";
                MyString = MyString + "</tr>";
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        MyString = MyString + "</table>";
        Conn.Close();
        Conn = null;
        this.Class_Label.Text = MyString;
    }
    /// <summary>
    /// Deletes the class's icon and gathers the id and icon of each direct child, then removes the
    /// class and its children in one statement, then their videos. For id 5 with children 7 and 9,
    /// the list grows from "5," to "5,7,9,". If no row matches, the list stays "5," but the delete
    /// statements still run.
    /// </summary>
    protected void delSourceClass(string classid1)
    {
        string classid_joined = "" + classid1 + ",";
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where classid=" + classid1 + "", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read())
        {
            if (sql数据读取Reader["class_ico"].ToString().Trim() != "")
            {
                // Icon files are removed before the rows, because the rows hold the only record of
                // their paths.
                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["class_ico"].ToString().Trim());
            }
            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where parentid=" + classid1 + " order by class_order ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                classid_joined = classid_joined + sql数据读取Reader_["classid"].ToString().Trim() + ",";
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
        // The classid<>0 condition keeps any row with id 0 out of the delete.
        Conn_class.执行sql语句("delete from Lt_video_class where classid<>0 and (parentid=" + classid1 + " or classid=" + classid1 + ")");
        // The trailing "0" closes the list after its final comma, giving a valid IN list such as
        // "5,7,9,0".
        classid_joined = classid_joined + "0";
        deleteArticle(classid_joined);
    }
    /// <summary>
    /// Each video row in the listed classes loses its two image files and the files of its image
    /// group, and then all those rows are deleted in one statement. This runs after delSourceClass
    /// has closed Conn_, so it can take the underscored fields.
    /// </summary>
    protected void deleteArticle(string classid_joined)
    {
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_data where classid in(" + classid_joined + ")", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            classid = sql数据读取Reader_["classid"].ToString().Trim();
            //删图片
            string image1 = sql数据读取Reader_["source_image1"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/") + image1);
            string image2 = sql数据读取Reader_["source_image2"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/") + image2);
            //删图片组
            delimageList(sql数据读取Reader_["imageid"].ToString().Trim());
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        Conn_class.执行sql语句("delete from Lt_video_data where classid in(" + classid_joined + ")");
    }
    /// <summary>
    /// Deletes every file listed in Lt_upload_image for one image id. It uses local variables that
    /// hide the shared fields, so the caller's open reader is not disturbed. Any exception is
    /// swallowed, and the caller's loop goes on with the next video.
    /// </summary>
    protected void delimageList(string imageid_)
    {
        try
        {
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand Lt_SqlCommand = new SqlCommand("select * from Lt_upload_image where imageid=" + imageid_ + "", Conn);
            SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["image_path"].ToString().Trim());
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Returns true only when the session value Adm_EvvobexLoginID converts to a non-empty string;
    /// a missing key converts to an empty string and so counts as not logged in.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool return_true = false;
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            return_true = false;
        }
        else
        {
            return_true = true;
        }
        return return_true;
    }
}
