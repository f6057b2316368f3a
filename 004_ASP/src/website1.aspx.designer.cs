public partial class admin_website1
{
    protected global::System.Web.UI.WebControls.Label Class_Label;
    protected global::System.Web.UI.WebControls.Label Copy_right_html;
}
