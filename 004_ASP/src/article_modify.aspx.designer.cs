public partial class admin_article_modify {
    protected global::System.Web.UI.WebControls.HiddenField articleid_;
    protected global::System.Web.UI.WebControls.HiddenField article_image1_;
    protected global::System.Web.UI.WebControls.HiddenField article_image2_;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.DropDownList classid;
    protected global::System.Web.UI.WebControls.TextBox article_title;
    protected global::System.Web.UI.WebControls.TextBox page_title;
    protected global::System.Web.UI.WebControls.TextBox page_keywords;
    protected global::System.Web.UI.WebControls.TextBox page_description;
    protected global::System.Web.UI.WebControls.TextBox article_url;
    protected global::System.Web.UI.WebControls.TextBox article_from;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
}
