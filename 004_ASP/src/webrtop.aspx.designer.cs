public partial class admin_webrtop
{
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
