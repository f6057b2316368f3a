public partial class HelpPage
{
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
}
