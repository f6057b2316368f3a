public partial class admin_video_modify
{
    protected global::System.Web.UI.WebControls.HiddenField sourceid_;
    protected global::System.Web.UI.WebControls.DropDownList classid;
    protected global::System.Web.UI.WebControls.TextBox source_title;
    protected global::System.Web.UI.WebControls.TextBox page_title;
    protected global::System.Web.UI.WebControls.TextBox page_keywords;
    protected global::System.Web.UI.WebControls.TextBox page_description;
    protected global::System.Web.UI.WebControls.TextBox source_url;
    protected global::System.Web.UI.WebControls.TextBox source_from;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.HiddenField source_image1_;
    protected global::System.Web.UI.WebControls.HiddenField source_image2_;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.TextBox ftppath;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
}
