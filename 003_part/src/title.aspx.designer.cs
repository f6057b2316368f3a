public partial class title
{
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal BbsTitle;
    protected global::System.Web.UI.WebControls.Literal FileLink;
    protected global::System.Web.UI.WebControls.Literal BbsUser;
    protected global::System.Web.UI.WebControls.Literal BbsText;
    protected global::System.Web.UI.WebControls.Literal LiteralComments;
}
