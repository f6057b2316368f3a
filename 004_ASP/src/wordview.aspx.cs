/*
 * Shows one message from Lt_user_say and lets the admin delete it. The first load reads the row
 * for the id query value and HTML-encodes each field into the literals. It keeps the id and the
 * stored file name in HiddenField1 and HiddenField2. Those hidden values carry across the
 * postback, so Button1_Click can delete the attached file from ~/public/files/ and then the row.
 * Button2_Click only returns to guestwords.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_wordview : System.Web.UI.Page
{
    protected Literal Literal1;
    protected Literal say_title;
    protected HiddenField HiddenField1;
    protected HiddenField HiddenField2;
    protected Literal say_user;
    protected Literal say_telephone;
    protected Literal say_email;
    protected Literal say_remark;
    protected Literal say_file;
    protected Literal say_time;
    protected Button Button2;
    protected Button Button1;
    protected HtmlForm form1;
    //连接数据库实例化...类
    private ConnClass Conn_class = new ConnClass();
    //声明系统处理类的System_object实例
    private SysClass System_object = new SysClass();
    //声明页面使用语音输出的数组
    public string[] pageWords;
    //初始化连接一个sql连接
    public SqlConnection Conn;
    public SqlConnection Conn_;
    //声明一个SQL查询语句为反回读取值类型的sql数据读取...的类
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    //声明一个SQL查询语句为反回读取值类型的sql数据读取...的类
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    //在线留言，详细内容与删除留言

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        //-----------------------------------------------------------
        //调用数组 语音包(这里于页面顺序一致)
        pageWords = System_object.PageWords(8, "wordview.aspx", Server.MapPath("~/admin/xml/wordview.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        //------------------------------------------------------------
        
        if (!this.Page.IsPostBack)
        {
            // Without an id query value nothing is loaded and both hidden fields stay empty.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                string id = System_object.Check_Integer(Request.QueryString["id"].ToString());
                HiddenField1.Value = id;
                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_user_say where id=@id", Conn);
                // The id sent is whatever Check_Integer returned; a null result is sent as DBNull.
                Lt_SqlCommand.Parameters.AddWithValue("@id", (object)id ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    // Every stored field is HTML-encoded before going into a Literal, because the
                    // Literal writes its Text into the page as it stands.
                    say_title.Text = HttpUtility.HtmlEncode(sql数据读取Reader["say_title"].ToString().Trim());
                    say_remark.Text = HttpUtility.HtmlEncode(sql数据读取Reader["say_remark"].ToString().Trim());
                    say_user.Text = HttpUtility.HtmlEncode(sql数据读取Reader["say_user"].ToString().Trim());
                    say_telephone.Text = HttpUtility.HtmlEncode(sql数据读取Reader["say_telephone"].ToString().Trim());
                    say_email.Text = HttpUtility.HtmlEncode(sql数据读取Reader["say_email"].ToString().Trim());
                    if (sql数据读取Reader["say_file"].ToString().Trim() != "")
                    {
                        // The file name is attribute-encoded inside the href and HTML-encoded as
                        // link text, under /public/files/, the same folder Button1_Click deletes
                        // from.
                        say_file.Text = "<a href=\"/public/files/" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["say_file"].ToString().Trim()) + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(sql数据读取Reader["say_file"].ToString().Trim()) + "</a>";
                    }
                    else
                    {
                        say_file.Text = "";
                    }
                    say_time.Text = HttpUtility.HtmlEncode(sql数据读取Reader["say_time"].ToString().Trim());
                    // The raw file name is kept for the delete step; it is empty when the message
                    // has no attachment.
                    HiddenField2.Value = sql数据读取Reader["say_file"].ToString().Trim();
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
        }
    }

    /// <summary>
    /// Works only from the hidden fields posted back, not from the query string. The id passes
    /// through Check_Integer. GetFileName keeps only the last segment of the stored file name, e.g.
    /// "a/b/report.doc" becomes "report.doc", so only a bare file name is joined to
    /// ~/public/files/. The file is deleted before the row.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {

        //该操作为执行删除,通过HiddenField表格控件来获取id值
        string id = System_object.Check_Integer(HiddenField1.Value);
        //当留言板上传文件时，删除留言时删除文件
        //let获取留言中是否有files临时信息
        string lt_file = System.IO.Path.GetFileName(HiddenField2.Value);
        //删除上传到指定目录的物理文件
        System_object.DeleteFile(Server.MapPath("~/public/files/") + lt_file);
        //留言id匹配进行删除
        Conn_class.执行sql语句("delete from Lt_user_say where id=" + id + "");
        // The half-second pause comes after both the file and the row have been deleted, just
        // before returning to the message list.
        System.Threading.Thread.Sleep(500);
        Response.Redirect("guestwords.aspx");
    }

    //返回点击事件
    protected void Button2_Click(object sender, EventArgs e)
    {
        //点击“返回”按钮，转到留言页面
        Response.Redirect("guestwords.aspx");
    }
    protected bool checkedUlogin()
    {
        bool isLogin = false;
        // Logged in exactly when Adm_EvvobexLoginID converts to non-empty text; a missing value
        // converts to an empty string.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            isLogin = false;
        }
        else
        {
            isLogin = true;
        }
        return isLogin;
    }
}
