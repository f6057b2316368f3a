public partial class project
{
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.TextBox user_name;
    protected global::System.Web.UI.WebControls.TextBox user_telephone;
    protected global::System.Web.UI.WebControls.TextBox user_qq;
    protected global::System.Web.UI.WebControls.TextBox user_email;
    protected global::System.Web.UI.WebControls.CheckBoxList tech_lang;
    protected global::System.Web.UI.WebControls.CheckBoxList operation_os;
    protected global::System.Web.UI.WebControls.TextBox code_title;
    protected global::System.Web.UI.WebControls.TextBox code_time;
    protected global::System.Web.UI.WebControls.TextBox code_money;
    protected global::System.Web.UI.WebControls.TextBox code_exp;
    protected global::System.Web.UI.WebControls.TextBox code_remark;
    protected global::System.Web.UI.WebControls.TextBox confirm_data;
}
