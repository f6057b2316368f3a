public partial class admin_video_list
{
    protected global::System.Web.UI.WebControls.Label LiteralPageText;
    protected global::System.Web.UI.WebControls.Label page_links;
}
