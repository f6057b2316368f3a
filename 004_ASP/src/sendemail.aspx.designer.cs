public partial class admin_sendemail
{
    protected global::System.Web.UI.WebControls.TextBox email_subject;
    protected global::System.Web.UI.WebControls.TextBox sendtoemail;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
