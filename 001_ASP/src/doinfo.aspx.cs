/*
 * Handles admin actions passed in the query string. After checking the admin session, a first
 * (non-postback) request with a matching token runs one action. That action deletes or updates
 * rows through Conn_class, for some actions also removes a file through System_object, and then
 * redirects to the list page for that data. The action name picks a switch branch, and id and
 * other values are read from the query string and passed through System_object helpers before
 * being joined into SQL text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_doinfo : System.Web.UI.Page
{
    /// <summary>
    /// A new page object is built for each request, so this instance runs every SQL statement
    /// issued during that one request.
    /// </summary>
    private ConnClass Conn_class = new  ConnClass();
    private SysClass System_object = new SysClass();

    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    //错误信息
    public string errMsg;
    
    //取得动作
    public string action;
    //取得的项目信息
    public string queryid;
    public string classid;
    //取得的信息内容
    public string querydata;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The one-argument Redirect ends the request, so a caller without an admin session never
        // reaches the action code below.
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        if (this.Page.IsPostBack == false)
        {
            // Runs only when action is non-empty and the token query value equals what DeleteToken
            // returns for "doinfo_token". A missing action gives null, which passes the empty
            // check, but the null check then fails and && skips the rest.
            if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null && Request.QueryString["token"] == System_object.DeleteToken("doinfo_token"))
            {
                action = Request.QueryString["action"].ToString();
                switch (action)
                {
                    case "delorder"://删除订单
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        Conn_class.执行sql语句("delete from Lt_orders_data where orderid=" + queryid + "");
                        Response.Redirect("orderslist.aspx");
                        break;
                    case "cfgcode":
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        querydata = System_object.Check_Integer(Request.QueryString["cfg"].Trim());
                        // If Check_Integer yields "5" for id and "1" for cfg, the statement
                        // becomes "update Lt_object_code set code_confirm=1 where codeid=5".
                        Conn_class.执行sql语句("update Lt_object_code set code_confirm=" + querydata + " where codeid=" + queryid + "");
                        Response.Redirect("projects.aspx");
                        break;
                    case "cfgfcode"://确认免费代码
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        querydata = System_object.Check_Integer(Request.QueryString["cfg"].Trim());
                        Conn_class.执行sql语句("update Lt_free_code set code_confirm=" + querydata + " where codeid=" + queryid + "");
                        Response.Redirect("getcodes.aspx");
                        break;
                    case "delobcode"://删除应用项目
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        querydata = System_object.我要替换字符串内容(Request.QueryString["fp"].Trim());
                        // The fp value, after 我要替换字符串内容, is appended to the site root path and
                        // passed to DeleteFileUnder with the public folder path; the table row is
                        // deleted only after this call returns.
                        System_object.DeleteFileUnder(Server.MapPath("~/public/"), Server.MapPath("~/") + querydata);
                        Conn_class.执行sql语句("delete from Lt_object_code where codeid=" + queryid + "");
                        Response.Redirect("projects.aspx");
                        break;
                    case "delfcode":
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        querydata = System_object.我要替换字符串内容(Request.QueryString["fp"].Trim());
                        System_object.DeleteFileUnder(Server.MapPath("~/public/"), Server.MapPath("~/") + querydata);
                        Conn_class.执行sql语句("delete from Lt_free_code where codeid=" + queryid + "");
                        Response.Redirect("getcodes.aspx");
                        break;
                    case "delbbstitle":
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        classid = System_object.Check_Integer(Request.QueryString["classid"].Trim());
                        querydata = System_object.我要替换字符串内容(Request.QueryString["fp"].Trim());
                        System_object.DeleteFileUnder(Server.MapPath("~/temp/files/"), Server.MapPath("~/") + querydata);
                        // Replies are removed by bbsid before the post row itself, so no comment
                        // is left referring to a deleted post; classid only carries the board back
                        // to bbs_list.aspx.
                        Conn_class.执行sql语句("delete from Lt_bbs_comments where bbsid="+ queryid +"");
                        Conn_class.执行sql语句("delete from Lt_bbs_data where bbsid=" + queryid + "");
                        Response.Redirect("bbs_list.aspx?classid=" + classid + "");
                        break;
                    case "delbbsrply":
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        // classid here holds the bbsid of the parent post and serves only to
                        // return to that post's reply list.
                        classid = System_object.Check_Integer(Request.QueryString["bbsid"].Trim());
                        Conn_class.执行sql语句("delete from Lt_bbs_comments where id=" + queryid + "");
                        Response.Redirect("bbs_replys.aspx?id="+ classid +"");
                        break;
                    case "deluser":
                        queryid = System_object.Check_Integer(Request.QueryString["id"].Trim());
                        // An id of "0" is skipped, so rows already moved to userid 0 are never
                        // touched. Otherwise the user's posts and comments are kept but moved to
                        // userid 0 before the user row is deleted.
                        if (queryid != "0")
                        {
                            Conn_class.执行sql语句("update Lt_bbs_comments set userid=0 where userid=" + queryid + "");
                            Conn_class.执行sql语句("update Lt_bbs_data set userid=0 where userid=" + queryid + "");
                           Conn_class.执行sql语句("delete from  Lt_user_center where userid=" + queryid + "");
                        }
                        Response.Redirect("users.aspx");
                        break;
                    default:
                        // An unrecognised action changes no data and does not redirect, so the
                        // page renders normally.
                        errMsg = null;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the session key holds a value whose string form is non-empty, which
    /// Page_Load treats as a logged-in admin.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool loginState = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
            loginState = false;
        else
            loginState = true;
        return loginState;
    }
}
