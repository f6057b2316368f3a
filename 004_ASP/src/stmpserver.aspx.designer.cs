public partial class admin_stmpserver
{
    protected global::System.Web.UI.WebControls.TextBox send_stmpserver;
    protected global::System.Web.UI.WebControls.TextBox send_address;
    protected global::System.Web.UI.WebControls.TextBox send_password;
    protected global::System.Web.UI.WebControls.TextBox send_port;
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
