public partial class admin_uplist {
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
