public partial class admin_upload_images1
{
    protected global::System.Web.UI.WebControls.Button Up_button;
    protected global::System.Web.UI.WebControls.TextBox image_text;
}
