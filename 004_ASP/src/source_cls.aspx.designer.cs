public partial class admin_source_cls
{
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
