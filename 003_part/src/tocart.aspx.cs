/*
 * Adds one unit of a product to the visitor's order list, then sends the browser to thecart.aspx.
 * The basket key is a tick count written to the session on the first visit. The insert copies the
 * name and product_price2 from Lt_products. An unknown product id inserts nothing and redirects to
 * the error message instead.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;

// Puts product id into the visitor's cart (Lt_orders_list rows of Session["OrderIDsession"]) and goes on to the cart.
public class tocart : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Convert.ToString(Session["OrderIDsession"]) == "")
        {
            Session["OrderIDsession"] = DateTime.Now.Ticks.ToString();
        }
        using (SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn()))
        {
            Conn.Open();
            SqlCommand Lt_SqlCommand = new SqlCommand("insert into Lt_orders_list(sessionid,productid,product_name,price,amount,subtotal,confirmid) select @sessionid,productid,product_name,product_price2,1,product_price2,0 from Lt_products where productid=@productid", Conn);
            // The session value is parsed as a 64-bit number to match the tick count written
            // above.
            Lt_SqlCommand.Parameters.AddWithValue("@sessionid", Convert.ToInt64(Session["OrderIDsession"]));
            Lt_SqlCommand.Parameters.AddWithValue("@productid", System_object.Check_Integer(Request.QueryString["id"]));
            // A zero row count means no Lt_products row matched the id. Redirect ends the request
            // here, so the cart redirect below is not reached.
            if (Lt_SqlCommand.ExecuteNonQuery() == 0)
            {
                Response.Redirect("message.aspx?action=iderr");
            }
        }
        Response.Redirect("thecart.aspx");
    }
}
