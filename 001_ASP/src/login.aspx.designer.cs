public partial class admin_login
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.TextBox user_name;
    protected global::System.Web.UI.WebControls.TextBox user_password;
    protected global::System.Web.UI.WebControls.TextBox confirm_data;
}
