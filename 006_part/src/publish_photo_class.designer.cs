public partial class publish_photo_class {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal ProductsPageLink;
}
