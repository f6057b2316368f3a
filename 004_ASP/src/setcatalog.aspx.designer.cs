public partial class admin_setcatalog
{
    protected global::System.Web.UI.WebControls.HiddenField catalogid;
    protected global::System.Web.UI.WebControls.DropDownList parentid;
    protected global::System.Web.UI.WebControls.TextBox class_name;
    protected global::System.Web.UI.WebControls.TextBox class_order;
    protected global::System.Web.UI.WebControls.TextBox file_name;
    protected global::System.Web.UI.WebControls.TextBox file_url;
    protected global::System.Web.UI.WebControls.TextBox class_title;
    protected global::System.Web.UI.WebControls.TextBox class_keywords;
    protected global::System.Web.UI.WebControls.TextBox class_description;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.HiddenField classid_;
    protected global::System.Web.UI.WebControls.HiddenField class_image1_;
    protected global::System.Web.UI.WebControls.HiddenField class_image2_;
    protected global::System.Web.UI.WebControls.HiddenField class_images_;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
    protected global::System.Web.UI.WebControls.Button sub_button;
    protected global::System.Web.UI.WebControls.Label Class_Label;
    protected global::System.Web.UI.WebControls.Label Copy_right_html;
}
