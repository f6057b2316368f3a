public partial class admin_uplist1
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
