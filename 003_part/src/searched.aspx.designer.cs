using System.Data.SqlClient;


public partial class searched {
    /// <summary>Control Pager1 wurde automatisch generiert.
    /// Um es zu &#228;ndern, &#228;ndern Sie die Control-Deklaration im Designer-File.</summary>
    protected global::publish_webtop Pager1;

    /// <summary>Control ArticlePageLink wurde automatisch generiert.
    /// Um es zu &#228;ndern, &#228;ndern Sie die Control-Deklaration im Designer-File.</summary>
    protected global::System.Web.UI.WebControls.Literal ArticlePageLink;

    /// <summary>Control WebCopyRight wurde automatisch generiert.
    /// Um es zu &#228;ndern, &#228;ndern Sie die Control-Deklaration im Designer-File.</summary>
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;
}
