public partial class publish_photo {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal PhotoTitle;
    protected global::System.Web.UI.WebControls.Literal PhotoLarge;
    protected global::System.Web.UI.WebControls.Literal PhotoText;
    protected global::System.Web.UI.WebControls.Literal EfectImagesData;
    protected global::System.Web.UI.WebControls.Literal LiteralComments;
}
