public partial class admin_sysconfig
{
    protected global::System.Web.UI.WebControls.TextBox user_say;
    protected global::System.Web.UI.WebControls.TextBox thecart;
    protected global::System.Web.UI.WebControls.TextBox subtitle;
    protected global::System.Web.UI.WebControls.TextBox html;
    protected global::System.Web.UI.WebControls.TextBox sqlstring;
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.WebControls.Button Button2;
}
