public partial class admin_orderslist
{
    protected global::System.Web.UI.WebControls.Label LiteralPageText;
    protected global::System.Web.UI.WebControls.Label page_links;
}
