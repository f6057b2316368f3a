public partial class admin_article_class {
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField2;
    protected global::System.Web.UI.WebControls.DropDownList parentid;
    protected global::System.Web.UI.WebControls.TextBox class_name;
    protected global::System.Web.UI.WebControls.TextBox class_order;
    protected global::System.Web.UI.WebControls.TextBox page_title;
    protected global::System.Web.UI.WebControls.TextBox page_keywords;
    protected global::System.Web.UI.WebControls.TextBox page_description;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.Label Class_Label;
}
