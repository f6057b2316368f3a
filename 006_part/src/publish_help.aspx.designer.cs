public partial class publish_help {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
}
