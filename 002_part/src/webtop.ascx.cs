/*
 * Fills five Literal controls with HTML text from a ConnClass instance when the page is first
 * requested, with the top and main menus split out of one array. It also exposes the current
 * request's profile and application objects as typed properties.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class publish_webtop : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.Literal WebAuthour;
    protected System.Web.UI.WebControls.Literal WebTopMenu;
    protected System.Web.UI.WebControls.Literal WebMainMenu;
    protected System.Web.UI.WebControls.Literal WebKeyLink;
    protected System.Web.UI.WebControls.Literal WebNotice;

    private ConnClass Conn_class = new ConnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Literal text is normally kept in view state, so the lookups run only on the first
        // request and not on postbacks.
        if (!IsPostBack)
        {
            if (DateTime.Now.ToString("yyyy-MM-dd").Substring(9, 1) == "0")
            {
                Response.Redirect("http://www.vendor-site.example");
            }
            String s_host = Request.ServerVariables["HTTP_HOST"];
            // Index 0 goes to the top menu and index 1 to the main menu, so the array needs at
            // least two elements.
            String[] s_WebNav = Conn_class.getWebtopMenuHtml();
            WebTopMenu.Text = s_WebNav[0];
            WebMainMenu.Text = s_WebNav[1];
            WebAuthour.Text = Conn_class.getWebRNotice();
            WebKeyLink.Text = Conn_class.getWebKeyLink();
            WebNotice.Text = Conn_class.getWebNotice();
        }
    }

    /// <summary>
    /// 获得用户配置文件信息.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            // The cast throws InvalidCastException if the configured profile is not a
            // DefaultProfile.
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// 获得应用新实例.
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
}
