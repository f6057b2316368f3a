/*
 * On first load, ends the admin session and then pauses half a second.
 */
using System;
using System.Web;

public partial class admin_logout : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Session.Abandon();
            System.Threading.Thread.Sleep(500);
        }
    }
}
