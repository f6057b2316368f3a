/*
 * Lists, edits, adds and deletes product types stored in Lt_product_type, and reports each outcome
 * in ShowLabel with pageWords[7] (success, blue) or pageWords[8] (failure, red). Page_Load first
 * requires a login and the page word list, then on a first request renders the table through
 * showDefault and acts on the cd and action query values. The mdy action copies the row id into
 * HiddenField1, and DordatoAction later reads that field to choose an update over an insert.
 * showDefault and the mdy branch share the Conn, Lt_SqlCommand and reader fields, but each opens
 * and closes its own connection, so nothing stays open between calls.
 */
using System;
using System.Data.SqlClient;

public partial class admin_setptype : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;

    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with a single argument ends the response, so no code below runs for a
        // visitor who is not logged in.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }

        pageWords = System_object.PageWords(10, "setptype.aspx", Server.MapPath("~/admin/xml/setptype.xml"));
        if (pageWords == null)
        {
            // The redirect also stops the page here, which matters because every later step
            // indexes into pageWords.
            Response.Redirect("../message.aspx?err=pagecfg");
        }

        if (!Page.IsPostBack)
        {
            // The listing is built before the action is handled, so a delete has to call
            // showDefault again to drop the removed row.
            showDefault();

            int cd_number;
            // Only a cd that parses as an integer, such as "12", reaches the actions; "abc" or an
            // empty cd leaves just the listing.
            if (Request.QueryString["cd"] != "" && Request.QueryString["cd"] != null && int.TryParse(Request.QueryString["cd"].ToString().Trim(), out cd_number))
            {
                if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null && Request.QueryString["action"] == "mdy")
                {
                    Conn = new SqlConnection();
                    Conn.ConnectionString = Conn_class.Return_Conn();
                    Conn.Open();

                    Lt_SqlCommand = new SqlCommand();
                    Lt_SqlCommand.Connection = Conn;
                    // When no row has this ptypeid, Read returns false and the form fields stay
                    // empty.
                    Lt_SqlCommand.CommandText = "select * from Lt_product_type where ptypeid=" + Request.QueryString["cd"].ToString().Trim() + "";
                    sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

                    if (sql数据读取Reader.Read())
                    {
                        // A non-empty HiddenField1 is what turns the next save into an update of
                        // this row.
                        HiddenField1.Value = Request.QueryString["cd"].ToString().Trim();
                        product_typeorder.Text = sql数据读取Reader["product_typeorder"].ToString().Trim();
                        product_type.Text = sql数据读取Reader["product_type"].ToString().Trim();
                    }

                    //关闭记录集
                    sql数据读取Reader.Close();

                    //销毁命令对象。
                    Lt_SqlCommand.Dispose();

                    //关闭连接
                    Conn.Close();
                    Conn = null;
                }

                if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null && Request.QueryString["action"] == "del")
                {
                    // Products are reset only after the type row is deleted: any product with this
                    // ptypeid gets 0, and a failure at either step shows the failure message.
                    String sql = "delete from Lt_product_type where ptypeid=" + Request.QueryString["cd"].ToString().Trim() + "";
                    if (System_object.执行sql语句(sql))
                    {
                        if (System_object.执行sql语句("update Lt_products set ptypeid=0 where ptypeid=" + Request.QueryString["cd"].ToString().Trim() + ""))
                        {
                            ShowLabel.Text = "<font color=\"#0000cc\">"+ pageWords[7] +"</font>";
                            // Re-renders the table, replacing the copy built before the delete
                            // that still contained the row.
                            showDefault();
                        }
                        else
                        {
                            ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
                        }
                    }
                    else
                    {
                        ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
                    }
                }
            }
        }
    }
  
    /// <summary>
    /// Saves the form. The order text must parse as an integer ("5" passes, "5a" shows the failure
    /// message and returns without a query), and the hidden id decides between insert and update.
    /// </summary>
    protected void DordatoAction(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        String hiddenid = HiddenField1.Value;//隐藏域中的ID
        String orderID = product_typeorder.Text.ToString().Trim();//区域排序
        // The type name goes through 我要替换字符串内容 before it is placed between quotes in the SQL text.
        String Column = System_object.我要替换字符串内容(product_type.Text.ToString().Trim());

        int order_number;
        if (!int.TryParse(orderID, out order_number))
        {
            ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
            return;
        }
        
        String temp;
        if (hiddenid == "" || hiddenid == null)
        {
            // A new row takes its ptypeid from the value Add_MaxID returns for the current
            // max(ptypeid).
            int maxid = System_object.Add_MaxID("select max(ptypeid) from Lt_product_type");
            temp = maxid.ToString();
            if (System_object.执行sql语句("insert into Lt_product_type(ptypeid,product_typeorder,product_type) values(" + temp + "," + orderID + ",'" + Column + "')"))
            {
                ShowLabel.Text = "<font color=\"#0000cc\">"+ pageWords[7] +"</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
            }
        }
        else
        {
            int hiddenid_number;
            // The && short-circuits, so the update runs only when the hidden id parses as an
            // integer; otherwise the failure message is shown.
            if (int.TryParse(hiddenid, out hiddenid_number) && System_object.执行sql语句("update Lt_product_type set product_typeorder=" + orderID + ",product_type='" + Column + "' where ptypeid=" + hiddenid + ""))
            {
                ShowLabel.Text = "<font color=\"#0000cc\">"+ pageWords[7] +"</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">"+ pageWords[8] +"</font>";
            }
        }
    }

    /// <summary>
    /// Builds the whole table as one HTML string, with rows sorted by product_typeorder ascending,
    /// a pageWords[3]/[4] header, and mdy and del links that carry each row's ptypeid as cd.
    /// </summary>
    protected void showDefault()
    {
        string Show_str = "";//显示字符串

        Conn = new SqlConnection();
        Conn.ConnectionString = Conn_class.Return_Conn();
        Conn.Open();

        Lt_SqlCommand = new SqlCommand();
        Lt_SqlCommand.Connection = Conn;
        Lt_SqlCommand.CommandText = "select * from Lt_product_type order by product_typeorder ASC";
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        //开始显示结果
        Show_str = Show_str + "<table width=\"98%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        Show_str = Show_str + "<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;"+ pageWords[3] +"</td><td align=\"center\">&nbsp;"+ pageWords[4] +"</td><td align=\"center\">&nbsp;</td><td align=\"center\">&nbsp;</td></tr>";

        while (sql数据读取Reader.Read())
        {
            Show_str = Show_str + "<tr bgcolor=\"#E8F1FF\">";
            Show_str = Show_str + "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["product_type"].ToString().Trim() + "</td>";
            Show_str = Show_str + "<td align=\"center\">&nbsp;" + sql数据读取Reader["product_typeorder"].ToString().Trim() + "</td>";
            Show_str = Show_str + "<td align=\"center\">&nbsp;<a href=\"setptype.aspx?cd=" + sql数据读取Reader["ptypeid"].ToString().Trim() + "&action=mdy\">"+ pageWords[5] +"</a></td>";
            Show_str = Show_str + "<td align=\"center\">&nbsp;<a href=\"setptype.aspx?cd=" + sql数据读取Reader["ptypeid"].ToString().Trim() + "&action=del\">"+ pageWords[6] +"</a></td>";
            Show_str = Show_str + "</tr>";
        }

        //关闭记录集
        sql数据读取Reader.Close();

        //销毁命令对象。
        Lt_SqlCommand.Dispose();

        Show_str = Show_str + "</table>";

        //关闭连接
        Conn.Close();
        Conn = null;

        // The label is filled only after the table is closed, so it never receives partial markup.
        ShowColumData.Text = Show_str;
    }

    /// <summary>
    /// Convert.ToString turns a missing session entry into an empty string, so both a missing and
    /// an empty admin login value return false.
    /// </summary>
    protected bool checkedUlogin()
    {
        Boolean ok = false;
        //判断用户是否已经登陆过论坛
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            ok = false;
        }
        else
        {
            ok = true;
        }
        return ok;
    }
}
