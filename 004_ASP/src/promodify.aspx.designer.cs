public partial class admin_promodify
{
    protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
    protected global::System.Web.UI.WebControls.DropDownList ptypeid;
    protected global::System.Web.UI.WebControls.HiddenField catalogid;
    protected global::System.Web.UI.WebControls.HiddenField productid;
    protected global::System.Web.UI.WebControls.Label LabelColum;
    protected global::System.Web.UI.WebControls.Table Table1;
    protected global::System.Web.UI.WebControls.DropDownList ItemCount;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden Lt_content;
    protected global::System.Web.UI.WebControls.Label ShowLabel;
}
