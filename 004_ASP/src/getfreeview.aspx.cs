/*
 * Shows one free-code record to a logged-in admin. Page_Load first checks the session and loads
 * the page's word list. On the first request it reads the Lt_free_code row whose codeid matches
 * the id query value and copies its fields into labels. Every text field is HTML-encoded before
 * display, and a stored file path becomes a download link through downfile.aspx. A missing id
 * sends the user to right.aspx, and a missing login or word list redirects before any data is
 * read.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;//数据库

public partial class admin_getfreeview : System.Web.UI.Page
{

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] pageWords;
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;


    //初始化

    protected void Page_Load(object sender, EventArgs e)
    {
        //检测用户登陆
        if (checkedUlogin() == false)
        {
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // user without a login session.
            Response.Redirect("login.aspx");
        }

        //1、获取xml页面语言
        //实例化语言
        pageWords = System_object.PageWords(15, "getfreeview.aspx", Server.MapPath("~/admin/xml/getfreeview.xml"));
        // Later lines index pageWords up to [14], so a null list is sent to the message page
        // before it is used.
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        //2、开始填充数据
        if (!Page.IsPostBack)
        {
            // The id is sent as a command parameter, so it reaches SQL Server as a value rather
            // than as SQL text. If no row matches, the labels keep their markup defaults.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                //有数据则开始运行		
                string articleid_view = Request.QueryString["id"].ToString();

                //打开数据连接
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();

                Lt_SqlCommand_ = new SqlCommand("select * from Lt_free_code where codeid=@codeid", Conn_);
                Lt_SqlCommand_.Parameters.AddWithValue("@codeid", articleid_view);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();


                //有数据则开始运行		
                if (sql数据读取Reader_.Read())
                {



                    code_title.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_title"].ToString().Trim());
                    tech_lang.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["tech_lang"].ToString().Trim());
                    operation_os.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["operation_os"].ToString().Trim());
                    code_time.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_time"].ToString().Trim());
                    code_money.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_money"].ToString().Trim());
                    code_exp.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_exp"].ToString().Trim());


                    // An empty code_file leaves FileUpload1 unchanged, so no link is shown.
                    // Otherwise the path is URL-encoded into the fp value (a space becomes '+'),
                    // and the link text comes from pageWords[14].
                    string code_file_url = sql数据读取Reader_["code_file"].ToString().Trim();
                    if (code_file_url != "" && code_file_url != null)
                    {
                        FileUpload1.Text = "[<a href=\"/downfile.aspx?fp=" + HttpUtility.UrlEncode(code_file_url) + "\">" + pageWords[14] + "</a>]";
                    }

                    user_name.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_name"].ToString().Trim());
                    user_telephone.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_telephone"].ToString().Trim());
                    user_qq.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_qq"].ToString().Trim());
                    user_email.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_email"].ToString().Trim());
                    code_now.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_now"].ToString().Trim());

                }
                // Releases the reader, then the command, then the connection.
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();


                //关闭数据连接
                Conn_.Close();
                Conn_ = null;

            }
            else
            {
                Response.Redirect("right.aspx");
            }
        }
    }


    //检测用户栏目权限
    protected bool checkedUlogin()
    {
        bool check = false;

        // Convert.ToString of a missing session entry gives an empty string, so a missing or empty
        // Adm_EvvobexLoginID both count as not logged in.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            check = false;
        }
        else
        {
            check = true;

        }
        return check;
    }
}
