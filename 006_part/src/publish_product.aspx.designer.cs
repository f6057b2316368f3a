public partial class publish_product {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal WebTitle;
    protected global::System.Web.UI.WebControls.Literal LiteralComments;
    protected global::System.Web.UI.WebControls.Literal LiteralCart;
}
