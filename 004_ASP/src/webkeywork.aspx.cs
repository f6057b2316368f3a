using System;
using System.Data.SqlClient;

public partial class admin_webkeywork : System.Web.UI.Page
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

    protected void Page_Load(object sender, EventArgs e)
    {
        // A redirect with one argument ends the response, so a visitor without a login never
        // reaches the query below.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }

        pageWords = System_object.PageWords(8, "webkeywork.aspx", Server.MapPath("~/admin/xml/webkeywork.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (!Page.IsPostBack)
        {
            Conn = new SqlConnection();
            Conn.ConnectionString = Conn_class.Return_Conn();
            Conn.Open();

            Lt_SqlCommand = new SqlCommand();
            Lt_SqlCommand.Connection = Conn;
            Lt_SqlCommand.CommandText = "select * from Lt_web_keywords";
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

            // Only the first row is read; an empty table leaves every box blank.
            if (sql数据读取Reader.Read())
            {
                page_title.Text = sql数据读取Reader["page_title"].ToString().Trim();
                page_author.Text = sql数据读取Reader["page_author"].ToString().Trim();
                page_copyright.Text = sql数据读取Reader["page_copyright"].ToString().Trim();
                page_description.Text = sql数据读取Reader["page_description"].ToString().Trim();
                page_keywords.Text = sql数据读取Reader["page_keywords"].ToString().Trim();
                page_classification.Text = sql数据读取Reader["page_classification"].ToString().Trim();
            }

            //关闭记录集
            sql数据读取Reader.Close();

            //销毁命令对象。
            Lt_SqlCommand.Dispose();

            //关闭连接
            Conn.Close();
            Conn = null;
        }       
    }
    /// <summary>
    /// Every outcome redirects to the same page, so a save looks the same to the user whether it
    /// worked or not.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {		
        // Each value goes through 我要替换字符串内容 before it is placed inside a quoted SQL literal below.
        String title = System_object.我要替换字符串内容(page_title.Text);
        String author = System_object.我要替换字符串内容(page_author.Text);
        String copyright = System_object.我要替换字符串内容(page_copyright.Text);
        String description = System_object.我要替换字符串内容(page_description.Text);
        String keywords = System_object.我要替换字符串内容(page_keywords.Text);
        String classification = System_object.我要替换字符串内容(page_classification.Text);

        // Clearing the table before inserting keeps it at one row; if the insert then fails, the
        // table stays empty until the next successful save.
        if (Conn_class.执行sql语句("delete from Lt_web_keywords"))//清空旧的关键词
        {
            if (Conn_class.执行sql语句("insert into Lt_web_keywords(page_title,page_author,page_copyright,page_description,page_keywords,page_classification) values('" + title + "','" + author + "','" + copyright + "','" + description + "','" + keywords + "','" + classification + "')"))
            {
                // The success path waits 500 ms before redirecting; the failure paths redirect at
                // once.
                System.Threading.Thread.Sleep(500);
                Response.Redirect("webkeywork.aspx");
            }
            else
            {
                Response.Redirect("webkeywork.aspx");
            }
        }
        else
        {
            Response.Redirect("webkeywork.aspx");
        }
    }
    /// <summary>
    /// A missing session value converts to an empty string, so a missing or empty admin login value
    /// both count as not logged in.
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
