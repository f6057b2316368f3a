public partial class admin_upload_images {
    protected global::System.Web.UI.WebControls.Button Up_button;
}
