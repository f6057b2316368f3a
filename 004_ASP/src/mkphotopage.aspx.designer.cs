public partial class admin_mkphotopage
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
