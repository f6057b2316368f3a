public partial class admin_mkarticlepage {
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
