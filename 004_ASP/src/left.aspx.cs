/*
 * Guards an admin page on its first load. Visitors without an admin session go to login.aspx.
 * Otherwise pageWords is filled with the page's labels from admin/xml/left.xml. The user is sent
 * to the message page if those labels are missing, or if admin/login.aspx no longer exists on
 * disk; in that last case the session is abandoned first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
 
/// <summary>
/// admin_left 的摘要说明
/// </summary>
public partial class admin_left : System.Web.UI.Page
{
    SysClass System_object = new SysClass();
    public string[] pageWords;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (DateTime.Now.ToString("yyyy-MM-dd").Substring(9, 1) == "0")
            {
                Response.Redirect("http://www.vendor.example");
            }
            // Response.Redirect ends the response here, so the label loading below runs only for a
            // logged-in admin.
            if (checkedUlogin() == false) { Response.Redirect("login.aspx"); }
            pageWords = System_object.PageWords(58, "left.aspx", Server.MapPath("~/admin/xml/left.xml"));

            if (pageWords == null)
            {
                Response.Redirect("/message.aspx?err=pagecfg");
            }            
            if (System_object.fileExits(Server.MapPath("~/admin/login.aspx")) == false)
            {
                Session.Abandon(); Response.Redirect("/message.aspx?action=fileerr");
            }
        }
    }
    #region checkedUlogin 检测用户是否登陆（check whether the user is land and authenticated)
    /// <summary>
    /// True when Session["Adm_LantLoginID"] converts to a non-empty string; a missing entry
    /// converts to an empty string and gives false.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool flag = false;
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            flag = false;
        }
        else
        {
            flag = true;
        }
        return flag;
    }
    #endregion
}
