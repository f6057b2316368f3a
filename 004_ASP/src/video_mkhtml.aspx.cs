/*
 * Regenerates a static HTML file for every row in Lt_video_data. For each row it passes
 * System_object.MakeHtmlFile the dynamic URL /publish/video.aspx?id= plus the sourceid on the
 * current host, and a target path of ~/html/video_ plus the sourceid plus .html, the same name
 * video_delete removes. The work runs once, on the first request, with the script timeout raised
 * to 1800 seconds. The page reports success after the loop ends.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class admin_mkvideohtml : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        if (!Page.IsPostBack)
        {
            Server.ScriptTimeout = 1800;
            // Builds the root from http and SERVER_NAME only, so the request's scheme and port are
            // not carried over.
            string dynamic_root = "http://" + Request.ServerVariables["SERVER_NAME"];
            string url_ = null;
            string html_path = null;
            int current_mk = 0;
            System.Data.SqlClient.SqlConnection Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            System.Data.SqlClient.SqlCommand Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_video_data", Conn);
            System.Data.SqlClient.SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                html_path = null;
                current_mk = current_mk + 1;
                url_ = "/publish/video.aspx?id=" + sql数据读取Reader["sourceid"].ToString().Trim() + "";
                html_path = Server.MapPath("~/html/") + "video_" + sql数据读取Reader["sourceid"].ToString().Trim() + ".html";
                System_object.MakeHtmlFile(dynamic_root + url_, html_path);
                //防止服务器被塞死
                if (current_mk > 0 && current_mk % 20 == 0)
                {
                    System.Threading.Thread.Sleep(2000);
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            this.Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }
    /// <summary>
    /// Any non-empty admin login id in the session counts as logged in.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool return_true = false;
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            return_true = false;
        }
        else
        {
            return_true = true;
        }
        return return_true;
    }
}
