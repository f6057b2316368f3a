public partial class admin_video_cls
{
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
