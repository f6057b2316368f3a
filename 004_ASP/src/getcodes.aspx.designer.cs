public partial class admin_getcodes
{
    protected global::System.Web.UI.WebControls.Label LiteralPageText;
    protected global::System.Web.UI.WebControls.Label page_links;
}
