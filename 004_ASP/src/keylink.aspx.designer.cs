public partial class admin_keylink
{
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.TextBox keyorder;
    protected global::System.Web.UI.WebControls.TextBox keywords;
    protected global::System.Web.UI.WebControls.TextBox keylink;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
    protected global::System.Web.UI.WebControls.Label ShowColumData;
}
