public partial class admin_mkvideopage
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
