public partial class admin_mkarticlehtml {
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
