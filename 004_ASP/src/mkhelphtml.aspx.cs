/*
 * Checks the admin session and, on first load, passes the URL of /publish/help.aspx on this server
 * and the path of html/help.html under the site root to SysClass.MakeHtmlFile, then shows a
 * success message.
 */
using System;
using System.Data.SqlClient;

public partial class admin_mkhelphtml : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	ConnClass Conn_class = new ConnClass();
	SysClass System_object = new SysClass();

	protected void Page_Load(object sender, EventArgs e)
	{

		if (!checkedUlogin()){Response.Redirect("login.aspx");}
		if (!this.Page.IsPostBack)
		{
				// Allows the request 1800 seconds so that a long MakeHtmlFile call is not cut off.
				Server.ScriptTimeout = 1800;
				// The scheme is fixed to http and the host comes from the request's server name.
				string getUrl= "http://" + Request.ServerVariables["SERVER_NAME"];
				string htmlUrl=null,htmlLoc=null;
				htmlUrl="/publish/help.aspx";
				htmlLoc=Server.MapPath("~/") +"/html/help.html";

				System_object.MakeHtmlFile(getUrl+htmlUrl,htmlLoc);

				// Reached only if MakeHtmlFile returns without throwing.
				Literal1.Text="<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
			

		}
	}



	// ********************************************
	// 验证管理登录是否正确
	// ********************************************
	protected bool checkedUlogin()
	{
		// A missing session entry converts to an empty string, so only a non-empty login id
		// passes.
		bool Rvalue = false;
		if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
		{
			Rvalue = false;
		}
		else
		{
			Rvalue = true;
		}
		return Rvalue;
	}

}
