public partial class publish_video {
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
    protected global::System.Web.UI.WebControls.Literal LiteralComments;
    protected global::System.Web.UI.WebControls.Literal WebPlayer;
    protected global::System.Web.UI.WebControls.Literal WebTitle;
    protected global::System.Web.UI.WebControls.Literal WebContent;
    protected global::System.Web.UI.WebControls.Literal EfectImagesData;
}
