public partial class admin_mkhelphtml
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
