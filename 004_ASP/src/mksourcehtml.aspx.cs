/*
 * Regenerates a static HTML file for every row of Lt_source_data, all in one request on first
 * load. For each sourceid it passes the live page URL /publish/source.aspx?id={id} on the current
 * server name to MakeHtmlFile. The target it gives is html/source_{id}.html, the same path
 * delete.aspx removes.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_mksourcehtml : System.Web.UI.Page
{
    protected Literal Literal1;
    protected HtmlForm form1;
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        //判断是否为登陆状态,若非登陆状态则跳转到提示页面
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        if (!this.Page.IsPostBack)
        {
            // The script timeout is raised to 1800 seconds because every resource is processed
            // before the response ends.
            Server.ScriptTimeout = 1800;
            // The base URL always uses http and the bare server name, with no port.
            string ThisUrlPath="http://"+Request.ServerVariables["SERVER_NAME"];
            string resuPath;//资源url地址
            string url;//生成文件名保存路径
            int num = 0;//生成第n个页面HTML文件
            //建立一个SQL连接
            SqlConnection Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            //查询资源库
            SqlCommand Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_source_data", Conn);
            SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                url = null;
                num++;//判断保存第几个HTML文件
                resuPath = "/publish/source.aspx?id=" + sql数据读取Reader["sourceid"].ToString().Trim() + ""; 
                url = Server.MapPath("~/html/") + "source_" + sql数据读取Reader["sourceid"].ToString().Trim()+".html";
                System_object.MakeHtmlFile(ThisUrlPath+resuPath,url);
                // num is already at least 1 here, so a two-second pause follows files 20, 40, 60
                // and so on.
                if (num > 0 && num % 20 == 0)
                {
                    System.Threading.Thread.Sleep(2000);//每进行20次循环生成就休眠2秒，以减少服务器进程运行
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            Literal1.Text = "<br />&nbsp;&nbsp;&nbsp;&nbsp;<strong>success.</strong>";
        }
    }
    protected bool checkedUlogin()
    {
        bool isLogin = false;
        // Logged in exactly when Adm_EvvobexLoginID converts to non-empty text.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            isLogin = false;
        }
        else
        {
            isLogin = true;
        }
        return isLogin;
    }
}
