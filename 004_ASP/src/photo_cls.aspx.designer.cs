public partial class admin_photo_cls
{
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
