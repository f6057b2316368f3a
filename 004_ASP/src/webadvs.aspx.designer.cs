public partial class admin_webadvs
{
    protected global::System.Web.UI.WebControls.HiddenField Hiddenid;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.TextBox links_title;
    protected global::System.Web.UI.WebControls.TextBox links_order;
    protected global::System.Web.UI.WebControls.TextBox links_url;
    protected global::System.Web.UI.WebControls.TextBox links_width;
    protected global::System.Web.UI.WebControls.TextBox links_height;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
    protected global::System.Web.UI.WebControls.Label links_Label;
}
