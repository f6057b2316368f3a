/*
 * Sends any request without a non-empty admin login session value to login.aspx; getcodes.aspx
 * redirects here for page numbers past the end.
 */
using System;

public partial class admin_right : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
            Response.Redirect("login.aspx");
    }

    protected bool checkedUlogin()
    {
        bool of;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
            of = false;
        else
            of = true;
        return of;
    }
}
