public partial class admin_catalogproduct
{
    protected global::System.Web.UI.WebControls.Label Class_Label;
    protected global::System.Web.UI.WebControls.Label Copy_right_html;
}
