public partial class admin_guestwords
{
    protected global::System.Web.UI.WebControls.Label LiteralPageText;
    protected global::System.Web.UI.WebControls.Label page_links;
}
