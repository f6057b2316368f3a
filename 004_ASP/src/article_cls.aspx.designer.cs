public partial class admin_article_cls {
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
