public partial class admin_photo_upload
{
    protected global::System.Web.UI.WebControls.DropDownList classid;
    protected global::System.Web.UI.WebControls.TextBox photo_title;
    protected global::System.Web.UI.WebControls.TextBox page_title;
    protected global::System.Web.UI.WebControls.TextBox page_keywords;
    protected global::System.Web.UI.WebControls.TextBox page_description;
    protected global::System.Web.UI.WebControls.TextBox photo_url;
    protected global::System.Web.UI.WebControls.TextBox photo_from;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
}
