public partial class publish_article_class {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal ArticlePageLink;
}
