public partial class publish_products {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal ProductsPageLink;
}
