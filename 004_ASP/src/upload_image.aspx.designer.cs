public partial class admin_upload_image
{
    protected global::System.Web.UI.WebControls.Button Up_button;
}
