public partial class admin_webkeywork
{
    protected global::System.Web.UI.WebControls.TextBox page_title;
    protected global::System.Web.UI.WebControls.TextBox page_author;
    protected global::System.Web.UI.WebControls.TextBox page_copyright;
    protected global::System.Web.UI.WebControls.TextBox page_description;
    protected global::System.Web.UI.WebControls.TextBox page_keywords;
    protected global::System.Web.UI.WebControls.TextBox page_classification;
}
