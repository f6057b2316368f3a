public partial class publish_source_class {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal ProductsPageLink;
}
