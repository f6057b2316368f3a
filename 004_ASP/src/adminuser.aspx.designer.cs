public partial class admin_adminuser
{
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.TextBox user_account;
    protected global::System.Web.UI.WebControls.TextBox user_password;
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
