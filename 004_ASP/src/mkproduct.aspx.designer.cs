public partial class admin_mkproducthtml
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
