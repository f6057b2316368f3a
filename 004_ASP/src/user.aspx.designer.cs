public partial class admin_user
{
    protected global::System.Web.UI.WebControls.Literal user_name;
    protected global::System.Web.UI.WebControls.Literal user_telephone;
    protected global::System.Web.UI.WebControls.Literal user_email;
    protected global::System.Web.UI.WebControls.Literal user_qq;
    protected global::System.Web.UI.WebControls.Literal user_http;
    protected global::System.Web.UI.WebControls.Literal user_remark;
    protected global::System.Web.UI.WebControls.Literal user_photo;
    protected global::System.Web.UI.WebControls.Literal user_regtime;
    protected global::System.Web.UI.WebControls.Literal user_lastlogin;
}
