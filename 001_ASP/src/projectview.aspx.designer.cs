public partial class admin_projectview
{
    protected global::System.Web.UI.WebControls.Literal code_title;
    protected global::System.Web.UI.WebControls.Literal tech_lang;
    protected global::System.Web.UI.WebControls.Literal operation_os;
    protected global::System.Web.UI.WebControls.Literal code_time;
    protected global::System.Web.UI.WebControls.Literal code_money;
    protected global::System.Web.UI.WebControls.Literal code_exp;
    protected global::System.Web.UI.WebControls.Literal user_name;
    protected global::System.Web.UI.WebControls.Literal user_telephone;
    protected global::System.Web.UI.WebControls.Literal user_qq;
    protected global::System.Web.UI.WebControls.Literal user_email;
    protected global::System.Web.UI.WebControls.Literal code_now;
    protected global::System.Web.UI.WebControls.Literal FileUpload1;
}
