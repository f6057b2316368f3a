/*
 * Regenerates the static HTML copies of the product listings for a logged-in admin: first the
 * overall product list, then one set per row of Lt_catalog, then one set per row of
 * Lt_catalog_class. Each generator counts the matching products, works out how many listing pages
 * that makes and passes each page's URL on this host, with its target file under ~/html/, to
 * MakeHtmlFile. The generators share the Conn field and the genFailed flag. Any exception inside a
 * generator only sets genFailed, so the remaining generators still run, and Page_Load reports the
 * combined result in Literal1.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public partial class admin_mkproductpage : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Reassigned with a fresh connection by each generator, so it only ever refers to the most
    /// recent count query's connection.
    /// </summary>
    public System.Data.SqlClient.SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    /// <summary>
    /// Starts false for each request because a new page instance serves every request; any
    /// generator that throws sets it to true, and nothing sets it back.
    /// </summary>
    private bool genFailed = false;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response by default, so the generation below never runs
        // without a logged-in admin.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        
        if (!this.Page.IsPostBack)
        {
            // Raises the script timeout to 1800 seconds, because this request generates every
            // listing page in one pass.
            Server.ScriptTimeout = 1800;
            //make products page;
            makeProducts();
            // The catalog and class lists are read on their own connection, so their readers stay
            // open while each generator opens and closes a separate one through Conn.
            SqlConnection listConn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            listConn.Open();
            SqlCommand listCommand = new SqlCommand("select * from Lt_catalog", listConn);
            SqlDataReader listReader = listCommand.ExecuteReader();
            while (listReader.Read())
            {
                //make products list of each catalog;
                makeProductCatalog(listReader["catalogid"].ToString().Trim());
            }
            listReader.Close();
            listCommand.Dispose();
            listCommand = new SqlCommand("select * from Lt_catalog_class", listConn);
            listReader = listCommand.ExecuteReader();
            while (listReader.Read())
            {
                //make products list of each class;
                makeProductClass(listReader["classid"].ToString().Trim());
            }
            listReader.Close();
            listCommand.Dispose();

            listConn.Close();
            listConn = null;
            // Only one message is shown for the whole run, so a failure does not say which
            // generator or which catalog or class failed.
            Literal1.Text=genFailed ? "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>failed: some pages were not generated.</strong>" : "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
           
          
        }
    }
    //静态化产品主页
    protected void makeProducts()
    {
        try
        {
            int PageIndexCount;
            int RowCount;
            int PageCount;

            string hosturl = "http://" + Request.ServerVariables["SERVER_NAME"] + "";
            string urls = null;
            string drectoryPath = null;

            // A missing or non-numeric setting throws here and only sets genFailed, so no pages of
            // this kind are written; a value of 0 ends up the same way, through division by zero
            // below.
            PageIndexCount = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["product_class_pageItems"].ToString());

            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlCommand countCommand = new SqlCommand("select count(productid) as totalNo from Lt_products", Conn);
            SqlDataReader countReader = countCommand.ExecuteReader();
            if (countReader.Read())
            {
                RowCount = Int32.Parse(countReader["totalNo"].ToString());
            }
            else
            {
                RowCount = 0;
            }
            countReader.Close();
            countCommand.Dispose();
            Conn.Close();

            // Rounds the page count up; with 20 items per page, 45 products give 45 / 20 + 1 = 3
            // pages, 40 give exactly 2, and 0 products give 0 pages, so the loop writes nothing.
            if (RowCount % PageIndexCount == 0)
            {
                PageCount = RowCount / PageIndexCount;
            }
            else
            {
                PageCount = RowCount / PageIndexCount + 1;
            }

            for (int i = 1; i <= PageCount; i++)
            {
                // Page 3, for example, is published as products_3.html.
                urls = "/publish/products.aspx?page=" + i.ToString() + "";
                drectoryPath = Server.MapPath("~/html/") + "products_" + i.ToString() + ".html";
                System_object.MakeHtmlFile(hosturl + urls, drectoryPath);
                // Pauses for two seconds after pages 20, 40, 60 and so on, spacing out the page
                // requests on long runs.
                if (i > 2)
                {
                    if (i % 20 == 0)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }

        }

        catch (Exception)
        {
            genFailed = true;
        }
    }
    //按栏目静态化产品主页
    protected void makeProductCatalog(string catalogid)
    {
        try
        {
            int PageIndexCount;
            int RowCount;
            int PageCount;

            string hosturl = "http://" + Request.ServerVariables["SERVER_NAME"] + "";
            string urls = null;
            string drectoryPath = null;

            PageIndexCount = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["product_class_pageItems"].ToString());

            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // The count comes from Lt_products_view filtered on the catalog id, while the overall
            // and per-class counts read Lt_products directly.
            SqlCommand countCommand = new SqlCommand("select count(productid) as totalNo from Lt_products_view where catalogid=" + catalogid + "", Conn);
            SqlDataReader countReader = countCommand.ExecuteReader();
            if (countReader.Read())
            {
                RowCount = Int32.Parse(countReader["totalNo"].ToString());
            }
            else
            {
                RowCount = 0;
            }
            countReader.Close();
            countCommand.Dispose();
            Conn.Close();

            if (RowCount % PageIndexCount == 0)
            {
                PageCount = RowCount / PageIndexCount;
            }
            else
            {
                PageCount = RowCount / PageIndexCount + 1;
            }

            for (int i = 1; i <= PageCount; i++)
            {
                // Catalog 7, page 2, for example, becomes catalog.aspx?id=7&page=2, written to
                // catalog_7_2.html.
                urls = "/publish/catalog.aspx?id=" + catalogid + "&page=" + i.ToString() + "";
                drectoryPath = Server.MapPath("~/html/") + "catalog_" + catalogid + "_" + i.ToString() + ".html";
                System_object.MakeHtmlFile(hosturl + urls, drectoryPath);
                if (i > 2)
                {
                    if (i % 20 == 0)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }

        }

        catch (Exception)
        {
            genFailed = true;
        }
    }
    //按类目静态化产品主页
    protected void makeProductClass(string classid)
    {
        try
        {
            int PageIndexCount;
            int RowCount;
            int PageCount;

            string hosturl = "http://" + Request.ServerVariables["SERVER_NAME"] + "";
            string urls = null;
            string drectoryPath = null;

            PageIndexCount = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["product_class_pageItems"].ToString());

            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // Products are counted by their own classid, so a parent class's count does not
            // include its child classes' products.
            SqlCommand countCommand = new SqlCommand("select count(productid) as totalNo from Lt_products where classid=" + classid + "", Conn);
            SqlDataReader countReader = countCommand.ExecuteReader();
            if (countReader.Read())
            {
                RowCount = Int32.Parse(countReader["totalNo"].ToString());
            }
            else
            {
                RowCount = 0;
            }
            countReader.Close();
            countCommand.Dispose();
            Conn.Close();

            if (RowCount % PageIndexCount == 0)
            {
                PageCount = RowCount / PageIndexCount;
            }
            else
            {
                PageCount = RowCount / PageIndexCount + 1;
            }

            for (int i = 1; i <= PageCount; i++)
            {
                // The id read from the class list is placed in both the URL and the file name, for
                // example class_5_1.html.
                urls = "/publish/class.aspx?id=" + classid + "&page=" + i.ToString() + "";
                drectoryPath = Server.MapPath("~/html/") + "class_" + classid + "_" + i.ToString() + ".html";
                System_object.MakeHtmlFile(hosturl + urls, drectoryPath);
                if (i > 2)
                {
                    if (i % 20 == 0)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }

        }

        catch (Exception)
        {
            genFailed = true;
        }
    }
    //检测用户是否登陆了？
    protected bool checkedUlogin()
    {
        //检测Session有没有保存？
        bool CheckLogin = false;
        // Convert.ToString turns a missing session value into an empty string, so the empty-string
        // test is the one that detects an absent login.
        if ((Convert.ToString(Session["Adm_LantLoginID"]) == null) || (Convert.ToString(Session["Adm_LantLoginID"]) == ""))
        {
            CheckLogin = false;
        }
        else
        {
            CheckLogin = true;
        }
        return CheckLogin;
    }
}
