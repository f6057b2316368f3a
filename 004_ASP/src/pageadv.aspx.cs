/*
 * Runs an admin page for managing page advertisements stored in the Lt_page_advs table. Page_Load
 * checks the admin session and loads the page text into pageWords. On a first GET it may delete a
 * record or load one into the form, and then it renders every record as an HTML table in
 * Class_Label. Button1_Click inserts or updates a record from the form and any upload.
 * HiddenField1 carries the record id and HiddenField2 its current file path from the GET to the
 * postback, so an empty HiddenField1 means a new record.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_pageadv : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    /// <summary>
    /// Indexed text loaded from pageadv.xml: 1–3 are the list's column headings, 8 and 9 the save
    /// messages, and 10 and 11 the edit and delete link labels.
    /// </summary>
    public string[] pageWords;//页面文字值
    //创建与数据库的连接
    public SqlConnection Conn;
    /// <summary>
    /// showModify uses the underscored connection, command and reader. showPageAdv and
    /// delSourceClass share the plain ones, and each method opens them, uses them, then closes them
    /// and sets the connection to null.
    /// </summary>
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;  //Sql查询命令
    public SqlCommand Lt_SqlCommand_;  //Sql查询命令
    public SqlDataReader sql数据读取Reader;   //Sql查询读取
    public SqlDataReader sql数据读取Reader_;   //Sql查询读取
    public string advid;//记录唯一值
    protected void Page_Load(object sender, EventArgs e)
    {
        //判断管理员是否已登录，未登录则转向后台注册页面
        if (!checkedUlogin())
        {
            // Response.Redirect(string) ends the response, so nothing below runs for a visitor who
            // is not logged in.
            Response.Redirect("login.aspx");
        }
        //页面相关文字内容
        pageWords = System_object.PageWords(14, "pageadv.aspx", Server.MapPath("~/admin/xml/pageadv.xml"));
        if (pageWords == null)
        {
            // Later code indexes pageWords directly, so the page cannot render without it.
            Response.Redirect("message.aspx?err=" + "pagecfg");
        }
        if (!Page.IsPostBack)
        {
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                // The id is stored in HiddenField1 so that the postback in Button1_Click updates
                // this record instead of inserting a new one.
                advid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                HiddenField1.Value = advid;
                // Any non-empty action value triggers the delete, not only the "del" that the list
                // links send.
                if (Request.QueryString["action"] != null && Request.QueryString["action"] != "")
                {
                    delSourceClass(advid);
                    System.Threading.Thread.Sleep(500);
                    Response.Redirect("pageadv.aspx");
                }
                else
                {
                    showModify(advid);
                }
            }
            // Runs after a load for editing, so the form and the full list appear together.
            showPageAdv();
        }
    }
    //编辑页面
    protected void showModify(string advid1)
    {
        Conn_ = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn_.Open();
        // Reads one record by id; if none matches, the form fields keep their existing values.
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_page_advs where advid=" + advid1 + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            adv_page.Text = sql数据读取Reader_["adv_page"].ToString().Trim();
            adv_words.Text = sql数据读取Reader_["adv_words"].ToString().Trim();
            adv_link.Text = sql数据读取Reader_["adv_link"].ToString().Trim();
            adv_code.Text = sql数据读取Reader_["adv_code"].ToString().Trim();
            // Keeps the current file path so a save without a new upload can reuse it, and a save
            // with one can delete it.
            HiddenField2.Value = sql数据读取Reader_["adv_file"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
    }
    //提交按钮
    protected void Button1_Click(object sender, EventArgs e)
    {
        advid = HiddenField1.Value;
        string adv_files = null;
        // Takes at most the first uploaded file; null means nothing was uploaded.
        string[] fileURL = System_object.GetForm_files(1, "/source/upload/");//获取上传的文件内容
        string adv_pages = System_object.我要替换字符串内容(adv_page.Text);
        string adv_wordss = System_object.我要替换字符串内容(adv_words.Text);
        string adv_links = System_object.我要替换字符串内容(adv_link.Text);
        // Unlike the three fields above, the code field only has its single quotes doubled, so its
        // markup can be stored as entered.
        string adv_codes = adv_code.Text.Replace("'", "''");

        string sql1 = null;
        if (advid == "" || advid == null)//增加新数据
        {
            if (fileURL != null)
            {
                // Without an upload, adv_files stays null and concatenates as an empty string,
                // giving adv_file ''.
                adv_files = fileURL[0];
            }
            sql1 = "insert into Lt_page_advs(adv_page,adv_words,adv_link,adv_file,adv_code) values('" + adv_pages + "','" + adv_wordss + "','" + adv_links + "','" + adv_files + "','" + adv_codes + "')";
            if (Conn_class.执行sql语句(sql1))
            {
                Literal1.Text = "<font color=\"#0000ff\">" + pageWords[8] + "</font>";
            }
            else
            {
                Literal1.Text = "<font color=\"#ff0000\">" + pageWords[9] + "</font>";
            }
        }
        else//修改数据
        {
            if (fileURL != null)
            {
                adv_files = fileURL[0];
                // The new upload replaces the old one, so the old file, whose path is HiddenField2
                // under the site root, is removed from the upload folder.
                System_object.DeleteFileUnder(Server.MapPath("~/source/upload/"), Server.MapPath("~/") + HiddenField2.Value);
            }
            else
            {
                adv_files = HiddenField2.Value;
            }
            sql1 = "update Lt_page_advs set adv_page='" + adv_pages + "',adv_words='" + adv_wordss + "',adv_link='" + adv_links + "',adv_file=@adv_file,adv_code='" + adv_codes + "' where advid=" + System_object.Check_Integer(advid) + "";
            bool updated;
            using (SqlConnection updateConn = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand updateCmd = new SqlCommand(sql1, updateConn))
            {
                // adv_file is the only parameterised value; ?? "" stores an empty string when the
                // hidden field is empty.
                updateCmd.Parameters.AddWithValue("@adv_file", adv_files ?? "");
                try
                {
                    updateConn.Open();
                    updateCmd.ExecuteNonQuery();
                    updated = true;
                }
                catch (SqlException)
                {
                    // Only database errors are turned into the failure message; any other
                    // exception propagates.
                    updated = false;
                }
            }
            if (updated)
            {
                Literal1.Text = "<font color=\"#0000ff\">" + pageWords[8] + "</font>";
            }
            else
            {
                Literal1.Text = "<font color=\"#ff0000\">" + pageWords[9] + "</font>";
            }
        }
        // Rebuilds the list so it shows the inserted or changed record.
        showPageAdv();
    }
    //显示广告内容
    protected void showPageAdv()
    {
        string str="";//存放菜单数据
        Conn = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_page_advs", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();//得到结果集 
        str += "<table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        // The header has five cells; the last two are blank and sit above the edit and delete
        // links.
        str += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[1] + "</td><td align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";
        while (sql数据读取Reader.Read())
        {
            str += "<tr bgcolor=\"#f6f6f6\">";
            str += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["adv_page"].ToString().Trim() + "</td>";
            str += "<td align=\"center\">&nbsp;" + sql数据读取Reader["adv_words"].ToString().Trim() + "</td>";
            str += "<td align=\"center\">&nbsp;" + sql数据读取Reader["adv_link"].ToString().Trim() + "</td>";
            str += "<td align=\"center\">&nbsp;<a href=\"pageadv.aspx?id=" + sql数据读取Reader["advid"].ToString().Trim() + "\">" + pageWords[10] + "</a></td>";
            str += "<td align=\"center\">&nbsp;<a href=\"pageadv.aspx?id=" + sql数据读取Reader["advid"].ToString().Trim() + "&action=del\">" + pageWords[11] + "</a></td>";
            str += "</tr>";
            // Each record takes two rows: its fields and links, then a full-width preview.
            str += "<tr bgcolor=\"#f6f6f6\">";
            if (sql数据读取Reader["adv_code"].ToString().Trim() != "" && sql数据读取Reader["adv_code"].ToString().Trim() != null)
            {
                // Stored code is emitted as raw HTML and takes priority over any file.
                str += "<td align=\"center\" colspan=\"5\">" + sql数据读取Reader["adv_code"].ToString().Trim() + "</td>";
            }
            else
            {
                // A file path containing ".swf" is rendered with ShowFlash, and anything else as
                // an image; both previews are 910 by 85.
                if (System_object.StrIndexOf(sql数据读取Reader["adv_file"].ToString().Trim(), ".swf"))
                {
                    str += "<td align=\"center\" colspan=\"5\">" + System_object.ShowFlash(sql数据读取Reader["adv_file"].ToString().Trim(), 910, 85) + "</td>";
                }
                else
                {
                    str += "<td align=\"center\" colspan=\"5\"><img src=\"" + sql数据读取Reader["adv_file"].ToString().Trim() + "\" width=\"910\" height=\"85\" /></td>";
                }
            }
            str += "</tr>";
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        str += "</table>";
        Conn.Close();
        Conn = null;
        Class_Label.Text = str;
    }
    //删除页面广告
    protected void delSourceClass(string advid1)
    {
        Conn = new SqlConnection(Conn_class.Return_Conn());		//创建连接
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_page_advs where advid=" + advid1 + "", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        // A record whose page is "default.aspx" is never deleted here, and neither is its file.
        if (sql数据读取Reader.Read() && sql数据读取Reader["adv_page"].ToString().Trim() != "default.aspx")
        {
            System_object.DeleteFile(Server.MapPath("~/") + sql数据读取Reader["adv_file"].ToString().Trim());
            // The delete runs through Conn_class while this reader is still open on Conn.
            Conn_class.执行sql语句("delete from Lt_page_advs where advid=" + advid1 + "");
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;
    }
    /// <summary>
    /// Returns true only when the admin login id in the session converts to a non-empty string.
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
