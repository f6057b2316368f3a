public partial class admin_setptype
{
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.TextBox product_typeorder;
    protected global::System.Web.UI.WebControls.TextBox product_type;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
    protected global::System.Web.UI.WebControls.Label ShowColumData;
}
