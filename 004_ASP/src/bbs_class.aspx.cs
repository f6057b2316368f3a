/*
 * Manages a two-level tree of forum categories in Lt_bbs_class on an admin page. Top-level rows
 * have parentid 0, and each child holds a top-level classid. Page_Load checks the admin session
 * and loads the pageWords text table, whose entries every label and message reads. It then fills
 * the parent dropdown and the category list, and either deletes the category (when id, action and
 * a matching token are all present) or loads it into the form. Button1_Click inserts when
 * HiddenField1 is empty and updates otherwise. Deleting removes the category, its direct children,
 * their icon files, and every Lt_bbs_data row and file in those categories. The connection,
 * command and reader fields are shared: an outer Conn may hold an inner Conn_, but each method
 * must close Conn_ before another method reuses it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Threading;


public partial class admin_bbs_class : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    /// <summary>
    /// PageWords is asked for 20 entries, and this page reads indexes 2, 3, 10 and 13 through 19,
    /// so the XML must supply at least that many.
    /// </summary>
    public string[] pageWords;//页面文字值
    //创建与数据库的连接
    public SqlConnection Conn;
    /// <summary>
    /// Conn_ is the inner connection: showArticle_class and delArticleClass open it once per outer
    /// row while Conn still has a reader open.
    /// </summary>
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;  //Sql查询命令
    public SqlCommand Lt_SqlCommand_;  //Sql查询命令
    public SqlDataReader sql数据读取Reader;   //Sql查询读取
    public SqlDataReader sql数据读取Reader_;   //Sql查询读取
    /// <summary>
    /// Holds the id from the query string after Check_Integer, or HiddenField1's value on postback;
    /// deleteArticle also overwrites it row by row.
    /// </summary>
    public string classid;//记录唯一值
    protected void Page_Load(object sender, EventArgs e)
    {
        //判断管理员是否已登录，未登录则转向后台注册页面
        if (!checkedUlogin())
        {
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // visitor without a session.
            Response.Redirect("login.aspx");
        }
        //页面相关文字内容
        pageWords = System_object.PageWords(20, "bbs_class.aspx", Server.MapPath("~/admin/xml/bbs_class.xml"));
        if (pageWords == null)
        {
            // A null table would make every pageWords index below throw, so the page sends the
            // visitor to the message page with err=pagecfg instead.
            Response.Redirect("message.aspx?err=" + "pagecfg");
        }
        // Postbacks skip this block; Button1_Click does its own refresh through init_parentid.
        if (!Page.IsPostBack)
        {
            Button1.Text = pageWords[10];
            // Runs before showModify so the dropdown already holds the parent options that
            // FindByValue searches.
            init_parentid();
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());

                // Carries the id into the postback so Button1_Click updates this row instead of
                // inserting a new one.
                HiddenField1.Value = classid;

                if (Request.QueryString["action"] != null && Request.QueryString["action"] != "")
                {
                    // The token must equal what DeleteToken("bbs_class_deltoken") returns, the
                    // same call that builds the delete links in showArticle_class; when it
                    // differs, nothing is deleted but the redirect still happens.
                    if (Request.QueryString["token"] == System_object.DeleteToken("bbs_class_deltoken"))
                    {
                        delArticleClass(classid);
                        System.Threading.Thread.Sleep(500);
                    }
                    // Redirecting to the bare page drops id, action and token, so a refresh does
                    // not repeat the delete.
                    Response.Redirect("bbs_class.aspx");
                }
                else
                {
                    showModify(classid);
                }
            }
        }
    }
    //初始化父类列表
    protected void init_parentid()
    {
        parentid.Items.Clear();
        // The first option has value "0", the parentid a top-level category stores, and its text
        // comes from pageWords[13].
        parentid.Items.Add(new ListItem(pageWords[13], "0"));
        Conn_ = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn_.Open();
        // Only top-level rows are offered as parents, which keeps the tree two levels deep;
        // delArticleClass relies on that when it collects only direct children.
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_bbs_class where classid<>0 and parentid=0 order by class_order asc", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            parentid.Items.Add(new ListItem(sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        // showArticle_class assigns Conn_ itself, so Conn_ has to be closed and cleared before
        // this call.
        showArticle_class();
    }
    //编辑页面
    protected void showModify(string classid1)
    {
        Conn_ = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_bbs_class where classid=" + classid1 + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            // When the stored parentid matches no option, FindByValue returns null, IndexOf gives
            // -1, and the selection is cleared.
            parentid.SelectedIndex = parentid.Items.IndexOf(parentid.Items.FindByValue(sql数据读取Reader_["parentid"].ToString()));
            class_name.Text = sql数据读取Reader_["class_name"].ToString().Trim();
            class_order.Text = sql数据读取Reader_["class_order"].ToString().Trim();
            page_title.Text = sql数据读取Reader_["page_title"].ToString().Trim();
            page_keywords.Text = sql数据读取Reader_["page_keywords"].ToString().Trim();
            page_description.Text = sql数据读取Reader_["page_description"].ToString().Trim();
            Lt_content.Value = sql数据读取Reader_["class_remark"].ToString().Trim();
            // Button1_Click reads the old icon path from the database again rather than from this
            // field.
            HiddenField2.Value = sql数据读取Reader_["class_ico"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
    }
    //提交按钮
    protected void Button1_Click(object sender, EventArgs e)
    {
        classid = HiddenField1.Value;
        string class_file = null;
        string oldclass_file = null;
        // A null result means nothing was uploaded; only the first path is used.
        string[] fileURL = System_object.GetForm_files(1, "/source/ico/");//获取上传的文件内容, 小类图
        // For a DropDownList, Text returns the selected option's value, such as "0" for top level.
        string parentids = parentid.Text;
        string class_names = System_object.我要替换字符串内容(class_name.Text);
        // class_order goes through Check_Integer and the text fields through 我要替换字符串内容 before they
        // are quoted into the SQL below.
        string class_orders = System_object.Check_Integer(class_order.Text);
        string page_titles = System_object.我要替换字符串内容(page_title.Text);
        string page_keywordss = System_object.我要替换字符串内容(page_keywords.Text);
        string page_descriptions = System_object.我要替换字符串内容(page_description.Text);
        string class_remarks = System_object.我要替换字符串内容(Lt_content.Value);

        string sql1 = null;
        string sql2 = null;
        if (classid == "" || classid == null)//增加新数据
        {
            if (fileURL != null)
            {
                // Without an upload, class_file stays null and concatenates as an empty string, so
                // class_ico is stored as ''; delArticleClass skips empty icon paths.
                class_file = fileURL[0];
            }
            sql1 = "insert into Lt_bbs_class(parentid,class_name,class_order,page_title,page_keywords,"
            + "page_description,class_ico,class_remark) values('" + parentids + "','" + class_names + "','" + class_orders + "','" + page_titles + "',"
            + "'" + page_keywordss + "','" + page_descriptions + "','" + class_file + "','" + class_remarks + "')";
            if (Conn_class.执行sql语句(sql1))
            {
                Literal1.Text = "<font color=\"#0000ff\">" + pageWords[14] + "</font>";
                // Rebuilds the dropdown and the list so the new category shows up; HiddenField1
                // stays empty, so a second submit inserts another row.
                init_parentid();
            }
            else
            {
                Literal1.Text = "<font color=\"#ff0000\">" + pageWords[15] + "</font>";
            }
        }
        else//修改数据
        {
            // The old icon is deleted and class_ico replaced only when a new file arrives;
            // otherwise sql2 stays null, adds nothing to the update, and class_ico is left
            // unchanged.
            if (fileURL != null)
            {
                class_file = fileURL[0];
                Conn_ = new SqlConnection(Conn_class.Return_Conn());		//创建连接
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select class_ico from Lt_bbs_class where classid=@classid", Conn_);
                Lt_SqlCommand_.Parameters.AddWithValue("@classid", System_object.Check_Integer(classid));
                oldclass_file = System.Convert.ToString(Lt_SqlCommand_.ExecuteScalar()).Trim();
                Lt_SqlCommand_.Dispose();
                Conn_.Close();
                Conn_ = null;
                System_object.DeleteFile(Server.MapPath("~/") + oldclass_file);
                sql2 = ",class_ico='" + class_file + "'";
            }
            sql1 = "update Lt_bbs_class set parentid='" + parentids + "',class_name='" + class_names + "',class_order='" + class_orders + "',"
            + "page_title='" + page_titles + "',page_keywords='" + page_keywordss + "',page_description='" + page_descriptions + "',class_remark='" + class_remarks + "'"
            + "" + sql2 + "where classid=" + System_object.Check_Integer(classid) + "";
            if (Conn_class.执行sql语句(sql1))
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
    //显示栏目列表
    protected void showArticle_class()
    {
        string parents = null;
        string str;//存放菜单数据
        Conn = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_class where classid<>0 and parentid=0 order by class_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();//得到结果集 
        str = "";
        str += "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        str += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[16] + "</td><td align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;" + pageWords[17] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";
        while (sql数据读取Reader.Read())
        {
            // Keeps this row's classid for the child query below, which runs on its own connection
            // while the outer reader is still open.
            parents = sql数据读取Reader["classid"].ToString();
            str += "<tr bgcolor=\"#f6f6f6\">";
            str += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["classid"].ToString().Trim() + "</td>";
            str += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_name"].ToString().Trim() + "</td>";
            str += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_order"].ToString().Trim() + "</td>";
            str += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader["class_ico"].ToString().Trim() + "\" /></td>";
            str += "<td align=\"center\">&nbsp;<a href=\"bbs_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\">" + pageWords[18] + "</a></td>";
            // The link carries the same DeleteToken value that Page_Load compares, and the browser
            // asks pageWords[19] plus "?" before following it.
            str += "<td align=\"center\">&nbsp;<a href=\"bbs_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("bbs_class_deltoken") + "\" onclick=\"return confirm('" + pageWords[19] + "?');\">" + pageWords[19] + "</a></td>";
            str += "</tr>";

            Conn_ = new SqlConnection(Conn_class.Return_Conn());		//创建连接
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_bbs_class where classid<>0 and parentid=" + parents + " order by class_order ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();//得到结果集 
            while (sql数据读取Reader_.Read())
            {
                str += "<tr bgcolor=\"#E8F1FF\">";
                // Child rows show a dot instead of their classid.
                str += "<td height=\"30\" align=\"center\">&nbsp;·</td>";
                str += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_name"].ToString().Trim() + "</td>";
                str += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_order"].ToString().Trim() + "</td>";
                str += "<td align=\"center\">&nbsp;<img src=\"" + sql数据读取Reader_["class_ico"].ToString().Trim() + "\" /></td>";
                str += "<td align=\"center\">&nbsp;<a href=\"bbs_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\">" + pageWords[18] + "</a></td>";
                str += "<td align=\"center\">&nbsp;<a href=\"bbs_class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "&action=del&token=" + System_object.DeleteToken("bbs_class_deltoken") + "\" onclick=\"return confirm('" + pageWords[19] + "?');\">" + pageWords[19] + "</a></td>";
                str += "</tr>";
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        str += "</table>";
        Conn.Close();
        Conn = null;
        Class_Label.Text = str;
    }
    //删除栏目
    protected void delArticleClass(string classid1)
    {
        //提取子栏目并删除其中的文章
        string class_joined = "" + classid1 + ",";
        Conn = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_class where classid=" + classid1 + "", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        // When the id matches no row, no files are removed, but the delete and deleteArticle below
        // still run for classid1 alone.
        if (sql数据读取Reader.Read())
        {
            if (sql数据读取Reader["class_ico"].ToString().Trim() != "")
            {
                System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["class_ico"].ToString().Trim());
            }
            Conn_ = new SqlConnection(Conn_class.Return_Conn());		//创建连接
            Conn_.Open();
            // Only direct children are collected; a deeper level cannot be chosen as a parent
            // through this page.
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_bbs_class where parentid=" + classid1 + " order by class_order ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();//得到结果集
            while (sql数据读取Reader_.Read())
            {
                class_joined += sql数据读取Reader_["classid"].ToString().Trim() + ",";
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

        // Runs after both readers and connections are closed; rows with classid 0 are never
        // removed.
        Conn_class.执行sql语句("delete from Lt_bbs_class where classid<>0 and (parentid=" + classid1 + " or classid=" + classid1 + ")");
        // Appending "0" closes the trailing comma: for category 5 with children 7 and 9, "5,7,9,"
        // becomes "5,7,9,0".
        class_joined += "0";
        deleteArticle(class_joined);
    }
    //删除文章
    protected void deleteArticle(string classid_joined)
    {
        Conn_ = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_bbs_data where classid in(" + classid_joined + ")", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();//得到结果集
        while (sql数据读取Reader_.Read())
        {
            classid = sql数据读取Reader_["classid"].ToString().Trim();
            string bbs_file = sql数据读取Reader_["bbs_file"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/") + bbs_file);
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;

        Conn_class.执行sql语句("delete from Lt_bbs_data where classid in(" + classid_joined + ")");
    }
    /// <summary>
    /// Login counts as present when the session entry converts to a non-empty string; a missing
    /// entry converts to an empty string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool Checked = false;
        //判断用户登录
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            Checked = false;
        }
        else
        {
            Checked = true;
        }
        return Checked;
    }
}
