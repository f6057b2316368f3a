/*
 * Regenerates static HTML copies of every product. For each row of Lt_products it builds the URL
 * of the product's publish page on this server and asks SysClass.MakeHtmlFile to save it as
 * html/product_<id>.html, then shows a success message. The export runs on each non-postback
 * request, after the login check that runs on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
public partial class admin_mkproducthtml : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false) { Response.Redirect("login.aspx"); }
        if (!Page.IsPostBack)
        {
            // Raises the script timeout to 1800 seconds, since one request walks the whole product
            // table.
            Server.ScriptTimeout = 1800;
            // Page URLs are built from the host name the request was sent to, using http and no
            // port.
            string myhttpaddress = "http://" + Request.ServerVariables["SERVER_NAME"];
            string myaddf = null;
            string htmlfileName = null;
            int counter_ = 0;
            
            SqlConnection fConn = new SqlConnection(Conn_class.Return_Conn());
            fConn.Open();
            SqlCommand arlt_SqlCommand = new SqlCommand("select * from Lt_products", fConn);
            SqlDataReader arsql数据读取Reader = arlt_SqlCommand.ExecuteReader();

            //产品内容
            while (arsql数据读取Reader.Read())
            {
                
                htmlfileName = null;
                counter_++;

                // The trimmed productid names both the source page and the output file, so product
                // 7 maps /publish/product.aspx?id=7 to html/product_7.html.
                myaddf = "/publish/product.aspx?id=" + arsql数据读取Reader["productid"].ToString().Trim() + "";/////HTML
                htmlfileName = Server.MapPath("~/html/") + "product_" + arsql数据读取Reader["productid"].ToString().Trim() + ".html";
                System_object.MakeHtmlFile(myhttpaddress + myaddf, htmlfileName);
                // Pauses two seconds after every 20th product, for example after the 20th and
                // after the 40th.
                if (counter_ > 0 && counter_ % 20 == 0) { System.Threading.Thread.Sleep(2000); }

            }
            arsql数据读取Reader.Close();
            arlt_SqlCommand.Dispose();
            fConn.Close(); fConn = null; 
            Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }
    #region checkedUlogin 检测用户是否登陆（check whether the user is land and authenticated)
    protected bool checkedUlogin()
    {
        bool flag = false;
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            flag = false;
        }
        else
        {
            flag = true;
        }
        return flag;
    }
    #endregion
}
