public partial class admin_setcolum
{
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.DropDownList catalogid;
    protected global::System.Web.UI.WebControls.TextBox colum_text;
    protected global::System.Web.UI.WebControls.TextBox colum_name;
    protected global::System.Web.UI.WebControls.TextBox colum_order;
    protected global::System.Web.UI.WebControls.DropDownList colum_type;
    protected global::System.Web.UI.WebControls.DropDownList colum_state;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
    protected global::System.Web.UI.WebControls.Label ShowColumData;
}
