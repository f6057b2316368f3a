/*
 * An admin page for adding a product. Page_Load first requires a session login, then loads the
 * page's text strings into pageWords. On the first request it fills the product-type list; on
 * every request it builds the first upload row and renders input fields for the catalog's active
 * columns. ItemCount_SelectedIndexChanged adds more upload rows. DordatoAction saves the posted
 * .gif/.jpg files and deletes previous large images the form no longer lists. It then writes the
 * product row plus one Lt_productslist row per non-default column. The connection, command and
 * reader fields are shared: each method opens, uses and closes them in turn.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class admin_proupload : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label ShowLabel;
    protected DropDownList ptypeid;
    protected Label LabelColum;
    protected HiddenField catalogid;
    protected HiddenField classid;
    protected HtmlInputHidden Lt_content;
    protected CheckBox CheckBox1;
    protected DropDownList ItemCount;
    protected Table Table1;
    protected Button sub_button;
    protected Label Copy_right_html;
    protected HtmlForm form1;

    /// <summary>
    /// Filled by Page_Load. The handlers read entries 2, 5, 6 and 7 for labels and messages, so a
    /// null result redirects before anything indexes it.
    /// </summary>
    public string[] pageWords;
    /// <summary>
    /// Conn, Lt_SqlCommand and sql数据读取Reader are reused by Page_Load, DordatoAction and
    /// WriteColumHtml. Each method closes them and sets Conn to null at the end, so no open
    /// connection is carried between methods.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    public string Array_infomation_images;
    /// <summary>
    /// AddUploadRow overwrites these on each call, leaving the last row and its last cell.
    /// </summary>
    public TableRow tr;
    public TableCell tc;
    public string file_save_path;
    /// <summary>
    /// A "|"-separated list of saved image paths, one slot per posted file; DordatoAction stores it
    /// as product_pices.
    /// </summary>
    public string ProductImagesData;
    public string ProductImagesDataModify;

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect(string) ends the response, so nothing below runs for a visitor without
        // a login.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        pageWords = System_object.PageWords(8, "proupload.aspx", Server.MapPath("~/admin/xml/proupload.xml"));
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }
        // Both catalogid and cd must be present; otherwise the last line redirects with err=iderr.
        if (!string.IsNullOrEmpty(Request.QueryString["catalogid"]) && !string.IsNullOrEmpty(Request.QueryString["cd"]))
        {
            Server.ScriptTimeout = 180;
            CheckBox1.Text = pageWords[2];

            // product types
            if (!IsPostBack)
            {
            // Types are only loaded on the first request. On postbacks the list keeps its items
            // through view state, so ptypeid.Text still holds the chosen type when DordatoAction
            // reads it.
            ptypeid.Items.Clear();
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_product_type order by product_typeorder asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                ptypeid.Items.Add(new ListItem(sql数据读取Reader["product_type"].ToString().Trim(), sql数据读取Reader["ptypeid"].ToString().Trim()));
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            }

            // first upload row
            Literal rowLabel = new Literal();
            rowLabel.Text = pageWords[5] + "1:";
            // This row is rebuilt on every request, postbacks included, because dynamically added
            // controls are not kept by view state. Row 0 therefore exists before
            // ItemCount_SelectedIndexChanged adds rows after it.
            FileUpload firstUpload = new FileUpload();
            FileUpload secondUpload = new FileUpload();
            AddUploadRow();
            Table1.Rows[0].Cells[0].Controls.Add(rowLabel);
            Table1.Rows[0].Cells[1].Controls.Add(firstUpload);
            Table1.Rows[0].Cells[2].Controls.Add(secondUpload);

            // The ids travel in hidden fields so DordatoAction can read them on postback without
            // the query string.
            catalogid.Value = Request.QueryString["catalogid"];
            classid.Value = Request.QueryString["cd"];
            LabelColum.Text = WriteColumHtml(Request.QueryString["catalogid"]);
            return;
        }
        Response.Redirect("./message.aspx?err=iderr");
    }

    public void DordatoAction(object sender, CommandEventArgs e)
    {
        // One of ten folders is chosen by the current second; at second 47 this gives
        // "/product/folder7/". If the save fails, the catch below reports it.
        string folderDigit = (DateTime.Now.Second % 10).ToString();
        file_save_path = "/product/folder" + folderDigit + "/";
        string imageFolder = "/product/folder" + folderDigit + "/";
        string catalogValue = catalogid.Value;
        string classValue = classid.Value;
        ProductImagesData = "";
        int maxFileSize = 2000000;
        HttpFileCollection files = HttpContext.Current.Request.Files;

        // save uploaded images
        try
        {
            for (int index = 0; index < files.Count; index++)
            {
                HttpPostedFile postedFile = files[index];
                string fileName = Path.GetFileName(postedFile.FileName);
                int fileSize = postedFile.ContentLength;
                string extension = Path.GetExtension(fileName);
                // The stamp becomes the 14 digits of yyyyMMddHHmmss. The file index is appended to
                // it, so files saved within the same second get different names.
                string stamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                stamp = stamp.Replace(":", "");
                stamp = stamp.Replace("-", "");
                stamp = stamp.Replace(" ", "");
                // Accepts files under 2,000,000 bytes with a .gif or .jpg extension, in any letter
                // case. A rejected or empty input still adds a "|", so each slot matches the
                // file's position in Request.Files.
                if (fileSize < maxFileSize && (extension.ToLower() == ".gif" || extension.ToLower() == ".jpg") && fileName.Trim().IndexOf(".") != -1)
                {
                    fileName = stamp + (index + 1).ToString() + extension;
                    postedFile.SaveAs(HttpContext.Current.Request.MapPath(file_save_path) + fileName);
                    // With three files where the second is rejected, the list becomes
                    // "/product/folder7/S1.jpg||/product/folder7/S3.jpg|" before the trailing "|"
                    // is cut.
                    ProductImagesData = ProductImagesData + imageFolder + fileName + "|";
                    continue;
                }
                ProductImagesData += "|";
            }
            // Drops the trailing "|". With no posted files the string is empty, so Substring
            // throws and the catch stops the save before any database work.
            ProductImagesData = ProductImagesData.Substring(0, ProductImagesData.Length - 1);
        }
        catch (Exception)
        {
            ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[7] + "</font>";
            return;
        }

        // delete large images that are no longer kept
        string currentLarge = "";
        string keptLarge = "";
        try
        {
            // A missing product_large field makes Trim throw; the empty catch leaves currentLarge
            // as "".
            currentLarge = Request.Form["product_large"].Trim();
        }
        catch (Exception)
        {
        }
        string lastLarge = Request.Form["product_last_large"].Trim();
        // Both lists are comma-separated with a trailing comma. A previous image is kept when it
        // contains any current item as a substring. For example, last "a.jpg,b.jpg," and current
        // "b.jpg," keep b.jpg and delete a.jpg.
        if (lastLarge != "")
        {
            if (currentLarge != "")
            {
                // Doubled commas are collapsed before the trailing comma is cut, so Split yields
                // no empty items from gaps.
                currentLarge = currentLarge.Replace(",,", ",");
                currentLarge = currentLarge.Substring(0, currentLarge.Length - 1);
                lastLarge = lastLarge.Substring(0, lastLarge.Length - 1);
                string[] currentItems = currentLarge.Split(',');
                string[] lastItems = lastLarge.Split(',');
                for (int i = 0; i < currentItems.Length; i++)
                {
                    if (lastLarge.IndexOf(currentItems[i]) != -1)
                    {
                        for (int j = 0; j < lastItems.Length; j++)
                        {
                            if (lastItems[j].IndexOf(currentItems[i]) != -1)
                            {
                                keptLarge = keptLarge + lastItems[j] + ",";
                            }
                        }
                    }
                }
                for (int k = 0; k < lastItems.Length; k++)
                {
                    // Anything from the previous list that is not part of keptLarge is deleted
                    // from disk.
                    if (keptLarge.IndexOf(lastItems[k]) == -1)
                    {
                        DeleteSiteFile(lastItems[k]);
                    }
                }
            }
            else
            {
                // No current images are posted, so every previous large image is deleted.
                lastLarge = lastLarge.Substring(0, lastLarge.Length - 1);
                string[] lastItems = lastLarge.Split(',');
                for (int k = 0; k < lastItems.Length; k++)
                {
                    DeleteSiteFile(lastItems[k]);
                }
            }
        }

        int errorCount = 0;
        // product_images keeps only the surviving previous images; new uploads are stored
        // separately in product_pices.
        string productImages = keptLarge.TrimEnd(',');
        string productType = ptypeid.Text.Trim();
        // Any Lt_productslist rows already stored under this id are cleared first, so the column
        // rows inserted below are not mixed with older ones.
        string productId = System_object.Add_MaxID("select max(productid) as a from Lt_products").ToString();
        if (!Conn_class.执行sql语句("delete from Lt_productslist where productid=" + productId))
        {
            errorCount++;
        }

        // Columns and values are built in parallel. Default columns are added to this Lt_products
        // insert; the fixed trailing columns are appended after the reader loop.
        string insertColumns = "insert into Lt_products(productid,ptypeid,classid,";
        string insertValues = "values(@productid,@ptypeid,@classid,";
        List<SqlParameter> productParameters = new List<SqlParameter>();
        productParameters.Add(new SqlParameter("@productid", productId));
        productParameters.Add(new SqlParameter("@ptypeid", productType));
        productParameters.Add(new SqlParameter("@classid", classValue));

        // custom fields of the catalog
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // Same query and order as WriteColumHtml, so every column read here has a matching input
        // rendered on the page.
        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_colum where catalogid=@catalogid and colum_state=1 order by colum_order asc,colum_isdef desc", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@catalogid", catalogValue);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        int columnIndex = 0;
        while (sql数据读取Reader.Read())
        {
            string columnName = sql数据读取Reader["colum_name"].ToString().Trim();
            string columnValue = Request.Form[columnName].Trim();
            if (sql数据读取Reader["colum_isdef"].ToString().Trim() == "1")
            {
                // Values are bound as @col0, @col1 and so on, in reader order. Column names come
                // from Lt_catalog_colum and are placed into the SQL text.
                string parameterName = "@col" + columnIndex;
                columnIndex++;
                insertColumns = insertColumns + columnName + ",";
                insertValues = insertValues + parameterName + ",";
                productParameters.Add(new SqlParameter(parameterName, columnValue));
            }
            else
            {
                List<SqlParameter> listParameters = new List<SqlParameter>();
                listParameters.Add(new SqlParameter("@colid", sql数据读取Reader["colid"].ToString().Trim()));
                listParameters.Add(new SqlParameter("@productid", productId));
                listParameters.Add(new SqlParameter("@colum_order", sql数据读取Reader["colum_order"].ToString().Trim()));
                listParameters.Add(new SqlParameter("@colum_text", sql数据读取Reader["colum_text"].ToString().Trim()));
                listParameters.Add(new SqlParameter("@colum_name", columnName));
                listParameters.Add(new SqlParameter("@colum_type", sql数据读取Reader["colum_type"].ToString().Trim()));
                listParameters.Add(new SqlParameter("@colum_data", columnValue));
                // Each list row is inserted on its own connection while the reader still holds
                // Conn. A failure is counted, and the loop continues.
                if (!ExecuteWithParameters("insert into Lt_productslist(colid,productid,colum_order,colum_text,colum_name,colum_type,colum_data) values(@colid,@productid,@colum_order,@colum_text,@colum_name,@colum_type,@colum_data)", listParameters))
                {
                    errorCount++;
                }
            }
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;

        // Hits start at 0. The upload time is stored as the server's DateTime.Now string.
        string insertSql = insertColumns + "product_remark,product_pices,product_images,product_uptime,product_hits) "
            + insertValues + "@product_remark,@product_pices,@product_images,@product_uptime,0)";
        productParameters.Add(new SqlParameter("@product_remark", Request.Form["Lt_content"].Trim()));
        productParameters.Add(new SqlParameter("@product_pices", ProductImagesData));
        productParameters.Add(new SqlParameter("@product_images", productImages));
        productParameters.Add(new SqlParameter("@product_uptime", DateTime.Now.ToString()));
        if (!ExecuteWithParameters(insertSql, productParameters))
        {
            errorCount++;
        }

        // Each statement ran on its own connection, so rows written before a failure stay. A
        // nonzero count only switches the message from pageWords[6] to pageWords[7].
        if (errorCount == 0)
        {
            ShowLabel.Text = "<font color=\"#0000CC\">" + pageWords[6] + "</font>";
            return;
        }
        ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[7] + "</font>";
    }

    /// <summary>
    /// For count 3: row 0 already exists, and the first loop appends rows 1 to 3. The second loop
    /// appends rows 4 and 5 and fills rows 1 and 2, so labels run 1 to count, with empty rows left
    /// at the end. For count 1 nothing is added.
    /// </summary>
    protected void ItemCount_SelectedIndexChanged(object sender, EventArgs e)
    {
        int count = Convert.ToInt32(ItemCount.Text);
        if (count != 1)
        {
            for (int row = count; row > 0; row--)
            {
                AddUploadRow();
            }
            for (int number = 2; number <= count; number++)
            {
                Literal rowLabel = new Literal();
                rowLabel.Text = pageWords[5] + number.ToString() + ":";
                FileUpload firstUpload = new FileUpload();
                FileUpload secondUpload = new FileUpload();
                AddUploadRow();
                Table1.Rows[number - 1].Cells[0].Controls.Add(rowLabel);
                Table1.Rows[number - 1].Cells[1].Controls.Add(firstUpload);
                Table1.Rows[number - 1].Cells[2].Controls.Add(secondUpload);
            }
        }
    }

    /// <summary>
    /// Builds one table row of HTML per active catalog column, with the column text as the label.
    /// colum_js is appended as raw attributes on the input.
    /// </summary>
    protected string WriteColumHtml(string catalogid)
    {
        string html = "";
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_colum where catalogid=@catalogid and colum_state=1 order by colum_order asc,colum_isdef desc", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@catalogid", catalogid);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        while (sql数据读取Reader.Read())
        {
            string columnName = sql数据读取Reader["colum_name"].ToString().Trim();
            html = html + "<tr><td height=\"30\">" + sql数据读取Reader["colum_text"].ToString().Trim() + "：\r";
            // The product_order input is prefilled with the value Add_MaxID returns for
            // max(productid); every other input starts empty.
            if (columnName == "product_order")
            {
                string maxId = System_object.Add_MaxID("select max(productid) from Lt_products").ToString();
                html = html + "<input id=\"" + columnName + "\" name=\"" + columnName + "\" type=\"text\" value=\"" + maxId
                    + "\" size=\"70\" maxlength=\"200\" runat=\"server\" " + sql数据读取Reader["colum_js"].ToString().Trim() + " />\r";
            }
            else
            {
                html = html + "<input id=\"" + columnName + "\" name=\"" + columnName
                    + "\" type=\"text\" value=\"\" size=\"70\" maxlength=\"200\" runat=\"server\" " + sql数据读取Reader["colum_js"].ToString().Trim() + " />\r";
            }
            html += "</td></tr>\r";
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;
        return html;
    }

    protected bool checkedUlogin()
    {
        // Convert.ToString turns a missing session entry into "", so any non-empty value counts as
        // logged in.
        string loginId = Convert.ToString(Session["Adm_LantLoginID"]);
        return !string.IsNullOrEmpty(loginId);
    }

    /// <summary>
    /// Appends a row with three cells: a centered 120-pixel label cell and two 240-pixel cells for
    /// the file inputs. Callers then fill the row by index.
    /// </summary>
    private void AddUploadRow()
    {
        tr = new TableRow();
        tc = new TableCell();
        tc.Width = Unit.Pixel(120);
        tc.HorizontalAlign = HorizontalAlign.Center;
        tr.Cells.Add(tc);
        tc = new TableCell();
        tc.Width = Unit.Pixel(240);
        tr.Cells.Add(tc);
        tc = new TableCell();
        tc.Width = Unit.Pixel(240);
        tr.Cells.Add(tc);
        Table1.Rows.Add(tr);
    }

    /// <summary>
    /// Deletes a file only when the resolved path lies inside the application root. GetFullPath
    /// collapses ".." segments before that check. If the path cannot be mapped, the method returns
    /// without deleting anything.
    /// </summary>
    private void DeleteSiteFile(string relativePath)
    {
        string root;
        string fullPath;
        try
        {
            root = Path.GetFullPath(Server.MapPath("~/"));
            fullPath = Path.GetFullPath(Server.MapPath("~/") + relativePath);
        }
        catch (Exception)
        {
            return;
        }
        // The trailing separator keeps a root such as "C:\site" from matching a sibling folder
        // like "C:\site2".
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        if (fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
        {
            System_object.DeleteFile(fullPath);
        }
    }

    /// <summary>
    /// Opens a fresh connection per statement, and using disposes it. Any exception becomes false,
    /// which the callers add to their error count.
    /// </summary>
    private bool ExecuteWithParameters(string sql, List<SqlParameter> parameters)
    {
        try
        {
            using (SqlConnection connection = new SqlConnection(Conn_class.Return_Conn()))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters.ToArray());
                connection.Open();
                command.ExecuteNonQuery();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
