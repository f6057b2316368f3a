public partial class admin_makewebpage
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
