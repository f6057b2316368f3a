/*
 * Shows a member's public profile for the id query value. On first load it reads one
 * Lt_user_center row and writes the name, contacts, website, remark, photo and last-login line
 * into literals. Page words come from user.xml on every request: a missing configuration redirects
 * to the error page, and a missing id sends the visitor to the site root. WebAdvs1Col builds the
 * advertisement column from a template and, like Page_Load, uses the shared Conn, Lt_SqlCommand
 * and sql数据读取Reader fields, opening and nulling the connection each time.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class user : System.Web.UI.Page
{

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    public string useridData = null;
    public string user_nameData = null;
    protected publish_webtop Pager1;
    protected System.Web.UI.WebControls.Literal Literal1;
    protected System.Web.UI.WebControls.Literal user_name;
    protected System.Web.UI.WebControls.Literal userPhotoData;
    protected System.Web.UI.WebControls.Literal user_telephone;
    protected System.Web.UI.WebControls.Literal user_email;
    protected System.Web.UI.WebControls.Literal user_qq;
    protected System.Web.UI.WebControls.Literal user_http;
    protected System.Web.UI.WebControls.Literal user_remark;
    protected System.Web.UI.WebControls.Literal WebCopyRight;

    protected void Page_Load(object sender, EventArgs e)
    {

        // Nine page words are requested, and entry 8 labels the last-login time below. A null
        // result redirects before any indexing.
        pageWords = System_object.PageWords(9, "user.aspx", Server.MapPath("~/xml/user.xml"));
        if (pageWords == null)//如果没有页面标题数组
        {
            //重新定向错误提示页
            Response.Redirect("message.aspx?err=pagecfg");
        }

        WebPageKeyWords = Conn_class.WebPageKeyWords();
        if (!IsPostBack)
        {
            WebCopyRight.Text = Conn_class.getWebCopyRight();



            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // Check_Integer cleans the id before it goes into the query text.
                useridData = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_user_center where userid=" + useridData + "", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is used. With none, every literal stays empty and
                // the page still renders.
                if (sql数据读取Reader.Read())
                {
                    // Values are HTML-encoded because Literal controls write their text out
                    // unchanged.
                    user_name.Text = HttpUtility.HtmlEncode(sql数据读取Reader["user_name"].ToString().Trim());
                    user_telephone.Text = HttpUtility.HtmlEncode(sql数据读取Reader["user_telephone"].ToString().Trim());
                    user_email.Text = HttpUtility.HtmlEncode(sql数据读取Reader["user_email"].ToString().Trim());
                    user_qq.Text = HttpUtility.HtmlEncode(sql数据读取Reader["user_qq"].ToString().Trim());
                    user_http.Text = HttpUtility.HtmlEncode(sql数据读取Reader["user_http"].ToString().Trim());
                    // The remark is stored encoded, so it is decoded first and then encoded again.
                    // A stored &lt;b&gt; becomes <b> and then &lt;b&gt; once more, so it is shown
                    // as text rather than markup.
                    user_remark.Text = HttpUtility.HtmlEncode(HttpContext.Current.Server.HtmlDecode(sql数据读取Reader["user_remark"].ToString().Trim()));
                    string user_photo = sql数据读取Reader["user_photo"].ToString().Trim();
                    // The photo tag appears only when a path is stored; the path is
                    // attribute-encoded and the width is fixed at 120.
                    if (user_photo != "")
                    {
                        userPhotoData.Text = "<img src=\"" + HttpUtility.HtmlAttributeEncode(user_photo) + "\" width=\"120\" />";
                    }
                    Literal1.Text = "" + pageWords[8] + "：<font color=\"#ff0000\">" + sql数据读取Reader["user_lastlogin"].ToString().Trim() + "</font>";
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
            else
            {
                // A missing or empty id goes to the site root instead of an error page.
                Response.Redirect("/");//身份号错误转到首页
            }
        }

    }



    /// <summary>
    /// 获取不同页面的广告数组输出
    /// </summary>
    /// <param name="pageName">页面名称(不带扩展名)</param>
    /// <returns></returns>
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }


    /// <summary>
    /// 单列输出广告的投放链接
    /// </summary>
    /// <param name="advItems">投放的单个广告个数</param>
    /// <returns>返回格式化投放广告</returns>
    public string WebAdvs1Col(int advItems)
    {
        string tempData = null;
        string ItemOne = null;
        string imageString = null;
        string[] item;
        string PageData;
        try
        {
            item = Conn_class.getTemplate(Server.MapPath("~/template/WebAdvs1Col.html"), 1);
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // Reads at most advItems rows, highest links_order first. Rows with links_file become
            // image links sized by links_width, and the others become text links, all joined with
            // a carriage return.
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select top " + advItems + " * from Lt_webadvs order by links_order desc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                ItemOne = item[1];
                if (sql数据读取Reader["links_file"].ToString().Trim() != null && sql数据读取Reader["links_file"].ToString().Trim() != "")//存在图片
                {
                    imageString = "<a href=\"" + sql数据读取Reader["links_url"].ToString() + "\"><img src=\"" + sql数据读取Reader["links_file"].ToString() + "\" width=\"" + sql数据读取Reader["links_width"].ToString() + "\" border=\"0\" alt=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\" /></a>";
                    ItemOne = ItemOne.Replace("$_item1", imageString);
                }
                else
                {
                    ItemOne = ItemOne.Replace("$_item1", "<a href=\"" + sql数据读取Reader["links_url"].ToString() + "\" title=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\">" + sql数据读取Reader["links_title"].ToString().Trim() + "</a>");
                }
                tempData = tempData + ItemOne + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // With no rows tempData is null, and replacing the fragment with null removes it. Any
            // exception returns null.
            item[0] = item[0].Replace(item[1], tempData);
            PageData = item[0];
        }
        catch (Exception)
        {
            PageData = null;
        }
        return PageData;
    }



    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
}
