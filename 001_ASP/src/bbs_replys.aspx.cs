/*
 * Builds an admin table of the replies to one forum topic, in ascending id order, each with a
 * delete link to doinfo.aspx. Page_Load checks the session, loads the page words, reads
 * Lt_bbs_comments for the topic id and writes the HTML into Class_Label.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

//论坛主题的回复列表，带 doinfo 的删除链接
public partial class admin_bbs_replys : System.Web.UI.Page
{
    protected Literal Class_Label;
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public string[] pageWords;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            Response.Redirect("login.aspx");
        }
        pageWords = System_object.PageWords(5, "bbs_replys.aspx", Server.MapPath("~/admin/xml/bbs_replys.xml"));
        // int.Parse below needs an integer string here. A topic with no replies yields only the
        // header row.
        string bbsid = System_object.Check_Integer(Request.QueryString["id"]);
        string str = "<table>";
        str += "<tr><td>" + pageWords[1] + "</td><td>" + pageWords[2] + "</td><td>" + pageWords[3] + "</td><td></td></tr>";
        SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_comments where bbsid=@bbsid order by id", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@bbsid", int.Parse(bbsid));
        SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        while (sql数据读取Reader.Read())
        {
            str += "<tr><td>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_name"].ToString().Trim()) + "</td>";
            str += "<td>" + HttpUtility.HtmlEncode(sql数据读取Reader["comments"].ToString().Trim()) + "</td>";
            str += "<td>" + sql数据读取Reader["comments_time"].ToString() + "</td>";
            // The link sends the reply id, the topic's bbsid, action delbbsrply and a DeleteToken
            // value. The user name and comment above are HTML-encoded, and the time is written as
            // stored.
            str += "<td><a href=\"doinfo.aspx?id=" + sql数据读取Reader["id"].ToString() + "&bbsid=" + bbsid + "&action=delbbsrply&token=" + System_object.DeleteToken("doinfo_token") + "\">" + pageWords[4] + "</a></td></tr>";
        }
        sql数据读取Reader.Close();
        Conn.Close();
        Class_Label.Text = str + "</table>";
    }
}
