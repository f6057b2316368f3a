/*
 * Lists all photo categories for a logged-in admin as an HTML table. Page_Load checks the session
 * and loads the word list. On the first request, showArticle_class reads Lt_photo_type ordered by
 * photo_typeorder and writes one row per category into Class_Label. Each row links to
 * photo_list.aspx with its ptypeid, and the header links to ptypeid=0.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;//数据库

public partial class admin_photo_cls : System.Web.UI.Page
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
            Response.Redirect("login.aspx");
        }

        //1、获取xml页面语言
        //实例化语言
        pageWords = System_object.PageWords(7, "photo_cls.aspx", Server.MapPath("~/admin/xml/photo_cls.xml"));
        // The header and row cells use pageWords[1] to [6], so a null list must redirect before
        // showArticle_class runs.
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        //2、开始填充数据
        if (!Page.IsPostBack)
        {
            showArticle_class();
        }
    }



    //显示类别表
    protected void showArticle_class()
    {

        // The whole table is built as one string around the reader loop and assigned to
        // Class_Label only at the end. An exception part-way through therefore leaves the label
        // untouched.
        string articleid_view = "";

        //打开数据连接
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();

        Lt_SqlCommand = new SqlCommand("select * from Lt_photo_type order by photo_typeorder ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        articleid_view += "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        articleid_view += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[1] + "</td><td align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;<a href=\"photo_list.aspx?ptypeid=0\"><font color=\"#0000ff\">" + pageWords[5] + "</font></a></td></tr>";
        // Writes one row per category: id, name and sort order as read, and a last cell linking to
        // photo_list.aspx with the same ptypeid. With no categories the table holds only the
        // header row.
        while (sql数据读取Reader.Read())
        {
            articleid_view += "<tr bgcolor=\"#f6f6f6\">";
            articleid_view = articleid_view + "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["ptypeid"].ToString().Trim() + "</td>";
            articleid_view = articleid_view + "<td align=\"center\">&nbsp;" + sql数据读取Reader["photo_type"].ToString().Trim() + "</td>";
            articleid_view = articleid_view + "<td align=\"center\">&nbsp;" + sql数据读取Reader["photo_typeorder"].ToString().Trim() + "</td>";
            articleid_view = articleid_view + "<td align=\"center\">&nbsp;<a href=\"photo_list.aspx?ptypeid=" + sql数据读取Reader["ptypeid"].ToString().Trim() + "\">" + pageWords[6] + "</a></td>";
            articleid_view += "</tr>";
        }
        // The reader is closed before the command is disposed and the connection is closed.
        sql数据读取Reader.Close();


        Lt_SqlCommand.Dispose();
        articleid_view += "</table>";

        //关闭数据连接
        Conn.Close();
        Conn = null;


        Class_Label.Text = articleid_view;
    }

    protected bool checkedUlogin()
    {
        bool check = false;

        // A missing session entry converts to an empty string, so both missing and empty mean not
        // logged in.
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
