public partial class admin_mkbbshtml
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
