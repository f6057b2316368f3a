public partial class admin_mkvideohtml
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
