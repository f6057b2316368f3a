public partial class publish_bbs {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
}
