public partial class message
{
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal WebTitle;
    protected global::System.Web.UI.WebControls.Literal WebContent;
}
