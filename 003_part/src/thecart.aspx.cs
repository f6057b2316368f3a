/*
 * Shows the visitor's shopping cart and turns it into an order. Page_Load runs first on every
 * request. It stops unless the page's word list loads and the Lt_sys_config flag thecart is "0",
 * and it requires an order id in session. It binds the cart rows once and recomputes the total
 * every time. DataGrid1_ItemCommand changes or removes one row and reloads the page by redirect,
 * while Button1_Click reads the total Page_Load just stored, inserts an Lt_orders_data record and
 * marks the session's rows confirmed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Threading;

public class thecart : System.Web.UI.Page
{
    new ConnClass Conn_class = new ConnClass();
    new SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    public string OrderIDsession;
    public string UserIDsession;
    public string UserNamesession;

    public string sessionid;
    /// <summary>
    /// Sum of subtotals for the current session, refreshed by Page_Load on every request including
    /// postbacks, so Button1_Click uses the value computed just before it runs.
    /// </summary>
    public string total;
    protected publish_webtop Pager1;
    protected DataGrid DataGrid1;
    protected Literal TotalPrices;
    protected Literal Literal1;
    protected HiddenField userid;
    protected HiddenField subtotals;
    protected TextBox user_name;
    protected TextBox user_telephone;
    protected TextBox user_address;
    protected TextBox user_zipcode;
    protected TextBox user_email;
    protected TextBox user_remark;
    protected Button Button1;
    protected HtmlForm form1;
    protected Literal WebCopyRight;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without the page's word list the visitor is sent to the message page; Response.Redirect
        // ends the request, so nothing below runs.
        pageWords = System_object.PageWords(12, "thecart.aspx", Server.MapPath("~/xml/thecart.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        WebPageKeyWords = Conn_class.WebPageKeyWords();

        string thecart = null;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_sys_config", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        // Only the first configuration row is read; if the table is empty thecart stays null,
        // fails the "0" test and the visitor is sent home.
        if (sql数据读取Reader.Read())
        {
            thecart = sql数据读取Reader["thecart"].ToString().Trim();
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;
        if (thecart != "0")
        {
            Response.Redirect("/");
        }
        // Convert.ToString turns a missing session value into an empty string, so the empty-string
        // test is what catches a visitor with no cart.
        if (Convert.ToString(Session["OrderIDsession"]) == null || Convert.ToString(Session["OrderIDsession"]) == "")
        {
            Response.Redirect("message.aspx?action=nocart");
        }
        else
        {
            sessionid = Convert.ToString(Session["OrderIDsession"]);
        }
        // Rows are bound only on the first load; every edit ends in a redirect, which makes the
        // next request a fresh first load.
        if (!IsPostBack)
        {
            Button1.Text = pageWords[10];
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            if (Convert.ToString(Session["VUserLoginID"]) != null && Convert.ToString(Session["VUserLoginID"]) != "")
            {
                userid.Value = Session["VUserLoginID"].ToString();
                user_name.Text = Session["VUserLoginName"].ToString();
            }
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlDataAdapter ad = new SqlDataAdapter("select * from Lt_orders_list where sessionid=" + sessionid + "", Conn);
            DataSet ds = new DataSet();
            ad.Fill(ds);
            DataGrid1.DataSource = ds;
            DataGrid1.DataBind();
            Conn.Close();
            Conn = null;
        }

        // Runs on postbacks too, so the shown total and the hidden field match the rows as they
        // are now.
        total = Conn_class.getColum_value("select sum(subtotal) from Lt_orders_list where sessionid=" + sessionid + "");
        TotalPrices.Text = total;
        subtotals.Value = total;

    }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    protected void DataGrid1_ItemCommand(object source, DataGridCommandEventArgs e)    //带参 
    {
        string p_id = e.CommandArgument.ToString();
        int i = Convert.ToInt32(e.Item.DataSetIndex.ToString());
        TextBox TextBox1 = (TextBox)DataGrid1.Items[i].FindControl("TextBox1");
        string textbox_1 = TextBox1.Text.ToString().Trim();
        if (e.CommandName.ToString() == "modify")
        {
            // Exactly "0" deletes the row; other text must parse as a non-negative integer or the
            // row is left unchanged, so "abc" or "-2" do nothing, while "00" parses to 0 and keeps
            // the row with amount 0.
            if (textbox_1 == "0")
            {
                Conn_class.执行sql语句("delete from Lt_orders_list where id=" + p_id + "");
            }
            else
            {
                int amount;
                if (int.TryParse(textbox_1, out amount) && amount >= 0)
                {
                    // The subtotal is recomputed in SQL from the stored price, so a price of 12.5
                    // with amount 4 gives a subtotal of 50.
                    Conn_class.执行sql语句("update Lt_orders_list set amount=" + amount + ",subtotal=price*" + amount + " where id=" + p_id + "");
                }
            }
        }
        if (e.CommandName.ToString() == "delete")
        {
            Conn_class.执行sql语句("delete from Lt_orders_list where id=" + p_id + "");
        }
        Thread.Sleep(500);
        // The cart is reloaded as a new request so the grid and total are rebuilt from the changed
        // rows.
        Response.Redirect("thecart.aspx");
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string userids = System_object.Check_Integer(userid.Value);
        string user_names = System_object.我要替换字符串内容(user_name.Text);
        string user_telephones = System_object.我要替换字符串内容(user_telephone.Text);
        string user_addresss = System_object.我要替换字符串内容(user_address.Text);
        string user_zipcodes = System_object.我要替换字符串内容(user_zipcode.Text);
        string user_emails = System_object.我要替换字符串内容(user_email.Text);
        string user_remarks = System_object.我要替换字符串内容(user_remark.Text);
        string subtotalss = total;


        // An order is written only when the Page_Load total is present and not "0".
        if (subtotalss != "0" && subtotalss != null)
        {
            string newsql = null;
            newsql = "insert into Lt_orders_data(sessionid,total_price,userid,user_name,user_telephone,";
            newsql += "user_address,user_zipcode,user_email,user_remark)";

            newsql += " values(" + sessionid + "," + subtotalss + "," + userids + ",'" + user_names + "','";
            newsql += user_telephones + "','" + user_addresss + "','" + user_zipcodes + "','" + user_emails + "','";
            newsql += user_remarks + "')";

            if (Conn_class.执行sql语句(newsql) == true)
            {
                // Once the order record is saved, the cart rows are flagged confirmed and the
                // session order id is cleared, so a later visit to this page goes to the no-cart
                // message.
                Conn_class.执行sql语句("update Lt_orders_list set confirmid=1 where sessionid=" + sessionid + "");
                Session["OrderIDsession"] = null;
                Thread.Sleep(300);
                Response.Redirect("message.aspx?action=ordered");
            }
            else
            {
                Response.Redirect("message.aspx?action=ordererr");
            }
        }
        else
        {
            Response.Redirect("message.aspx?action=ordererr");
        }
    }
}
