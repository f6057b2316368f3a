public partial class admin_webcatalog
{
    protected global::System.Web.UI.WebControls.TextBox catalog_name;
    protected global::System.Web.UI.WebControls.TextBox catalog_order;
    protected global::System.Web.UI.WebControls.TextBox catalog_title;
    protected global::System.Web.UI.WebControls.TextBox catalog_keywords;
    protected global::System.Web.UI.WebControls.TextBox catalog_description;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.HiddenField catalogid_;
    protected global::System.Web.UI.WebControls.HiddenField class_image1_;
    protected global::System.Web.UI.WebControls.HiddenField class_image2_;
    protected global::System.Web.UI.WebControls.HiddenField class_images_;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
    protected global::System.Web.UI.WebControls.Button sub_button;
    protected global::System.Web.UI.WebControls.Label Class_Label;
    protected global::System.Web.UI.WebControls.Label Copy_right_html;
}
