/*
 * Shows one status or error message, chosen by a code in the query string. The phrase set comes
 * from message.xml through PageWords; the switch reads indexes 1 to 25. On the first request the
 * code is taken from action, or from err if action is missing. The code is mapped either to a
 * single phrase or to a composed HTML sentence with a link. The page title always comes from
 * phrase 19, and the chosen text goes into WebContent.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class message : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] WebPageKeyWords;
    public string[] pageWords;
    public string errMsg;
    public string action;

    protected void Page_Load(object sender, EventArgs e)
    {
        // If the phrases cannot be loaded, the page redirects. Response.Redirect ends the current
        // request, so the indexing below never runs on a null array.
        pageWords = System_object.PageWords(26, "message.aspx", Server.MapPath("~/xml/message.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords(); 
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            // With ??, action wins when it is present. The err codes that other pages use when
            // redirecting here go through the same switch.
            action = Request.QueryString["action"] ?? Request.QueryString["err"];
            // A missing or empty code skips the switch and leaves errMsg null, so only the title
            // is filled.
            if (action != "" && action != null)
            {
                switch (action)
                {
                    //common
                    case "pagecfg":
                        // The configuration error joins phrase 1 with phrase 2 in red and ends
                        // with a period.
                        this.errMsg = "" + pageWords[1] + ",<font color=\"#ff0000\">" +pageWords[2] + "</font>.";
                        break;
                    case "prorply":
                        this.errMsg = pageWords[3];
                        break;
                    // Both codes fall through to the same phrase.
                    case "project":
                    case "code":
                        errMsg = pageWords[4];
                        break;
                    case "iderr":
                        errMsg = pageWords[5];
                        break;
                    //bbs
                    case "title":
                        // The forum messages follow one pattern: a leading phrase, a red link
                        // whose text is phrase 7, and the closing phrase 8. Only the leading
                        // phrase and the link target differ.
                        this.errMsg = "" + pageWords[6] + " <a href=\"bbs.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[8] + "";
                        break;
                    case "noerr":
                        this.errMsg = "" + pageWords[9] + " <a href=\"newtitle.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[8] + "";
                        break;
                  //feedback
                    case "feedback":
                        errMsg = pageWords[10];
                        break;
                  //regy
                    case "regy":
                        // The registration and login messages use the same link layout. The
                        // closing phrase is 12 here and 14 in the cases that follow.
                        this.errMsg = "" + pageWords[11] + " <a href=\"login.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[12] + "";
                        break;
                    case "regn":
                        this.errMsg = "" + pageWords[13] + " <a href=\"reg.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[14] + "";
                        break;
                    case "non":
                        this.errMsg = "" + pageWords[15] + " <a href=\"login.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[14] + "";
                        break;
                    case "nouser":
                        this.errMsg = "" + pageWords[16] + " <a href=\"login.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[14] + "";
                        break;
                    case "mdyok":
                        this.errMsg = "" + pageWords[17] + " <a href=\"control.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[8] + "";
                        break;
                    case "mdyno":
                        this.errMsg = "" + pageWords[18] + " <a href=\"control.aspx\"><font color=\"#ff0000\">" + pageWords[7] + "</font></a> " + pageWords[8] + "";
                        break;
                    //order
                    case "nocart":
                        // The order messages are plain phrases 20 to 22. Phrase 19 is not among
                        // them because it is kept for the page title.
                        errMsg = pageWords[20];
                        break;
                    case "ordered":
                        errMsg = pageWords[21];
                        break;
                    case "ordererr":
                        errMsg = pageWords[22];
                        break;
                    //upload
                    case "forbid":
                        // The upload messages show their phrase in red, followed by a period.
                        errMsg = "<font color=\"#ff0000\">" + pageWords[23] + "</font>.";
                        break;
                    case "cannot":
                        errMsg = "<font color=\"#ff0000\">" + pageWords[24] + "</font>.";
                        break;
                    case "fileerr":
                        errMsg = "<font color=\"#ff0000\">" + pageWords[25] + "</font>.";
                        break;
                    
                    // An unknown code gives no message text.
                    default:
                        errMsg = null;
                        break;
                }
            }
            // The title is set on every first request, whatever the code.
            WebTitle.Text = pageWords[19];
            WebContent.Text = errMsg;
        }
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
}
