/*
 * Deletes one product comment. It needs all four query values id, pid, catalogid and classid. Each
 * passes through Check_Integer, and the Lt_product_comments row with that id is deleted. The page
 * then redirects to replylist.aspx with pid, catalogid and classid, so the same product's list
 * reopens; any missing value sends the admin to right.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_reply_delete : System.Web.UI.Page
{
    private SysClass System_object = new SysClass();
    private ConnClass Conn_class = new ConnClass();

    public string productid;
    public string catalogid;
    public string classid;//栏目ID
    public string id;// 删除id

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false) Response.Redirect("login.aspx");
        if (!IsPostBack) //第一次加载页面
        {
            if ((Request.QueryString["id"] != null && Request.QueryString["id"] != "") && (Request.QueryString["pid"] != null && Request.QueryString["pid"] != "") && (Request.QueryString["catalogid"] != null && Request.QueryString["catalogid"] != "") && (Request.QueryString["classid"] != null && Request.QueryString["classid"] != ""))
            {
                id = System_object.Check_Integer(Request.QueryString["id"].ToString());
                productid = System_object.Check_Integer(Request.QueryString["pid"].ToString());
                catalogid = System_object.Check_Integer(Request.QueryString["catalogid"].ToString());
                classid = System_object.Check_Integer(Request.QueryString["classid"].ToString());

                // The result of the delete is not checked. The redirect follows in every case
                // after a 500 ms pause.
                Conn_class.执行sql语句("delete from Lt_product_comments where id=" + id + "");
                System.Threading.Thread.Sleep(500);
                Response.Redirect("replylist.aspx?id=" + productid + "&catalogid=" + catalogid + "&classid=" + classid + "");
            }
            else
            {
                Response.Redirect("right.aspx");
            }
        }
    }

    /// <summary>
    /// True only when the session entry Adm_EvvobexLoginID is non-empty. A missing entry converts
    /// to an empty string and gives false.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool ex = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            ex = false;
        }
        else
        {
            ex = true;
        }
        return (ex);
    }
}
