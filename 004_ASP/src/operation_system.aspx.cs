/*
 * Manages the rows of Lt_operation_class for a logged-in admin session. Page_Load first checks the
 * session and loads page words, and on the first GET it draws the list. It then edits or deletes
 * based on the query string: cd is the systemid, action=mdy fills the form, and action=del
 * deletes. DordatoAction handles the form submit, and HiddenField1 carries the id between a load
 * and a submit, so an empty value inserts and a filled one updates. After every successful change,
 * showDefault rebuilds the HTML table so the list matches the database.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class admin_operation_system : System.Web.UI.Page
{
    protected Label ShowLabel;
    protected TextBox system_type;
    protected HiddenField HiddenField1;
    protected TextBox system_typeorder;
    protected Button sub_button;
    protected Label ShowColumData;
    protected Label Copy_right_html;
    protected HtmlForm form1;

    /// <summary>
    /// Conn_class supplies the connection string; System_object supplies page words, the delete
    /// token and the SQL helpers used below.
    /// </summary>
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    //调用配置文件内容
    public string[] pageWords;

    //初始化公共变量
    //===========
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    /// <summary>
    /// Shared by Page_Load and showDefault; each opens and closes its own reader before returning,
    /// so the two uses never overlap.
    /// </summary>
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    //===========

    //载入事件
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Response.Redirect(string) ends the request, so the rest of the method only runs for
        // sessions that pass checkedUlogin.
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        // 调用公共文字
        pageWords = System_object.PageWords(10, "operation_class.aspx",
                                                Server.MapPath(@"~/admin/xml/operation_class.xml"));
        // Indexes 3 to 8 of pageWords are read below, so a null result has to stop the page here.
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }

        // Only the first GET reads the query string; postbacks reach DordatoAction instead.
        if (!this.Page.IsPostBack)
        {
            showDefault();
            if ((Request.QueryString["cd"] != "") && (Request.QueryString["cd"] != null))
            {
                // Filling HiddenField1 with cd makes the next submit an update of that row; if no
                // row matches, the fields and HiddenField1 stay empty and a submit inserts.
                if ((Request.QueryString["action"] != "") && (Request.QueryString["action"] != null) && (Request.QueryString["action"] == "mdy"))
                {
                    // 联接数据库
                    //========
                    Conn = new SqlConnection(Conn_class.Return_Conn());
                    Conn.Open();
                    Lt_SqlCommand =
                        new SqlCommand("select * from Lt_operation_class where systemid=@systemid",
                                        Conn);
                    Lt_SqlCommand.Parameters.AddWithValue("@systemid", Request.QueryString["cd"].ToString().Trim());
                    sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                    //========
                    if (sql数据读取Reader.Read())
                    {
                        HiddenField1.Value = Request.QueryString["cd"].ToString().Trim();
                        system_typeorder.Text = sql数据读取Reader["system_typeorder"].ToString().Trim();
                        system_type.Text = sql数据读取Reader["system_type"].ToString().Trim();

                    }
                    //关闭读取
                    sql数据读取Reader.Close();
                    //关闭Sql语句处理
                    Lt_SqlCommand.Dispose();
                    //断开数据库连接
                    Conn.Close();
                    //清空内存
                    Conn = null;
                }
                // The delete runs only when tk equals the current DeleteToken("Adm_DelToken"), the
                // same value showDefault writes into each delete link.
                if ((Request.QueryString["action"] != "") && (Request.QueryString["action"] != null) && (Request.QueryString["action"] == "del") && (Request.QueryString["tk"] == System_object.DeleteToken("Adm_DelToken")))
                {
                    int DeleteID;
                    // The delete runs only if cd parses as an integer, so a value like "3x" shows
                    // pageWords[8] and touches no table.
                    if (int.TryParse(Request.QueryString["cd"].ToString().Trim(), out DeleteID) && System_object.执行sql语句("delete from Lt_operation_class where systemid=" + DeleteID + "") == true)
                    {
                        // Rows in Lt_source_data whose operation_os held the deleted id are reset
                        // to '0'; the class row is already gone even if this step returns false.
                        if (System_object.执行sql语句("update Lt_source_data set operation_os='0' where operation_os='" + DeleteID + "'") == true)
                        {
                            ShowLabel.Text = "<font color=\"#0000cc\">"+ pageWords[7] +"</font>";
                            // The list was drawn before the delete, so it is redrawn to drop the
                            // removed row.
                            showDefault();
                        }
                        else
                        {
                            ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
                        }
                    }
                    else
                    {
                        ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
                    }
                }
            }
        }
    }

    //可以增加、修改操作
    protected void DordatoAction(Object sender, CommandEventArgs e)
    {
        // An empty HiddenField1 means insert; otherwise it holds the systemid to update.
        string UpdateID = HiddenField1.Value;
        string FId_Order = system_typeorder.Text.ToString().Trim();
        // The stored name is the output of 我要替换字符串内容, not the raw text box value.
        string FId_Content = System_object.我要替换字符串内容(system_type.Text.ToString().Trim());
        int OrderNumber;
        // The order must parse as an integer: "5" passes, while "5a" shows the failure text before
        // any database work.
        if (!int.TryParse(FId_Order, out OrderNumber))
        {
            ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
            return;
        }
        if ((UpdateID == "") || (UpdateID == null))
        {
            // Add_MaxID receives the max(systemid) query and its result becomes the new row's
            // systemid.
            Int32 newMaxID = System_object.Add_MaxID("select max(systemid) from Lt_operation_class");
            string FId_Id = newMaxID.ToString();
            if (执行类别语句("insert into Lt_operation_class(systemid,system_typeorder,system_type) values(@systemid,@system_typeorder,@system_type)", newMaxID, OrderNumber, FId_Content) == true)
            {
                ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[7] + "</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
            }

        }
        else
        {
            int UpdateNumber;
            // A non-numeric HiddenField1 value fails the parse, and the update is never attempted.
            if (int.TryParse(UpdateID, out UpdateNumber) && 执行类别语句("update Lt_operation_class set system_typeorder=@system_typeorder,system_type=@system_type where systemid=@systemid", UpdateNumber, OrderNumber, FId_Content) == true)
            {
                ShowLabel.Text = "<font color=\"#0000cc\">" + pageWords[7] + "</font>";
                showDefault();
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[8] + "</font>";
            }
        }

    }

    /// <summary>
    /// Both the insert and the update use the same three parameter names, so this single helper
    /// serves both. Only a SqlException becomes false; any other exception propagates. The using
    /// blocks close the connection on every path.
    /// </summary>
    private bool 执行类别语句(string sql, int systemId, int typeOrder, string typeName)
    {
        try
        {
            using (SqlConnection connection = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@systemid", systemId);
                command.Parameters.AddWithValue("@system_typeorder", typeOrder);
                command.Parameters.AddWithValue("@system_type", typeName);
                connection.Open();
                command.ExecuteNonQuery();
                // The affected-row count is ignored, so an update that matches no systemid still
                // returns true.
                return true;
            }
        }
        catch (SqlException)
        {
            return false;
        }
    }

    /// <summary>
    /// Builds the table as one HTML string. It writes a header from pageWords[3] and [4], then one
    /// row per record sorted by system_typeorder ascending. Each row has an edit link (action=mdy)
    /// and a delete link carrying tk.
    /// </summary>
    protected void showDefault()
    {
        string ColumData = "";
        //连接数据库
        //=====
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand
                        ("select * from Lt_operation_class order by system_typeorder ASC",
                           Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        //=====

        ColumData += "<table width=\"98%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        ColumData += "<tr bgcolor=\"#f6f6f6\">" +
                    "<td height=\"30\" align=\"center\">&nbsp;" + pageWords[3] + "</td>" +
                    "<td align=\"center\">&nbsp;" + pageWords[4] + "</td>" +
                    "<td align=\"center\">&nbsp;</td>" +
                    "<td align=\"center\">&nbsp;</td>" +
                    "</tr>";
        while (sql数据读取Reader.Read())
        {
            ColumData += "<tr bgcolor=\"#E8F1FF\">";
            ColumData += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["system_type"].ToString().Trim() + "</td>";
            ColumData += "<td align=\"center\">&nbsp;" + sql数据读取Reader["system_typeorder"].ToString().Trim() + "</td>";
            ColumData += "<td align=\"center\">&nbsp;<a href=\"operation_system.aspx?cd=" + sql数据读取Reader["systemid"].ToString().Trim() + "&action=mdy\">"+ pageWords[5] +"</a></td>";
            // The token is computed per row with the same call Page_Load compares against.
            ColumData += "<td align=\"center\">&nbsp;<a href=\"operation_system.aspx?cd=" + sql数据读取Reader["systemid"].ToString().Trim() + "&action=del&tk=" + System_object.DeleteToken("Adm_DelToken") + "\">" + pageWords[6] + "</a></td>";
            ColumData += "</tr>";
        }
        //关闭读取
        sql数据读取Reader.Close();
        //关闭Sql指令处理
        Lt_SqlCommand.Dispose();
        ColumData += "</table>";
        //断开数据库连接
        Conn.Close();
        //清空内存
        Conn = null;

        // The markup is written only after the reader and connection are closed.
        ShowColumData.Text = ColumData;
    }

    protected bool checkedUlogin()
    {

        bool ValUsers_Login;
        // Convert.ToString(null) returns an empty string, so a missing Adm_LantLoginID session key
        // counts as not logged in.
        if ((Convert.ToString(Session["Adm_LantLoginID"]) == null) || (Convert.ToString(Session["Adm_LantLoginID"]) == ""))
        {
            ValUsers_Login = false;
        }
        else
        {
            ValUsers_Login = true;
        }

        return ValUsers_Login;
    }
}
