public partial class admin_catalogclass
{
    protected global::System.Web.UI.WebControls.Label ShowLabel;
    protected global::System.Web.UI.WebControls.Label Class_Label;
    protected global::System.Web.UI.WebControls.Label Copy_right_html;
}
