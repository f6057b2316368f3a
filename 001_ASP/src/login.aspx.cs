/*
 * Handles admin sign-in. Page_Load loads the page labels and, on a first load, sets the title and
 * checks that this page's own file exists. Button1_Click checks the typed verification code
 * against the one held in session under ConfirmImageNumber. It then looks up an administrator by
 * account and by the SysClass.Md5 value of the password, using a parameterized query. On a match
 * it stores the user's id and account name in session, where the other admin pages look for them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


public partial class admin_login : System.Web.UI.Page
{
    private ConnClass Conn_class = new  ConnClass();
    private SysClass System_object = new SysClass();

    public string[] pageWords;
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    public string pageNameTitle;

    protected void Page_Load(object sender, EventArgs e)
    {
        // No session check runs here, since this page is the one that sets the value the other
        // pages test.
        pageWords = System_object.PageWords(7, "login.aspx", Server.MapPath("~/admin/xml/login.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (!IsPostBack)
        {
            pageNameTitle = "Powered by EVVOBEX Ver3.0";
            Literal1.Text = "00000000-0000-0000-0000-000000000000";

            if (System_object.fileExits(Server.MapPath("~/admin/login.aspx")) == false)
            {
                Response.Redirect("/message.aspx?action=fileerr");
            }
        }
    }
   
    protected void Button1_Click(object sender, EventArgs e)
    {
        string validationCode = System_object.我要替换字符串内容(confirm_data.Text);
        
        // An empty session code never matches. A submission with no previously issued code
        // therefore fails even when the box is left empty.
        if (Convert.ToString(Session["ConfirmImageNumber"]) != "" && Convert.ToString(Session["ConfirmImageNumber"]) == validationCode)
        {
            // The code is removed as soon as it matches, so each issued code allows one credential
            // attempt; a retry needs a new code.
            Session.Remove("ConfirmImageNumber");
            string my_account = System_object.Pwd_Replace(user_name.Text);
            string my_password = System_object.Pwd_Replace(user_password.Text);

            // An empty password after Pwd_Replace is rejected before any database work.
            if (my_password != "")
            {
                my_password = System_object.Md5(my_password, 32);

                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // The stored user_password must equal the 32-length Md5 result exactly, so the
                // comparison happens entirely in SQL.
                Lt_SqlCommand = new SqlCommand("select * from Lt_administrator where user_account=@user_account and user_password=@user_password", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@user_account", my_account);
                Lt_SqlCommand.Parameters.AddWithValue("@user_password", my_password);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

                if (sql数据读取Reader.Read())
                {
                    // The same userid is stored under two session keys, and the account name under
                    // a third. checkedUlogin on the other pages reads only the first key.
                    Session["Adm_EvvobexLoginID"] = sql数据读取Reader["userid"].ToString().Trim();
                    Session["Adm_LantLoginID"] = Session["Adm_EvvobexLoginID"];
                    Session["Adm_EvvobexLoginName"] = sql数据读取Reader["user_account"].ToString().Trim();
                    Response.Redirect("default.aspx");
                }
                else
                {
                    // A wrong account or password just reloads login.aspx with no message.
                    Response.Redirect("login.aspx");
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
            else
            {
                Response.Redirect("login.aspx");
            }
        }
        else
        {
            // A wrong or expired verification code leads to the site-root message page, not back
            // to the form.
            Response.Redirect("/message.aspx?action=non");
        }
        
    }
}
