public partial class admin_mkproductpage
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
