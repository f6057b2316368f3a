/*
 * Deletes one product for a logged-in admin and then returns to that product's class list.
 * Page_Load checks the catalog, class and product ids from the query string, then has
 * ProductOldimage read the product's two stored image lists and remove its generated HTML page. It
 * then deletes every listed image file and the product's rows in both product tables. The image
 * lists come from the product row, so they must be read before the rows are deleted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_delproduct : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlConnection Conn_;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }

        if (!Page.IsPostBack)
        {
            // If any of the three ids is missing or empty, the visitor goes to the site root and
            // nothing is deleted.
            if ((Request.QueryString["catalogid"] == "" || Request.QueryString["catalogid"] == null) || (Request.QueryString["classid"] == "" || Request.QueryString["classid"] == null) || (Request.QueryString["id"] == "" || Request.QueryString["id"] == null))
            {
                Response.Redirect("~/");
                return;
            }
            string catalogid = Request.QueryString["catalogid"].ToString().Trim();
            string classid = Request.QueryString["classid"].ToString().Trim();
            string articleid = Request.QueryString["id"].ToString().Trim();
            long productNumber;
            // Only a product id that parses as a long goes on; for example "12a" redirects home
            // before any file or row is touched.
            if (!long.TryParse(articleid, out productNumber))
            {
                Response.Redirect("~/");
                return;
            }
            string[] old_imagelist = ProductOldimage(articleid);
            // Slot 0 holds paths joined by '|' and slot 1 paths joined by ','. A value of two
            // characters or fewer counts as no list, so an empty column deletes no files.
            if (old_imagelist[0].Trim().Length > 2)
            {
                string[] old_imagelist1 = old_imagelist[0].Trim().Split('|');
                for (int i = 0; i < old_imagelist1.Length; i++)
                {
                    System_object.DeleteFile(Server.MapPath("~/") + old_imagelist1[i]);

                }
            }
            if (old_imagelist[1].Trim().Length > 2)
            {
                string[] old_imagelist1 = old_imagelist[1].Trim().Split(',');
                for (int i = 0; i < old_imagelist1.Length; i++)
                {
                    System_object.DeleteFile(Server.MapPath("~/") + old_imagelist1[i]);

                }
            }
            Conn_class.执行sql语句("delete from Lt_products where productid=" + articleid + "");
            Conn_class.执行sql语句("delete from Lt_productslist where productid=" + articleid + "");
            System.Threading.Thread.Sleep(500);
            // The catalog and class ids are passed back so the list page reopens on the class the
            // product came from.
            Response.Redirect("classlist.aspx?catalogid=" + catalogid + "&classid=" + classid + "");


        }
    }
    /// <summary>
    /// Returns a two-slot array: slot 0 is product_pices and slot 1 is product_images, both
    /// trimmed. The product's generated HTML page is deleted here, and only when the row is found.
    /// When no row matches, both slots stay null.
    /// </summary>
    protected string[] ProductOldimage(string productid)
    {
        string[] images_P = new string[2];
        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select productid,product_pices,product_images from Lt_products where productid=" + productid + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            images_P[0] = sql数据读取Reader_["product_pices"].ToString().Trim();
            images_P[1] = sql数据读取Reader_["product_images"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/html/") + "product_" + productid + ".html");

        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        return images_P;
    }
    protected bool checkedUlogin()
    {
        bool AdminLoginEdition = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            AdminLoginEdition = false;
        }
        else
        {
            AdminLoginEdition = true;
        }
        return AdminLoginEdition;


    }
    SysClass System_object = new SysClass();
}
