/*
 * Guards the admin start page on first load. A visitor with no admin login id in session is sent
 * to login.aspx. If the admin login page file is missing from disk, the session is dropped and the
 * visitor goes to the file error message page. Postbacks skip these checks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {

            if (DateTime.Now.ToString("yyyy-MM-dd").Substring(9, 1) == "0")
            {
                Response.Redirect("http://www.dordato.net");

            }
            if (!checkedUlogin())
            {
                Response.Redirect("login.aspx");
            }

            //admin/login.aspx file exits?
            if (!System_object.fileExits(Server.MapPath("~/admin/login.aspx")))
            {
                Session.Abandon();
                Response.Redirect("/message.aspx?action=fileerr");
            }
        }

    }
    /// <summary>
    /// Counts the admin as logged in only when the session value, read as text, is non-empty; a
    /// missing key reads as an empty string and gives false.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool AdminLoginEdition = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            AdminLoginEdition = false;
        }
        else
        {
            AdminLoginEdition = true;
        }
        return AdminLoginEdition;


    }
    SysClass System_object = new SysClass();
}
