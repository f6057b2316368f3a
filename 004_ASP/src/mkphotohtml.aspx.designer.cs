public partial class admin_mkphotohtml
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
