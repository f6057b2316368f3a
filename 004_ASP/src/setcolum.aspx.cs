/*
 * Manages the extra field definitions (Lt_catalog_colum rows) attached to each catalog, for a
 * signed-in admin. Page_Load loads the page's text strings into pageWords and fills the dropdowns
 * and per-catalog field tables through showDefault. It then handles the mdy and del links in those
 * tables, keyed by the colid in the cd query value. mdy copies a row into the form and stores its
 * colid in HiddenField1, which makes DordatoAction update that row instead of inserting a new one.
 * showDefault runs again after every successful save or delete, so the table shows the change.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_setcolum : System.Web.UI.Page
{
    //class-----------
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    
    public string[] pageWords;//页面语言变量

    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin()==false)//没有登录
        {
            Response.Redirect("login.aspx");
        }

        // pageWords indexes 10 to 25 are used below. A null result sends the user to the message
        // page with err=pagecfg, and the redirect ends the request.
        pageWords = System_object.PageWords(26, "setcolum.aspx", Server.MapPath("~/admin/xml/setcolum.xml"));//页面语言变量
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }           

        if (this.Page.IsPostBack == false)
        {
            // showDefault must run before the mdy branch, because that branch selects dropdown
            // items that showDefault adds.
            showDefault();//显示默认
            if (Request.QueryString["cd"] != "" && Request.QueryString["cd"] != null)
            {
                if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null)
                {
                    if (Request.QueryString["action"] == "mdy")
                    {
                        Conn = new SqlConnection(Conn_class.Return_Conn());
                        Conn.Open();
                        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_colum where colid=@colid", Conn);
                        Lt_SqlCommand.Parameters.AddWithValue("@colid", Request.QueryString["cd"].ToString().Trim());
                        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                        if (sql数据读取Reader.Read())
                        {
                            // Keeping cd in HiddenField1 is what makes the next submit update this
                            // row.
                            HiddenField1.Value = Request.QueryString["cd"].ToString().Trim();
                            // When the stored value has no matching item, FindByValue returns
                            // null, IndexOf returns -1, and the selection is cleared.
                            catalogid.SelectedIndex = catalogid.Items.IndexOf(catalogid.Items.FindByValue(sql数据读取Reader["catalogid"].ToString().Trim()));
                            colum_text.Text = sql数据读取Reader["colum_text"].ToString().Trim();
                            colum_name.Text = sql数据读取Reader["colum_name"].ToString().Trim();
                            colum_order.Text = sql数据读取Reader["colum_order"].ToString().Trim();
                            colum_type.SelectedIndex = colum_type.Items.IndexOf(colum_type.Items.FindByValue(sql数据读取Reader["colum_type"].ToString().Trim()));
                            colum_state.SelectedIndex = colum_state.Items.IndexOf(colum_state.Items.FindByValue(sql数据读取Reader["colum_state"].ToString().Trim()));                            
                        }
                        sql数据读取Reader.Close();
                        Lt_SqlCommand.Dispose();
                        Conn.Close();Conn = null;
                    }

                    if (Request.QueryString["action"] == "del")
                    {
                        int colid;
                        // A non-numeric cd makes TryParse fail and, through the short-circuit,
                        // skips the delete, so the failure text is shown and the database is left
                        // alone.
                        if (int.TryParse(Request.QueryString["cd"].ToString().Trim(), out colid) && Conn_class.执行sql语句("delete from Lt_catalog_colum where colid=" + colid + "")==true)
                        {
                            ShowLabel.Text = "<font color=\"#0000cc\">"+pageWords[10]+"</font>";
                            // The table was built before the delete, so it is rebuilt here to drop
                            // the removed row.
                            showDefault();//显示默认
                            return;
                        }
                        else
                        {
                            ShowLabel.Text = "<font color=\"#ff0000\">"+pageWords[11]+"</font>";
                        }                        
                    }
                }
            }
        }
    }
    //执行
    protected void DordatoAction(object sender, CommandEventArgs e)
    {
        // The text values pass through 我要替换字符串内容 and the order through Check_Double before they go
        // into the SQL. Catalog and state are parsed as ints further down.
        string hidden_id = HiddenField1.Value;
        string str_catalogid = catalogid.Text.ToString().Trim();
        string str_colum_text = System_object.我要替换字符串内容(colum_text.Text.ToString().Trim());
        string str_colum_name = System_object.我要替换字符串内容(colum_name.Text.ToString().Trim());
        string str_colum_type = System_object.我要替换字符串内容(colum_type.Text.ToString().Trim());
        string str_colum_order = System_object.Check_Double(colum_order.Text.ToString().Trim());
        string str_colum_state = colum_state.Text.ToString().Trim();

        string Str_js = "";
        // Str_js is an input attribute stored in colum_js. For int it lets through only key codes
        // 48 to 57 (the digits); for float it also lets through 46 (the period); both block
        // pasting. Other types store an empty string.
        if (str_colum_type == "int")
        {
            Str_js = "onkeypress=\"if (event.keyCode<48||event.keyCode>57) event.returnValue = false;\" onpaste=\"return false;\"";
        }
        if (str_colum_type == "float")
        {
            Str_js = "onkeypress=\"if ((event.keyCode<48||event.keyCode>57) && event.keyCode!=46) event.returnValue = false;\" onpaste=\"return false;\"";
        }    
        
        int catalogNo;
        int stateNo;
        // No colid in HiddenField1 means insert; otherwise the row with that colid is updated. The
        // value stays after a save, so a further submit updates the same row again.
        if (hidden_id == "" || hidden_id == null)
        {
            // Because && short-circuits, a catalog or state value that fails to parse skips the
            // SQL and shows pageWords[11]. New rows get colum_isdef 0, so showDefault lists them
            // with edit and delete links.
            if (int.TryParse(str_catalogid, out catalogNo) && int.TryParse(str_colum_state, out stateNo) && Conn_class.执行sql语句("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalogNo + ",'" + str_colum_text + "','" + str_colum_name + "','" + str_colum_type + "'," + str_colum_order + "," + stateNo + ",'" + Str_js + "',0)")==true)
            {
                ShowLabel.Text = "<font color=\"#0000cc\">"+pageWords[10]+"</font>";
                showDefault();//刷新列表
                return;
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">"+pageWords[11]+"</font>";
            }
        }
        else
        {
            int colid;
            if (int.TryParse(hidden_id, out colid) && int.TryParse(str_catalogid, out catalogNo) && int.TryParse(str_colum_state, out stateNo) && Conn_class.执行sql语句("update Lt_catalog_colum set catalogid=" + catalogNo + ",colum_text='" + str_colum_text + "',colum_name='" + str_colum_name + "',colum_type='" + str_colum_type + "',colum_order=" + str_colum_order + ",colum_state=" + stateNo + ",colum_js='" + Str_js + "' where colid=" + colid + "")==true)
            {
                ShowLabel.Text = "<font color=\"#0000cc\">"+pageWords[10]+"</font>";
                showDefault();//刷新列表
                return;
            }
            else
            {
                ShowLabel.Text = "<font color=\"#ff0000\">"+pageWords[11]+"</font>";
            }
        }   
        
    }
    //显示默认
    protected void showDefault()
    {               
        //栏目
        catalogid.Items.Clear();
        // Catalogs are listed in catalog_order, with catalogid as each item's value.
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog order by catalog_order asc", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        while (sql数据读取Reader.Read())
        {
            catalogid.Items.Add(new ListItem(sql数据读取Reader["catalog_name"].ToString().Trim(), sql数据读取Reader["catalogid"].ToString().Trim()));
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close(); Conn = null;
        
        //字段类型
        colum_type.Items.Clear();
        // These values are the stored type names that DordatoAction compares against; only the
        // labels come from pageWords.
        colum_type.Items.Add(new ListItem(pageWords[12], "varchar"));
        colum_type.Items.Add(new ListItem(pageWords[13], "int"));
        colum_type.Items.Add(new ListItem(pageWords[14], "float"));
        colum_type.Items.Add(new ListItem(pageWords[15], "ntext"));
        colum_type.Items.Add(new ListItem(pageWords[16], "datetime"));

        //状态
        colum_state.Items.Clear();
        colum_state.Items.Add(new ListItem(pageWords[17], "1"));
        colum_state.Items.Add(new ListItem(pageWords[18], "0"));
        
        
        //栏目
        string Str_cotas = "";         
        // A second connection, Conn_, carries the catalog reader, because Conn is reopened for
        // each catalog's field query while that reader is still open.
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog order by catalog_order ASC", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            Conn = new SqlConnection(Conn_class.Return_Conn());//栏目属性
            Conn.Open();
            // Fields with colum_isdef 0 are always listed; default fields are listed only when
            // colum_state is 1.
            Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_colum where catalogid=" + sql数据读取Reader_["catalogid"].ToString().Trim() + " and (colum_state=1 or colum_isdef=0) order by colum_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            
            Str_cotas += "<table width=\"98%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
            // Every catalog gets its own table and header row, even when it has no listed fields.
            // Labels 24 and 25 serve both as headers and as link texts.
            Str_cotas += "<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;"+pageWords[19]+"</td><td align=\"center\">&nbsp;"+pageWords[20]+"</td><td align=\"center\">&nbsp;"+pageWords[21]+"</td><td align=\"center\">&nbsp;"+pageWords[22]+"</td><td align=\"center\">&nbsp;"+pageWords[23]+"</td><td align=\"center\">&nbsp;"+pageWords[24]+"</td><td align=\"center\">&nbsp;"+pageWords[25]+"</td></tr>";
            while (sql数据读取Reader.Read())
            {           
                Str_cotas += "<tr bgcolor=\"#E8F1FF\">";
                Str_cotas += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader_["catalog_name"].ToString().Trim() + "</td>";
                Str_cotas += "<td align=\"center\">&nbsp;" + sql数据读取Reader["colum_text"].ToString().Trim() + "</td>";
                Str_cotas += "<td align=\"center\">&nbsp;" + sql数据读取Reader["colum_name"].ToString().Trim() + "</td>";
                Str_cotas += "<td align=\"center\">&nbsp;" + sql数据读取Reader["colum_type"].ToString().Trim() + "</td>";
                Str_cotas += "<td align=\"center\">&nbsp;" + sql数据读取Reader["colum_order"].ToString().Trim() + "</td>";
                                
                // Default fields get empty action cells, so they cannot be edited or deleted from
                // this page.
                if (sql数据读取Reader["colum_isdef"].ToString().Trim() == "1")//默认属性
                {                 
                    Str_cotas += "<td align=\"center\">&nbsp;</td>";
                    Str_cotas += "<td align=\"center\">&nbsp;</td>";
                }
                else//非默认属性
                {   
                    Str_cotas += "<td align=\"center\">&nbsp;<a href=\"setcolum.aspx?cd=" + sql数据读取Reader["colid"].ToString().Trim() + "&action=mdy\">"+pageWords[24]+"</a></td>";
                    Str_cotas += "<td align=\"center\">&nbsp;<a href=\"setcolum.aspx?cd=" + sql数据读取Reader["colid"].ToString().Trim() + "&action=del\">"+pageWords[25]+"</a></td>";
                }
                Str_cotas += "</tr>";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Str_cotas += "</table>";
            Conn.Close(); Conn = null;
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close(); Conn_ = null;

        ShowColumData.Text = Str_cotas;
    }
    //检查是否登录
    protected bool checkedUlogin()
    {
        bool selfOK = false;
        // Convert.ToString yields an empty string for a missing session value, so only a non-empty
        // Adm_LantLoginID passes.
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            selfOK = false;
        }
        else
        {
            selfOK = true;
        }
        return selfOK;
    }
}
