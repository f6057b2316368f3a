public partial class photos
{
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal ProductsPageLink;
}
