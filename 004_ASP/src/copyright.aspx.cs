using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_copyright : System.Web.UI.Page
{
    protected Literal Literal1;
    protected HiddenField HiddenField1;
    protected HtmlInputHidden Lt_content;
    protected Button Button1;
    protected Label Class_Label;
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


    protected void Page_Load(object sender, EventArgs e)
    {

        // Response.Redirect ends the request here, so nothing below runs for a visitor without a
        // login session.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        //-----------------------------------------------------------
        //调用数组 语音包(这里于页面顺序一致)
        pageWords = System_object.PageWords(6, "copyright.aspx", Server.MapPath("~/admin/xml/copyright.xml"));
        // A null array means the page's text list could not be loaded; indexes 3 and 4 of it are
        // used later for the result messages.
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        //------------------------------------------------------------
        
        if (!this.Page.IsPostBack)
        {
            showCopyright();
        }
    }

    //显示版权信息
    protected void showCopyright() {
        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_copyright", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        // Only the first row is read; with an empty table the hidden field keeps whatever value it
        // already had.
        if (sql数据读取Reader_.Read())
        {
            Lt_content.Value = sql数据读取Reader_["copyright"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
    }

    protected void Button1_Click(object sender, EventArgs e)
    {

        string content = System_object.我要替换字符串内容(Lt_content.Value);

        // The && runs the insert only after the delete succeeded, and a failure of either shows
        // the failure message in red.
        if (Conn_class.执行sql语句("delete from Lt_copyright") && Conn_class.执行sql语句("insert into Lt_copyright(copyright) values('"+content+"')")) {
            Literal1.Text = "<font color=\"#0000ff\">" + pageWords[3] + "</font>";//版权设置成功
            showCopyright();
        }
        else
        {
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[4] + "</font>";//版权设置失败
            showCopyright();
        }
    }
    protected bool checkedUlogin()
    {
        bool isLogin = false;
        // A missing session value converts to an empty string, so the user counts as logged in
        // exactly when Adm_EvvobexLoginID holds non-empty text.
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
