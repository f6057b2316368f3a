public partial class admin_pageadv
{
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField2;
    protected global::System.Web.UI.WebControls.TextBox adv_page;
    protected global::System.Web.UI.WebControls.TextBox adv_words;
    protected global::System.Web.UI.WebControls.TextBox adv_link;
    protected global::System.Web.UI.WebControls.TextBox adv_code;
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
