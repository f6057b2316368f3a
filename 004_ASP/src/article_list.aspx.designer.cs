public partial class admin_article_list {
    protected global::System.Web.UI.WebControls.Label LiteralPageText;
    protected global::System.Web.UI.WebControls.Label page_links;
}
