/*
 * Signs a visitor in. Once the confirmation code matches, the user name is passed through
 * 我要替换字符串内容 and the password through Pwd_Replace and then Md5, and both are matched against
 * Lt_user_center. A match stores userid and user_name in the session, records the login time and
 * redirects to control.aspx. Every failing path redirects to message.aspx with an action flag.
 */
using System;
using System.Data.SqlClient;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class login : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] WebPageKeyWords;
    public string[] pageWords;
  
      public  SqlConnection Conn;
    public  SqlCommand Lt_SqlCommand;
    public  SqlDataReader sql数据读取Reader;

    protected publish_webtop Pager1;
    protected TextBox user_name;
    protected TextBox user_password;
    protected TextBox confirm_data;
    protected Button Button1;
    protected HtmlForm form1;
    protected Literal WebCopyRight;
 
    protected void Page_Load(object sender, EventArgs e)
    {

        // A null list redirects away, and that Redirect ends the response, so pageWords[6] below
        // is read only when a list exists.
        pageWords = System_object.PageWords(8, "login.aspx", Server.MapPath("~/xml/login.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }


        WebPageKeyWords = Conn_class.WebPageWords("login.aspx");

        if (!IsPostBack)
        {
            Button1.Text = pageWords[6];

            WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }

    

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    protected void Button1_Click(object sender, EventArgs e)
    {

        string s_text;

        s_text = System_object.我要替换字符串内容(confirm_data.Text);
        // The code is read and then blanked before the comparison, so each issued code serves one
        // attempt. A second submit finds "" and goes to action=non even if the typed value is
        // right.
        string confirmNumber = Convert.ToString(Session["ConfirmImageNumber"]);
        Session["ConfirmImageNumber"] = "";
        if (confirmNumber != "")
        {
            if (confirmNumber == s_text)
            {


                string p_Username;
                string p_Userpassword;

                p_Username = System_object.我要替换字符串内容(user_name.Text);
                p_Userpassword = System_object.Pwd_Replace(user_password.Text);


                // An empty result from Pwd_Replace skips the database and is treated like an
                // unknown user.
                if (p_Userpassword != "")
                    {
                        // The query compares the transformed text directly, so user_password must
                        // hold the same Md5(…, 32) output.
                        p_Userpassword = System_object.Md5(p_Userpassword, 32);
                        Conn = new SqlConnection(Conn_class.Return_Conn());
                        Conn.Open();
                        Lt_SqlCommand = new SqlCommand("select userid,user_name,user_password from Lt_user_center where user_name=@user_name and user_password=@user_password", Conn);
                        Lt_SqlCommand.Parameters.AddWithValue("@user_name", p_Username ?? "");
                        Lt_SqlCommand.Parameters.AddWithValue("@user_password", p_Userpassword ?? "");
                        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                        if (sql数据读取Reader.Read())
                        {

                            Session["VUserLoginID"] = sql数据读取Reader["userid"].ToString().Trim();
                            Session["VUserLoginName"] = sql数据读取Reader["user_name"].ToString().Trim();

                            // The time is written as DateTime.Now text in the server's culture
                            // format. This update uses its own connection, so it can run while the
                            // reader is still open, and its result is not checked.
                            ExecuteSqlWithParameters("update Lt_user_center set user_lastlogin=@user_lastlogin where user_name=@user_name and user_password=@user_password",
                                new SqlParameter("@user_lastlogin", System.DateTime.Now.ToString()),
                                new SqlParameter("@user_name", p_Username),
                                new SqlParameter("@user_password", p_Userpassword));

                            // Passing false keeps the method running after the redirect, so the
                            // reader, command and connection below are still closed on both
                            // branches.
                            Response.Redirect("control.aspx", false);
                        }
                        else
                        {
                            Response.Redirect("message.aspx?action=nouser", false);
                        }

                        sql数据读取Reader.Close();
                        Lt_SqlCommand.Dispose();
                        Conn.Close();
                        Conn = null;


                    }
                else
                {
                    Response.Redirect("message.aspx?action=nouser");
                }

               

            }
            else
            {
                Response.Redirect("message.aspx?action=non");
            }
        }
        else
        {
            Response.Redirect("message.aspx?action=non");
        }
    }

    /// <summary>
    /// Opens a fresh connection per call, replaces null parameter values with "", and returns true
    /// on success or false on any exception.
    /// </summary>
    private bool ExecuteSqlWithParameters(string sqlText, params SqlParameter[] parameters)
    {
        try
        {
            using (SqlConnection sqlConn = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand sqlCommand = new SqlCommand(sqlText, sqlConn))
            {
                foreach (SqlParameter parameter in parameters)
                {
                    if (parameter.Value == null)
                    {
                        parameter.Value = "";
                    }
                    sqlCommand.Parameters.Add(parameter);
                }
                sqlConn.Open();
                sqlCommand.ExecuteNonQuery();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

}
