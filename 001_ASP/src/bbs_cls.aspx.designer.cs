public partial class admin_bbs_cls
{
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
