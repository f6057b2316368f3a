/*
 * Manages the Lt_website table from an admin page: it lists every row as an HTML table, loads one
 * row into the form for editing, deletes a row together with its uploaded image, and inserts or
 * updates a row from the form with an optional .gif or .jpg upload. Page_Load first requires a
 * non-empty admin session value and a loaded set of page words, because labels and messages are
 * taken from pageWords by index. On first load, the query string keys cd and action choose edit
 * ("mdy") or delete ("del"), and Button2_Click handles the save postback. Each database step opens
 * its own connection from ConnClass and closes it, and showInfoClass runs again after every change
 * so the list stays current.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
public partial class admin_website : System.Web.UI.Page
{
    /// <summary>
    /// Page text read by index; indexes 1 to 24 are used here, and a null result redirects away
    /// before any indexing happens.
    /// </summary>
    public string[] pageWords ;
    /// <summary>
    /// Conn, Lt_SqlCommand and sql数据读取Reader serve Page_Load and showInfoClass, while the
    /// underscored trio serves delwebclass; each use creates new instances and closes them before
    /// returning.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Set from the cd query value after System_object.Check_Integer, and only when cd is present
    /// and non-empty.
    /// </summary>
    public string classid;
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
   
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with a single argument ends the request, so nothing below runs when
        // the session check fails.
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
        // If the words cannot be loaded from website.xml under ~/admin/xml, the request ends with
        // the pagecfg message.
        pageWords = System_object.PageWords(25, "website.aspx", Server.MapPath("~/admin/xml/website.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        // The form fill and the query-string actions run only on the first request, so a save
        // postback does not reload the stored record over the user's edits.
        if (IsPostBack == false)
        {

            this.Button1.Text = pageWords[24];
            showInfoClass();
            if (Request.QueryString["cd"] != null && Request.QueryString["cd"] != "")
            {
                classid = System_object.Check_Integer(Request.QueryString["cd"].ToString());
                // In edit mode both file name boxes become read-only before the stored row is
                // copied into the form.
                if (Request.QueryString["action"] != null && Request.QueryString["action"] == "mdy")
                {
                    file_name.ReadOnly = true;
                    file_name1_.ReadOnly = true;
                    Conn = new SqlConnection(Conn_class.Return_Conn());
                    Conn.Open();
                    Lt_SqlCommand = new SqlCommand("select * from Lt_website where classid=" + classid + "", Conn);
                    sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                    // Only the first matching row is read; if none matches, the form and classid_
                    // stay empty, so a later save inserts a new row instead of updating.
                    if (sql数据读取Reader.Read())
                    {

                        class_name.Text = sql数据读取Reader["class_name"].ToString().Trim();
                        class_order.Text = sql数据读取Reader["class_order"].ToString().Trim();
                        file_name.Text = sql数据读取Reader["file_name"].ToString().Trim();
                        file_name1_.Text = sql数据读取Reader["file_name1"].ToString().Trim();
                        file_url.Text = sql数据读取Reader["file_url"].ToString().Trim();

                        class_title.Text = sql数据读取Reader["page_title"].ToString().Trim();
                        class_keywords.Text = sql数据读取Reader["page_keywords"].ToString().Trim();
                        class_description.Text = sql数据读取Reader["page_description"].ToString().Trim();

                        Lt_content.Value = sql数据读取Reader["class_content"].ToString().Trim();
                        // The hidden classid_ carries the id into Button2_Click, where a non-empty
                        // value switches the save from insert to update; class_image1_ keeps the
                        // current image name for an update without a new upload.
                        classid_.Value = classid;
                        class_image1_.Value = sql数据读取Reader["class_image1"].ToString().Trim();
                        // The dropdown was filled by showInfoClass just before; a parentid other
                        // than "0" or "1" makes FindByValue return null, IndexOf gives -1, and the
                        // selection is cleared.
                        parentid.SelectedIndex = parentid.Items.IndexOf(parentid.Items.FindByValue(sql数据读取Reader["parentid"].ToString().Trim()));

                    }
                    sql数据读取Reader.Close();
                    Lt_SqlCommand.Dispose();
                    Conn.Close();
                    Conn = null;
                }
                if (Request.QueryString["action"] != null && Request.QueryString["action"] == "del")
                {
                    delwebclass(classid);
                }
            }
            Copy_right_html.Text = System_object.Authour(); ;
        }

    }
    /// <summary>
    /// Rebuilds the parent dropdown with its two fixed items, then renders all rows, sorted by
    /// parentid and then class_order, into Class_Label as one HTML table with edit and delete links
    /// for each row.
    /// </summary>
    protected void showInfoClass()
    {

        parentid.Items.Clear();
        parentid.Items.Add(new ListItem(pageWords[21], "0"));
        parentid.Items.Add(new ListItem(pageWords[22], "1"));

        string Show_str = "";
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_website order by parentid asc,class_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        Show_str += "<table width=\"99%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        Show_str += "<tr bgcolor=\"#f6f6f6\">";
        Show_str += "<td height=\"30\" align=\"center\">&nbsp;" + pageWords[17] + "</td>";
        Show_str += "<td align=\"center\">&nbsp;" + pageWords[1] + "</td>";
        Show_str += "<td align=\"center\">&nbsp;" + pageWords[3] + "</td>";
        Show_str += "<td align=\"center\">&nbsp;" + pageWords[5] + "</td>";
        Show_str += "<td align=\"center\">&nbsp;" + pageWords[23] + "</td>";
        Show_str += "<td align=\"center\">&nbsp;" + pageWords[6] + "</td>";
        Show_str += "<td align=\"center\">&nbsp;" + pageWords[18] + "</td>";
        Show_str += "<td align=\"center\">&nbsp;" + pageWords[19] + "</td>";
        Show_str += "</tr>";
        while (sql数据读取Reader.Read())
        {

            Show_str += "<tr bgcolor=\"#E8F1FF\">";
 
            // A parentid of "0" shows pageWords[21] in blue and any other value shows
            // pageWords[22] in red, the same words used for the dropdown values "0" and "1".
            if (sql数据读取Reader["parentid"].ToString().Trim() == "0")
            {
                Show_str += "<td height=\"30\" align=\"center\">&nbsp;<font color=\"#0000cc\">" + pageWords[21] + "</font></td>";
            }
            else
            {
                Show_str += "<td height=\"30\" align=\"center\">&nbsp;<font color=\"#ff0000\">" + pageWords[22] + "</font></td>";
            }


            string rowClassName = sql数据读取Reader["class_name"].ToString().Trim();
            string rowFileUrl = sql数据读取Reader["file_url"].ToString().Trim();
            // The id is URL-encoded once and reused in both the edit and the delete link, while
            // text cells are HTML-encoded.
            string rowClassId = HttpUtility.UrlEncode(sql数据读取Reader["classid"].ToString().Trim());
            Show_str += "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(rowClassName) + "</td>";
            Show_str += "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["class_order"].ToString().Trim()) + "</td>";
            Show_str += "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["file_name"].ToString().Trim()) + "</td>";
            Show_str += "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["file_name1"].ToString().Trim()) + "</td>";
            Show_str += "<td align=\"center\">&nbsp;<a href=\"" + HttpUtility.HtmlAttributeEncode(rowFileUrl) + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(rowFileUrl) + "</a></td>";
            Show_str += "<td align=\"center\">&nbsp;<a href=\"website.aspx?cd=" + rowClassId + "&action=mdy\">" + pageWords[18] + "</a></td>";
            // The class name is JavaScript-encoded for the quoted confirm string and then
            // attribute-encoded because that script sits inside the onclick attribute; the browser
            // only navigates to the delete URL when confirm returns true.
            Show_str += "<td align=\"center\">&nbsp;<a href=\"#\" onclick=\"javascript:if(confirm('" + pageWords[20] + " " + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(rowClassName)) + "?')==true){window.location.href='website.aspx?cd=" + rowClassId + "&action=del';}\">" + pageWords[19] + "</a></td>";
            Show_str += "</tr>";
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Show_str += "</table>";
        Conn.Close();
        Conn = null;
        Class_Label.Text = Show_str;

    }
    /// <summary>
    /// Reads the row's class_image1, deletes that file under ~/public/upload/, closes the reader,
    /// then runs the delete statement and redraws the list; when no row matches, no file is touched
    /// but the delete statement still runs.
    /// </summary>
    protected void delwebclass(String classid)
    {
        String class_image1 = "";
        
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_website where classid=" + classid + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            class_image1 = sql数据读取Reader_["class_image1"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("~/public/upload/") + class_image1);
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        Conn_class.执行sql语句("delete from Lt_website where classid=" + classid + "");
        showInfoClass();
    }
    /// <summary>
    /// Returns true only when the Adm_EvvobexLoginID session value converts to a non-empty string;
    /// a missing entry converts to an empty string and counts as not logged in.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool blag = false;
        if ((Convert.ToString(Session["Adm_EvvobexLoginID"]) == null) || (Convert.ToString(Session["Adm_EvvobexLoginID"]) == ""))
        {
            blag = false;
        }
        else
        {
            blag = true;
        }
        return blag;
    }

    /// <summary>
    /// Button1, labelled pageWords[24], sends the user to website1.aspx.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        Response.Redirect("website1.aspx");
    }
    /// <summary>
    /// Runs every field through 我要替换字符串内容, saves an optional image, checks the numeric fields, then
    /// inserts or updates the row and redraws the list.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        // Size limit in bytes; a file is kept only when it is strictly smaller.
        Int32 file_maxsize = 1000000;
        string parentid_ = System_object.我要替换字符串内容(parentid.Text.ToString().Trim());
        string class_name_ = System_object.我要替换字符串内容(class_name.Text.ToString().Trim());
        string class_order_ = System_object.我要替换字符串内容(class_order.Text.ToString().Trim());
        string file_name_ = System_object.我要替换字符串内容(file_name.Text.ToString().Trim());
        string file_name1_1 = System_object.我要替换字符串内容(file_name1_.Text.ToString().Trim());
        string file_url_ = System_object.我要替换字符串内容(file_url.Text.ToString().Trim());

        string class_title_ = System_object.我要替换字符串内容(class_title.Text.ToString().Trim());
        string class_keywords_ = System_object.我要替换字符串内容(class_keywords.Text.ToString().Trim());
        string class_description_ = System_object.我要替换字符串内容(class_description.Text.ToString().Trim());

        string class_content_ = System_object.我要替换字符串内容(Lt_content.Value.ToString().Trim());



        string classid_1 = System_object.我要替换字符串内容(classid_.Value.ToString().Trim());
        string class_image1_1 = System_object.我要替换字符串内容(class_image1_.Value.ToString().Trim());

        string save_path = "../public/upload/";
        string newFileName = "";
        
        HttpFileCollection Files = HttpContext.Current.Request.Files;
        try
        {

            for (int i = 0; i < Files.Count; i++)
            {
                HttpPostedFile myFile = Files[i];
                String fileFullName = Path.GetFileName(myFile.FileName);
                string fileExtension;
                int fileLength = myFile.ContentLength;
                fileExtension = Path.GetExtension(fileFullName);

                // Removing ":", "-" and the space turns the yyyy-MM-dd HH:mm:ss time into a
                // 14-digit yyyyMMddHHmmss stamp, so two uploads within the same second get the
                // same name.
                string currentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");  
                currentTime = currentTime.Replace(":", "");
                currentTime = currentTime.Replace("-", ""); ;
                currentTime = currentTime.Replace(" ", ""); ;
                // Only the first posted file is considered, and only with a case-insensitive .gif
                // or .jpg extension; any later files are ignored.
                if (i == 0 && fileLength < file_maxsize)
                {
                
                    if (fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg")
                    {
                        fileFullName = currentTime + fileExtension;
                        // The name always contains a dot here because the extension is .gif or
                        // .jpg, so newFileName is set whenever a file is saved.
                        if (fileFullName.Trim().IndexOf(".") != -1)
                        {
                            newFileName = fileFullName;
                        }
                        myFile.SaveAs(HttpContext.Current.Request.MapPath(save_path) + fileFullName);

                    }

                }
            }
        }
        catch (Exception)
        {
            // Any exception in the upload loop shows pageWords[13] in an alert, and the save
            // continues with whatever newFileName holds.
            Response.Write("<script type='text/javascript'>alert('" + pageWords[13] + "  ');</script>");
        }
        int numberCheck;
        // parentid and class_order must parse as integers, and classid too when it is present;
        // otherwise pageWords[15] is shown and nothing is written. numberCheck itself is
        // discarded.
        if (!int.TryParse(parentid_, out numberCheck) || !int.TryParse(class_order_, out numberCheck) || (!string.IsNullOrEmpty(classid_1) && !int.TryParse(classid_1, out numberCheck)))
        {
            ShowLabel.Text = pageWords[15];
            showInfoClass();
            return;
        }
        // An empty classid_ means a new row, stored with newFileName, which is empty when no image
        // was saved.
        if (classid_1 == "" || classid_1 == null)
        {//不存在相同数据时新增
            if (Conn_class.执行sql语句("insert into Lt_website(parentid,class_order,class_name,file_name,file_name1,file_url,page_title,page_keywords,page_description,class_content,class_image1) values(" + parentid_ + "," + class_order_ + ",'" + class_name_ + "','" + file_name_ + "','" + file_name1_1 + "','" + file_url_ + "','" + class_title_ + "','" + class_keywords_ + "','" + class_description_ + "','" + class_content_ + "','" + newFileName + "')"))
            {
                ShowLabel.Text = pageWords[14];
            }
            else
            {
                ShowLabel.Text = pageWords[15];

            }
        }
        else
        {//存在相同数据时修改

            // After a new upload the old image is deleted through DeleteFileUnder with the upload
            // folder as its first argument; without one, the stored name in class_image1_1 is
            // kept.
            if (newFileName.Trim().IndexOf(".") != -1)
            {
                System_object.DeleteFileUnder(Server.MapPath("~/public/upload/"), Server.MapPath("~/public/upload/") + class_image1_1);
            }
            else
            {
                newFileName = class_image1_1;
            }

            if (Conn_class.执行sql语句("update Lt_website set parentid=" + parentid_ + ",class_order=" + class_order_ + ",class_name='" + class_name_ + "',file_name='" + file_name_ + "',file_name1='" + file_name1_1 + "',file_url='" + file_url_ + "',page_title='" + class_title_ + "',page_keywords='" + class_keywords_ + "',page_description='" + class_description_ + "',class_content='" + class_content_ + "',class_image1='" + newFileName + "' where classid=" + classid_1 + ""))
            {
                ShowLabel.Text = pageWords[14];
                // A successful update disables Button2 so the same form is not saved twice.
                Button2.Enabled = false;
            }
            else
            {
                ShowLabel.Text = pageWords[15];

            }
        }
        // Redraws the list after an insert or update, whether or not it succeeded.
        showInfoClass();

    }


}
