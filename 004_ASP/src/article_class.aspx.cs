/*
 * Admin page for a two-level tree of article classes stored in Lt_article_class: top-level rows
 * have parentid 0, and each child points at a top-level classid. Page_Load checks the admin
 * session and loads the page labels into pageWords. On a first request it fills the parent
 * dropdown and the HTML class table, then deletes a class or loads one for editing, depending on
 * the query string. Button1_Click inserts when HiddenField1 is empty and updates otherwise, then
 * rebuilds the dropdown and the table. Deleting a class also removes its children, their articles
 * and the files those rows point at.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_article_class : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    /// <summary>
    /// Labels are looked up by position: PageWords is asked for 20 entries, and this page reads
    /// indices up to 19.
    /// </summary>
    public string[] pageWords;

    /// <summary>
    /// Conn and Conn_ are shared by the methods below. An outer query runs on Conn while a nested
    /// query runs on Conn_, because one SqlConnection serves only one open reader at a time. Each
    /// method sets its connection back to null when it is done.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    /// <summary>
    /// Id of the class being edited. On a postback it is read back from HiddenField1, because page
    /// fields are not kept between requests.
    /// </summary>
    public string classid; //hidden_value

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the request, so nothing below runs for a visitor without a login.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }

        pageWords = System_object.PageWords(20, "article_class.aspx", Server.MapPath("~/admin/xml/article_class.xml"));
        // A null label set sends the user to the error page before any pageWords index is read.
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
       
        // The setup below runs only on the first request. Postbacks keep control values through
        // view state and go straight to Button1_Click.
        if(!this.Page.IsPostBack)
        {
            Button1.Text = pageWords[10];

            init_parentid();

            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());

                // Storing the id in HiddenField1 is what makes the next submit update this row
                // instead of inserting a new one.
                HiddenField1.Value = classid; //classid

                if (Request.QueryString["action"] != null && Request.QueryString["action"] != "")
                {
                    // The delete runs only when the token in the query string equals DeleteToken
                    // for this page, which is the same value showArticle_class writes into every
                    // delete link. On a mismatch the page still redirects.
                    if (Request.QueryString["token"] == System_object.DeleteToken("article_class_deltoken"))
                    {
                        delArticleClass(classid);
                    }
                    System.Threading.Thread.Sleep(500);
                    // The redirect drops id, action and token from the address, so reloading the
                    // resulting page cannot repeat the delete.
                    Response.Redirect("article_class.aspx");
                }
                else
                {
                    showModify(classid);
                }
                       
            }
        }
    }

    protected void init_parentid()
    {
        // Clearing is needed because init_parentid runs again after every save; without it the
        // options would be appended a second time. The first option, with value "0", stands for
        // top level.
        parentid.Items.Clear();
        //插入
        parentid.Items.Add(new ListItem(pageWords[13], "0"));
        
        
       
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();

        // Only top-level classes are offered as parents, so this form can never build a tree
        // deeper than two levels. classid 0 is left out of every listing.
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_class where classid<>0 and parentid=0 order by class_order asc", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            parentid.Items.Add(new ListItem(sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;

        // Because the table is rebuilt here, every caller of init_parentid refreshes both the
        // dropdown and the listing.
        showArticle_class();
   }

    protected void showModify(string classid1)
    {
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();

        Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_class where classid=@classid", Conn_);
        Lt_SqlCommand_.Parameters.AddWithValue("@classid", (object)classid1);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            // This needs the dropdown options to exist already, which is why Page_Load calls
            // init_parentid before showModify.
            parentid.SelectedIndex = parentid.Items.IndexOf((parentid.Items.FindByValue(sql数据读取Reader_["parentid"].ToString())));
            class_name.Text =sql数据读取Reader_["class_name"].ToString().Trim();
            class_order.Text =sql数据读取Reader_["class_order"].ToString().Trim();
            page_title.Text = sql数据读取Reader_["page_title"].ToString().Trim();
            page_keywords.Text = sql数据读取Reader_["page_keywords"].ToString().Trim();
            page_description.Text = sql数据读取Reader_["page_description"].ToString().Trim();
            Lt_content.Value = sql数据读取Reader_["class_remark"].ToString().Trim();
            // HiddenField2 keeps the current icon path, so that an update with a new upload can
            // delete the old file.
            HiddenField2.Value = sql数据读取Reader_["class_ico"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // An empty value means the form was not opened from an edit link, so the row is inserted.
        // After an insert the field stays empty, so submitting again inserts another row.
        classid = HiddenField1.Value;

        string class_ico = null;
        string class_ico_old = null;

        // A null result means no file came with the form; otherwise its first entry is used as the
        // icon path.
        string[] upload_file = System_object.GetForm_files(1, "/source/ico/");

        // This is the selected option value: "0" for the top-level entry, otherwise a top-level
        // classid.
        string parentid = this.parentid.Text;
        string class_name = System_object.我要替换字符串内容(this.class_name.Text);
        string class_order = System_object.Check_Integer(this.class_order.Text);

        string page_title = System_object.我要替换字符串内容(this.page_title.Text);
        string page_keywords = System_object.我要替换字符串内容(this.page_keywords.Text);
        string page_description = System_object.我要替换字符串内容(this.page_description.Text);

        string class_remark = System_object.我要替换字符串内容(Lt_content.Value);

        string sql_insert_update = null;
        string noPic = null;

        

        //insert
        if (classid == "" || classid == null)
        {
            // On an insert without an upload, the ?? "" below stores an empty icon path.
            if (upload_file != null)
            {
                class_ico = upload_file[0];
            }

           sql_insert_update = "insert into Lt_article_class(parentid";
           sql_insert_update += ",class_name,class_order,page_title,page_keywords,page_description,";
           sql_insert_update += "class_ico,class_remark) values(";
           sql_insert_update += "@parentid,@class_name,@class_order,@page_title,";
           sql_insert_update += "@page_keywords,@page_description,@class_ico,@class_remark)";


           if (ExecuteSql(sql_insert_update,
               new SqlParameter("@parentid", (object)(parentid ?? "")),
               new SqlParameter("@class_name", (object)(class_name ?? "")),
               new SqlParameter("@class_order", (object)(class_order ?? "")),
               new SqlParameter("@page_title", (object)(page_title ?? "")),
               new SqlParameter("@page_keywords", (object)(page_keywords ?? "")),
               new SqlParameter("@page_description", (object)(page_description ?? "")),
               new SqlParameter("@class_ico", (object)(class_ico ?? "")),
               new SqlParameter("@class_remark", (object)(class_remark ?? ""))))
           {
               
               Literal1.Text = "<font color=\"#0000ff\">" + pageWords[14] + "</font>";

               // Refreshing right after the save makes a new top-level class available as a parent
               // straight away.
               init_parentid();
           }
           else
           {
               Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
           }

           return;
        }
       
        //update
        if (upload_file != null)
        {
               class_ico = upload_file[0];
               // Only a new upload changes the icon. The old file named in HiddenField2 is
               // removed, and noPic adds class_ico to the SET list. Without an upload noPic stays
               // null, concatenates as nothing, and the stored icon is kept.
               class_ico_old = HiddenField2.Value;
               System_object.DeleteFile(Server.MapPath("~/") + class_ico_old);
               noPic = ",class_ico=@class_ico";
        }

        sql_insert_update = "update Lt_article_class set parentid=@parentid,class_name=@class_name,";
        sql_insert_update += "class_order=@class_order,";
        sql_insert_update += "page_title=@page_title,page_keywords=@page_keywords,page_description=@page_description,class_remark=@class_remark";
        sql_insert_update += ""+noPic+" where classid=@classid";

        // @class_ico is always supplied, but it only takes effect when noPic has put the column
        // into the statement.
        if(ExecuteSql(sql_insert_update,
            new SqlParameter("@parentid", (object)(parentid ?? "")),
            new SqlParameter("@class_name", (object)(class_name ?? "")),
            new SqlParameter("@class_order", (object)(class_order ?? "")),
            new SqlParameter("@page_title", (object)(page_title ?? "")),
            new SqlParameter("@page_keywords", (object)(page_keywords ?? "")),
            new SqlParameter("@page_description", (object)(page_description ?? "")),
            new SqlParameter("@class_remark", (object)(class_remark ?? "")),
            new SqlParameter("@class_ico", (object)(class_ico ?? "")),
            new SqlParameter("@classid", (object)classid)))
        {
            
            Literal1.Text = "<font color=\"#0000ff\">" + pageWords[14] + "</font>";

            init_parentid();
        }
        else
        {
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
        }
    }

    /// <summary>
    /// Runs one parameterized non-query on its own connection, which the using blocks close even
    /// when the command fails. Any exception becomes false, which callers show as pageWords[15],
    /// and the error details are discarded.
    /// </summary>
    protected bool ExecuteSql(string sql, params SqlParameter[] parameters)
    {
        try
        {
            using (SqlConnection connection = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                command.ExecuteNonQuery();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Builds the whole listing as one HTML string: a header row, then each top-level class
    /// followed directly by its children, both sorted by class_order. Example: top-level classes 1
    /// and 2, with child 5 under class 1, give rows in the order 1, 5, 2. Child rows show a dot
    /// instead of their id.
    /// </summary>
    protected void showArticle_class()
    {
        string parentid = null;
        string allClass = "";

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();

        Lt_SqlCommand = new SqlCommand("select * from Lt_article_class where classid<>0 and parentid=0 order by class_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        allClass += "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        allClass += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;"+pageWords[16]+"</td>";
        allClass += "<td align=\"center\">&nbsp;"+pageWords[2]+"</td>";
        allClass += "<td align=\"center\">&nbsp;"+pageWords[3]+"</td>";
        allClass += "<td align=\"center\">&nbsp;"+pageWords[17]+"</td>";

        allClass += "<td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";

        while (sql数据读取Reader.Read())
        {
            // Holds the current top-level id for the nested child query below.
            parentid = sql数据读取Reader["classid"].ToString();
            allClass += "<tr bgcolor=\"#f6f6f6\">";
            allClass += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["classid"].ToString().Trim() + "</td>";
            allClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_name"].ToString().Trim() + "</td>";
            allClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_order"].ToString().Trim() + "</td>";
            allClass += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader["class_ico"].ToString().Trim() + "\" /></td>";

            allClass += "<td align=\"center\">&nbsp;<a href=\"article_class.aspx?id="+sql数据读取Reader["classid"].ToString().Trim()+"\">"+pageWords[18]+"</a></td>";
            // Every delete link carries the current token, so Page_Load accepts the request.
            allClass += "<td align=\"center\">&nbsp;<a href=\"article_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("article_class_deltoken") + "\">" + pageWords[19] + "</a></td>";

            allClass += "</tr>";

            // A new connection is opened for each top-level row because the outer reader still
            // holds Conn.
            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();

            Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_class where classid<>0 and parentid=@parentid order by class_order ASC", Conn_);
            Lt_SqlCommand_.Parameters.AddWithValue("@parentid", (object)parentid);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                allClass += "<tr bgcolor=\"#E8F1FF\">";
                allClass += "<td height=\"30\" align=\"center\">&nbsp;·</td>";
                allClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_name"].ToString().Trim() + "</td>";
                allClass += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_order"].ToString().Trim() + "</td>";
                allClass += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader_["class_ico"].ToString().Trim() + "\" /></td>";

                allClass += "<td align=\"center\">&nbsp;<a href=\"article_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\">" + pageWords[18] + "</a></td>";
                allClass += "<td align=\"center\">&nbsp;<a href=\"article_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("article_class_deltoken") + "\">" + pageWords[19] + "</a></td>";

                allClass += "</tr>";
           }
           sql数据读取Reader_.Close();
           Lt_SqlCommand_.Dispose();
           Conn_.Close();
           Conn_ = null;        
   
        }

        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();

        allClass += "</table>";

        Conn.Close();
        Conn = null;

        // The label receives raw HTML, so the table renders as markup rather than text.
        this.Class_Label.Text = allClass;
        
    }

    /// <summary>
    /// Deletes a class, its direct children, the icon files of both, and every article in those
    /// classes. Ids are collected into classid_joined, each followed by a comma. Example: deleting
    /// class 5 with children 7 and 9 builds "5,7,9,"; the trailing 0 added later makes it "5,7,9,0"
    /// for the IN list in deleteArticle.
    /// </summary>
    protected void delArticleClass(string classid1)
    {
        string classid_joined = ""+classid1+",";

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();

        Lt_SqlCommand = new SqlCommand("select * from Lt_article_class where classid=@classid", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid1);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        if (sql数据读取Reader.Read())
        {
            // An empty class_ico would leave only the site root path, so it is skipped.
            if (sql数据读取Reader["class_ico"].ToString().Trim() != "")
            {
                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["class_ico"].ToString().Trim());
            }

            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();

            // Children are read before the delete below, so their ids and icon paths are still
            // available.
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_class where parentid=@parentid order by class_order ASC", Conn_);
            Lt_SqlCommand_.Parameters.AddWithValue("@parentid", (object)classid1);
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

        // Rows are removed only after both readers are closed and every icon path has been read.
        // This one statement covers the class and its children.
        Conn_class.执行sql语句("delete from Lt_article_class where classid<>0 and (parentid="+classid1+" or classid="+classid1+")");

        classid_joined +="0";

        // Articles go last, using the ids gathered above.
        deleteArticle(classid_joined);

    }

    /// <summary>
    /// For each article in the listed classes, deletes its two image files and, through
    /// delimageList, the files of its image set. All those article rows are then deleted in one
    /// statement. The loop also overwrites the classid field with each article's class id.
    /// </summary>
    protected void deleteArticle(string classid_joined)
    {
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_data where classid in(" + classid_joined + ")", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            classid = sql数据读取Reader_["classid"].ToString().Trim();
            string article_image1 = sql数据读取Reader_["article_image1"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/") + article_image1);

            string article_image2 = sql数据读取Reader_["article_image2"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/") + article_image2);

            delimageList(sql数据读取Reader_["imageid"].ToString().Trim());
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;

        Conn_class.执行sql语句("delete from Lt_article_data where classid in(" + classid_joined + ")");
    }


    /// <summary>
    /// Deletes the files of every Lt_upload_image row with this imageid. The local Conn, command
    /// and reader shadow the page fields, so the caller's open Conn_ reader is left alone. Any
    /// error is ignored, so a missing row or a failed delete never stops the article cleanup.
    /// </summary>
    protected void delimageList(string imageid_)
    {
        try
        {
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand Lt_SqlCommand_ = new SqlCommand("select * from Lt_upload_image where imageid=@imageid", Conn);
            Lt_SqlCommand_.Parameters.AddWithValue("@imageid", (object)imageid_);
            SqlDataReader sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader_["image_path"].ToString().Trim());
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn.Close();
            Conn = null;
        }
        catch (Exception)
        { }
    }

    /// <summary>
    /// Convert.ToString gives an empty string for a missing session entry, so the emptiness test
    /// alone decides the result; any non-empty value counts as logged in.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool isRightLogin = false;

        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            isRightLogin = false;
        }
        else
        {
            isRightLogin = true;
        }
        return isRightLogin;
    }
    
}
