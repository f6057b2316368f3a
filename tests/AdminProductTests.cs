/*
 * Drives the admin product pages over HTTP: catalogs, their classes and custom fields, product
 * types, products with pictures, comments, orders and the static product pages. All tests share
 * one signed-in Web through SignedIn, so the admin login runs once per class run. The cookie
 * session is not used concurrently because xUnit runs a class's tests one after another. Catalogs
 * are added through their page, while classes and products go straight into the tables. Results
 * are checked through Db.Scalar and SiteFile. WithoutPictureFolders renames the product picture
 * folder around a post to make picture saving fail, and it always moves the folder back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static Web;

// Product catalogs, classes, fields, types, products, comments, orders and their static pages.
public class AdminProductTests
{
    /// <summary>
    /// The bytes posted under .jpg names for class icons, product pictures and the picture popup.
    /// </summary>
    static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xD9 };


    // One signed-in admin for the whole class (its tests run one after another): each sign-in reads a captcha.
    static readonly Lazy<Web> SignedIn = new Lazy<Web>(() => { var web = new Web(); web.AdminLogin(); return web; });
    /// <summary>
    /// The first call builds the Web and signs it in, and every later call returns that same
    /// instance.
    /// </summary>
    static Web Admin() => SignedIn.Value;

    // Adds a catalog through webcatalog.aspx (which also registers its 14 default product fields) and returns its id.
    static string AddCatalog(Web web, string name)
    {
        // The page is loaded first so the postback carries its form state.
        string page = web.Get("admin/webcatalog.aspx");
        string answer = web.Postback("admin/webcatalog.aspx", page, F("catalog_name", name, "catalog_order", "1", "Lt_content", "text"), "sub_button");
        Assert.Contains("Saved", answer);
        // The id is found by name, so callers pass Unique() names; a duplicate name would make the
        // lookup ambiguous.
        return Db.Scalar("select catalogid from Lt_catalog where catalog_name=@p0", name);
    }

    static string AddClass(string catalogid, string name, int parentid = 0)
    {
        // parentid defaults to 0, a top-level class; the test for nested classes posts a real
        // parent id through the page instead.
        Db.Exec("insert into Lt_catalog_class(catalogid,parentid,class_order,class_name) values(@p0,@p1,1,@p2)", int.Parse(catalogid), parentid, name);
        return Db.Scalar("select classid from Lt_catalog_class where class_name=@p0", name);
    }

    // Posts with the product picture folders gone, as when saving a picture fails.
    static string WithoutPictureFolders(Func<string> post)
    {
        // The folder is renamed to product.away, which must not already exist or Directory.Move
        // throws before the post runs.
        Directory.Move(SiteFile("product"), SiteFile("product.away"));
        try
        {
            return post();
        }
        finally
        {
            // Runs even when the post throws, so later tests find the picture folder in place.
            Directory.Move(SiteFile("product.away"), SiteFile("product"));
        }
    }

    static string AddProduct(string classid, string name)
    {
        // The next id is max + 1, which gives 1 on an empty table; it is read before the insert
        // and returned to the caller.
        string id = Db.Scalar("select coalesce(max(productid),0)+1 from Lt_products");
        // A product with an empty picture pair ('|') and no large images, enough for list, delete
        // and page-generation tests.
        Db.Exec("insert into Lt_products(productid,classid,product_name,product_pices,product_images) values(@p0,@p1,@p2,'|','')", int.Parse(id), int.Parse(classid), name);
        return id;
    }

    [Fact]
    public void AdminAddsEditsAndDeletesCatalogs()
    {
        // Adds two catalogs, edits one, then deletes it with a class, product and field row under
        // it. Everything under it must go while the other catalog stays.
        var web = Admin();
        string first = "cat" + Unique(), second = "cat" + Unique();
        string id = AddCatalog(web, first);
        AddCatalog(web, second);
        // A new catalog gets exactly 14 default field rows.
        Assert.Equal("14", Db.Scalar("select count(*) from Lt_catalog_colum where catalogid=@p0", int.Parse(id)));
        string page = web.Get("admin/webcatalog.aspx");
        Assert.Contains(first, page);
        Assert.Contains(second, page);

        page = web.Get($"admin/webcatalog.aspx?cd={id}&action=mdy");
        Assert.Contains($"value=\"{first}\"", page);
        Assert.Contains("Saved", web.Postback($"admin/webcatalog.aspx?cd={id}&action=mdy", page, F("catalog_name", first + "b", "catalog_order", "1", "Lt_content", "text"), "sub_button"));
        Assert.Equal(first + "b", Db.Scalar("select catalog_name from Lt_catalog where catalogid=@p0", int.Parse(id)));

        string classid = AddClass(id, "cls" + Unique());
        string productid = AddProduct(classid, "pro" + Unique());
        // A field value row for the product, to check that the cascade reaches Lt_productslist
        // too.
        Db.Exec("insert into Lt_productslist(colid,productid,colum_name,colum_data) values(1,@p0,'colour','red')", int.Parse(productid));
        // The delete answers with the refreshed list, without the deleted catalog and with the
        // other one still there.
        page = web.Get($"admin/webcatalog.aspx?cd={id}&action=del");
        Assert.DoesNotContain(first, page);
        Assert.Contains(second, page);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_catalog_colum where catalogid=@p0", int.Parse(id)));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_catalog_class where catalogid=@p0", int.Parse(id)));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_products where productid=@p0", int.Parse(productid)));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_productslist where productid=@p0", int.Parse(productid)));
    }

    [Fact]
    public void CatalogWithoutOrderIsNotSaved()
    {
        var web = Admin();
        string name = "cat" + Unique();
        string page = web.Get("admin/webcatalog.aspx");
        // An empty catalog_order makes the page answer "Not saved", and no row is written.
        Assert.Contains("Not saved", web.Postback("admin/webcatalog.aspx", page, F("catalog_name", name, "catalog_order", "", "Lt_content", ""), "sub_button"));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_catalog where catalog_name=@p0", name));
    }

    [Fact]
    public void AdminManagesACatalogsClassesWithTheirImages()
    {
        // Adds a class with an icon and a child under it, edits the parent with a PNG upload that
        // must be ignored, then deletes the parent. That removes the child and the icon file.
        var web = Admin();
        string catalogid = AddCatalog(web, "cat" + Unique());
        string url = "admin/setcatalog.aspx?catalogid=" + catalogid;
        string parent = "cls" + Unique(), child = "cls" + Unique();
        string page = web.Get(url);
        Assert.Contains("Saved", web.Postback(url, page, F("class_name", parent, "class_order", "1", "Lt_content", "about"), "sub_button",
            new Dictionary<string, (string, byte[])> { ["image1"] = ("icon.jpg", Jpeg)}));
        string parentid = Db.Scalar("select classid from Lt_catalog_class where class_name=@p0", parent);
        string icon = Db.Scalar("select class_image1 from Lt_catalog_class where classid=@p0", int.Parse(parentid));
        Assert.EndsWith(".jpg", icon);
        // The stored icon value is a bare file name under the ico folder.
        Assert.True(File.Exists(SiteFile("ico/" + icon)));

        page = web.Get(url);
        Assert.Contains(parent, page);
        web.Postback(url, page, F("parentid", parentid, "class_name", child, "class_order", "2", "Lt_content", ""), "sub_button");
        Assert.Equal(parentid, Db.Scalar("select parentid from Lt_catalog_class where class_name=@p0", child));

        page = web.Get($"{url}&cd={parentid}&action=mdy");
        Assert.Contains($"value=\"{parent}\"", page);
        // a picture that is not a gif or jpg is not taken, and the icon stays
        Assert.Contains("Saved", web.Postback($"{url}&cd={parentid}&action=mdy", page, F("parentid", "0", "class_name", parent + "b", "class_order", "1", "Lt_content", ""), "sub_button",
            new Dictionary<string, (string, byte[])> { ["image1"] = ("icon.png", Jpeg) }));
        Assert.Equal(parent + "b", Db.Scalar("select class_name from Lt_catalog_class where classid=@p0", int.Parse(parentid)));
        Assert.Equal(icon, Db.Scalar("select class_image1 from Lt_catalog_class where classid=@p0", int.Parse(parentid)));
        Assert.True(File.Exists(SiteFile("ico/" + icon)));

        page = web.Get($"{url}&cd={parentid}&action=del");
        Assert.DoesNotContain(child, page);
        // Both classes are gone: deleting the parent removes its child as well.
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_catalog_class where catalogid=@p0", int.Parse(catalogid)));
        Assert.False(File.Exists(SiteFile("ico/" + icon)));
    }

    [Fact]
    public void AdminManagesCustomProductFields()
    {
        var web = Admin();
        string catalogid = AddCatalog(web, "cat" + Unique());
        string field = "f" + Unique();
        string page = web.Get("admin/setcolum.aspx");
        // Adds a custom field to the new catalog through the form.
        Assert.Contains("Saved", web.Postback("admin/setcolum.aspx", page, F("catalogid", catalogid, "colum_text", "Colour", "colum_name", field, "colum_type", "varchar", "colum_order", "9", "colum_state", "1"), "sub_button"));
        // colum_isdef = 0 picks the added field rather than one of the catalog's default ones.
        string colid = Db.Scalar("select colid from Lt_catalog_colum where colum_name=@p0 and colum_isdef=0", field);
        Assert.Contains($"setcolum.aspx?cd={colid}&action=mdy", web.Get("admin/setcolum.aspx"));

        page = web.Get($"admin/setcolum.aspx?cd={colid}&action=mdy");
        Assert.Contains($"value=\"{field}\"", page);
        web.Postback($"admin/setcolum.aspx?cd={colid}&action=mdy", page, F("catalogid", catalogid, "colum_text", "Shade", "colum_name", field, "colum_type", "int", "colum_order", "9", "colum_state", "1"), "sub_button");
        // Both changed columns are joined with SQL string concatenation, so one read checks the
        // new text and the new type together.
        Assert.Equal("Shade int", Db.Scalar("select colum_text || ' ' || colum_type from Lt_catalog_colum where colid=@p0", int.Parse(colid)));

        Assert.Contains("Saved", web.Get($"admin/setcolum.aspx?cd={colid}&action=del"));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_catalog_colum where colid=@p0", int.Parse(colid)));
    }

    [Fact]
    public void AdminManagesProductTypes()
    {
        // Adds two types, edits the first, and deletes it. The delete answers with "Saved" instead
        // of a redirect.
        var web = Admin();
        string first = "type" + Unique(), second = "type" + Unique();
        foreach (string name in new[] { first, second })
        {
            string page = web.Get("admin/setptype.aspx");
            Assert.Contains("Saved", web.Postback("admin/setptype.aspx", page, F("product_type", name, "product_typeorder", "3"), "sub_button"));
        }
        string id = Db.Scalar("select ptypeid from Lt_product_type where product_type=@p0", first);
        string list = web.Get("admin/setptype.aspx");
        Assert.Contains(first, list);
        Assert.Contains(second, list);

        string edit = web.Get($"admin/setptype.aspx?cd={id}&action=mdy");
        web.Postback($"admin/setptype.aspx?cd={id}&action=mdy", edit, F("product_type", first + "b", "product_typeorder", "3"), "sub_button");
        Assert.Equal(first + "b", Db.Scalar("select product_type from Lt_product_type where ptypeid=@p0", int.Parse(id)));

        Assert.Contains("Saved", web.Get($"admin/setptype.aspx?cd={id}&action=del"));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_product_type where ptypeid=@p0", int.Parse(id)));
    }

    [Fact]
    public void ProductTypeWithoutOrderIsNotSaved()
    {
        var web = Admin();
        string name = "type" + Unique();
        string page = web.Get("admin/setptype.aspx");
        // As with catalogs, an empty order is refused and no row is stored.
        Assert.Contains("Not saved", web.Postback("admin/setptype.aspx", page, F("product_type", name, "product_typeorder", ""), "sub_button"));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_product_type where product_type=@p0", name));
    }

    [Fact]
    public void AdminBrowsesCatalogsClassesAndAClassesProductsPaged()
    {
        // Seeds a catalog, a class and sixteen products, checks that the browse pages link to
        // them, pages through the class's products, and opens the first product's keyword page.
        var web = Admin();
        string catalog = "cat" + Unique();
        string catalogid = AddCatalog(web, catalog);
        string classname = "cls" + Unique();
        string classid = AddClass(catalogid, classname);
        string firstProduct = null;
        for (int i = 0; i < 16; i++)
        {
            // Two-digit numbers give names pro00 to pro15; pro00 is added first.
            string id = AddProduct(classid, $"pro{i:00}-{classname}");
            // ??= keeps only the first id, the one for pro00.
            firstProduct ??= id;
        }

        Assert.Contains($"setcatalog.aspx?catalogid={catalogid}\"", web.Get("admin/catalogclass.aspx"));
        Assert.Contains($"classlist.aspx?catalogid={catalogid}&classid={classid}\"", web.Get("admin/catalogproduct.aspx"));

        string page = web.Get($"admin/classlist.aspx?catalogid={catalogid}&classid={classid}");
        // The newest product is on page 1 and the first one added is not, so sixteen products take
        // two pages here.
        Assert.Contains($"pro15-{classname}", page);
        Assert.DoesNotContain($"pro00-{classname}", page);
        // The page-2 link uses single-quoted hrefs. HtmlDecode turns its &amp; back into & before
        // it is requested.
        string next = Regex.Match(page, "<a href='([^']*page=2)'>").Groups[1].Value;
        page = web.Get("admin/" + WebUtility.HtmlDecode(next));
        Assert.Contains($"pro00-{classname}", page);

        page = web.Get("admin/pagekey.aspx?id=" + firstProduct);
        Assert.Contains($"pro00-{classname}", page);
        Assert.Contains("ProWords[0]", page);
    }

    [Fact]
    public void AdminAddsEditsAndDeletesAProductWithItsFieldsTypeAndPictures()
    {
        // Adds a product with a custom field, a type, a small picture and ticked large pictures,
        // first with picture saving made to fail. It then edits the product the same way and
        // deletes it, checking rows and picture files at each step.
        var web = Admin();
        string catalogid = AddCatalog(web, "cat" + Unique());
        string classid = AddClass(catalogid, "cls" + Unique());
        string field = "f" + Unique();
        Db.Exec("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(@p0,'Colour',@p1,'varchar',9,1,'',0)", int.Parse(catalogid), field);
        string[] types = new string[2];
        for (int i = 0; i < 2; i++)
        {
            // Each type id is max + 1, with orders -100 and -99; the product is added with the
            // second and edited to the first.
            types[i] = Db.Scalar("select coalesce(max(ptypeid),0)+1 from Lt_product_type");
            Db.Exec("insert into Lt_product_type(ptypeid,product_typeorder,product_type) values(@p0,@p1,@p2)", int.Parse(types[i]), -100 + i, "type" + Unique());
        }

        // the picture popup saves each large picture and hands its path back: three go with the new product, two with its edit,
        // and each time the admin unticks the last one
        string answer = null;
        var large = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            if (i > 0) System.Threading.Thread.Sleep(1100); // picture names are stamped to the second
            string popup = web.Get("admin/upload_image.aspx");
            // Each popup post saves one large picture and answers with its path in a script
            // variable, which the regex pulls out.
            answer = web.Postback("admin/upload_image.aspx", popup, F(), "Up_button", new Dictionary<string, (string, byte[])> { ["image"] = ("big.jpg", Jpeg) });
            large.Add(Regex.Match(answer, @"var p = '(/product/folder\d/\d+\.jpg)'").Groups[1].Value);
            Assert.True(File.Exists(SiteFile(large[i])), large[i]);
        }
        // The first two large pictures, the ones ticked when the product is added.
        string kept = large[0] + "," + large[1];

        string url = $"admin/proupload.aspx?catalogid={catalogid}&cd={classid}";
        string page = web.Get(url);
        // The add page must offer exactly two file inputs; the small picture goes in the first.
        var uploads = Regex.Matches(page, "type=\"file\" name=\"([^\"]+)\"");
        Assert.Equal(2, uploads.Count);
        string name = "pro" + Unique();
        var fields = F("ptypeid", types[1], "product_name", name, "product_no", "N1", "tags_title", "", "tags_keywords", "", "tags_description", "",
            "product_price1", "12", "product_price2", "10", "product_order", "1", field, "red", "Lt_content", "about",
            "product_last_large", kept + "," + large[2] + ",", "product_large", kept + ",");
        var pictures = new Dictionary<string, (string, byte[])> { [uploads[0].Groups[1].Value] = ("small.jpg", Jpeg) };
        // With the folder gone the picture cannot be saved, and no product row may be written.
        answer = WithoutPictureFolders(() => web.Postback(url, page, fields, "sub_button", pictures));   // a picture that can't be saved adds no product
        Assert.Contains("Product not added", answer);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_products where product_name=@p0", name));
        // A fresh page is loaded for the real post so it carries new form state.
        answer = web.Postback(url, web.Get(url), fields, "sub_button", pictures);
        Assert.Contains("Product added", answer);
        string id = Db.Scalar("select productid from Lt_products where product_name=@p0", name);
        Assert.Equal(types[1], Db.Scalar("select ptypeid from Lt_products where productid=@p0", int.Parse(id)));
        Assert.Equal(kept, Db.Scalar("select product_images from Lt_products where productid=@p0", int.Parse(id)));
        Assert.False(File.Exists(SiteFile(large[2])));
        // product_pices holds the small picture path before the '|', which must exist on disk.
        string small = Db.Scalar("select product_pices from Lt_products where productid=@p0", int.Parse(id)).Split('|')[0];
        Assert.True(File.Exists(SiteFile(small)), small);
        Assert.Equal("red", Db.Scalar("select colum_data from Lt_productslist where productid=@p0 and colum_name=@p1", int.Parse(id), field));

        // a field the catalog gets after the product was added has no input on the edit page
        Db.Exec("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(@p0,'Size',@p1,'varchar',10,1,'',0)", int.Parse(catalogid), field + "s");
        // The Size field added just above has no input on this page, so only the first custom
        // field is posted.
        url = $"admin/promodify.aspx?catalogid={catalogid}&id={id}";
        page = web.Get(url);
        Assert.Contains($"value=\"{name}\"", page);
        Assert.Contains($"value=\"red\"", page);
        uploads = Regex.Matches(page, "type=\"file\" name=\"([^\"]+)\"");
        // The edit posts large[3] and large[4] with only large[3] ticked, and a field value
        // holding a double quote.
        fields = F("ptypeid", types[0], "product_name", name + "b", "product_no", "N1", "tags_title", "", "tags_keywords", "", "tags_description", "",
            "product_price1", "12", "product_price2", "9", "product_order", "1", field, "5\" blue", "Lt_content", "about",
            "product_last_large", large[3] + "," + large[4] + ",", "product_large", large[3] + ",");
        pictures = new Dictionary<string, (string, byte[])> { [uploads[0].Groups[1].Value] = ("new.jpg", Jpeg) };
        // A failed picture save must leave the name unchanged.
        answer = WithoutPictureFolders(() => web.Postback(url, page, fields, "sub_button", pictures));   // nor does it save an edit
        Assert.Contains("Product not saved", answer);
        Assert.Equal(name, Db.Scalar("select product_name from Lt_products where productid=@p0", int.Parse(id)));
        System.Threading.Thread.Sleep(1100); // picture names are stamped to the second
        answer = web.Postback(url, web.Get(url), fields, "sub_button", pictures);
        Assert.Contains("Product saved", answer);
        Assert.Equal(name + "b", Db.Scalar("select product_name from Lt_products where productid=@p0", int.Parse(id)));
        Assert.Equal(types[0], Db.Scalar("select ptypeid from Lt_products where productid=@p0", int.Parse(id)));
        Assert.Equal("5\" blue", Db.Scalar("select colum_data from Lt_productslist where productid=@p0 and colum_name=@p1", int.Parse(id), field));
        Assert.Contains("value=\"5&quot; blue\"", web.Get(url));       // a quote stays inside the field
        // After the edit only large[3] is stored, replacing large[0] and large[1], whose files are
        // removed next.
        Assert.Equal(large[3], Db.Scalar("select product_images from Lt_products where productid=@p0", int.Parse(id)));   // the unticked one is not stored
        Assert.False(File.Exists(SiteFile(large[0])) || File.Exists(SiteFile(large[1])));
        // The old small picture is removed once the new one is saved.
        Assert.False(File.Exists(SiteFile(small)));
        small = Db.Scalar("select product_pices from Lt_products where productid=@p0", int.Parse(id));
        Assert.True(File.Exists(SiteFile(small)), small);
        // A separate, signed-out Web reads the product's public page.
        string shown = new Web().Get("publish/product.aspx?id=" + id);   // its public page
        Assert.Contains(name + "b", shown);
        Assert.Contains("blue", shown);

        // Deleting the product redirects to its class list and removes its field rows, small
        // picture and stored large picture.
        web.Get($"admin/delproduct.aspx?id={id}&catalogid={catalogid}&classid={classid}");
        Assert.Equal($"/admin/classlist.aspx?catalogid={catalogid}&classid={classid}", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_products where productid=@p0", int.Parse(id)));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_productslist where productid=@p0", int.Parse(id)));
        Assert.False(File.Exists(SiteFile(small)));
        Assert.False(File.Exists(SiteFile(large[3])));
    }

    [Fact]
    public void AdminReadsAProductsCommentsAndDeletesOne()
    {
        var web = Admin();
        string catalogid = AddCatalog(web, "cat" + Unique());
        string classid = AddClass(catalogid, "cls" + Unique());
        string id = AddProduct(classid, "pro" + Unique());
        string keep = "c" + Unique(), drop = "c" + Unique();
        foreach (string c in new[] { keep, drop })
            Db.Exec("insert into Lt_product_comments(productid,username,contact,comments,comments_time) values(@p0,'ann','ann@example.org',@p1,'2024-01-01')", int.Parse(id), c);
        string url = $"admin/replylist.aspx?id={id}&catalogid={catalogid}&classid={classid}";
        string page = web.Get(url);
        Assert.Contains(keep, page);
        Assert.Contains(drop, page);

        string dropid = Db.Scalar("select id from Lt_product_comments where comments=@p0", drop);
        // The "&" after the id keeps the match off a comment whose id starts with the same digits,
        // such as 4 against 42.
        string link = Regex.Match(page, $"reply_delete\\.aspx\\?id={dropid}&[^\"]*").Value;
        web.Get("admin/" + WebUtility.HtmlDecode(link));
        // Deleting a comment redirects back to the product's comment list, the same URL with a
        // leading slash.
        Assert.Equal("/" + url, web.Location);
        page = web.Get(url);
        Assert.Contains(keep, page);
        Assert.DoesNotContain(drop, page);
    }

    // The files come from the publish pages.
    [Fact]
    public void AdminGeneratesTheStaticProductPages()
    {
        var web = Admin();
        string catalogid = AddCatalog(web, "cat" + Unique());
        string classid = AddClass(catalogid, "cls" + Unique());
        string name = "pro" + Unique();
        string id = AddProduct(classid, name);
        AddProduct(classid, "pro" + Unique());
        // The four files are deleted first, so their later presence can only come from these
        // generators.
        foreach (string f in new[] { $"html/product_{id}.html", "html/products_1.html", $"html/catalog_{catalogid}_1.html", $"html/class_{classid}_1.html" })
            File.Delete(SiteFile(f));

        Assert.Contains("success", web.Get("admin/mkproduct.aspx"));
        Assert.Contains("success", web.Get("admin/mkproductpage.aspx"));
        foreach (var (f, from) in new[] { ($"html/product_{id}.html", "product"), ("html/products_1.html", "products"), ($"html/catalog_{catalogid}_1.html", "catalog"), ($"html/class_{classid}_1.html", "class") })
            Assert.True((File.Exists(SiteFile(f)) && File.ReadAllText(SiteFile(f)).Contains(name)) != SentAway("publish/" + from + ".aspx"), f);
    }

    [Fact]
    public void AdminListsOpensAndDeletesOrders()
    {
        var web = Admin();
        string first = "buyer" + Unique(), second = "buyer" + Unique();
        foreach (string buyer in new[] { first, second })
            Db.Exec("insert into Lt_orders_data(sessionid,total_price,userid,user_name,user_telephone,user_address,user_email,order_time,delid) values(@p0,25,0,@p1,'555','1 Main St','b@example.org','2099-01-01',0)", DateTime.Now.Ticks, buyer);
        string id = Db.Scalar("select orderid from Lt_orders_data where user_name=@p0", first);

        string page = web.Get("admin/orderslist.aspx");
        // userid 0 is linked as user.aspx?id=0 under the buyer's name.
        Assert.Contains($"<a href=\"user.aspx?id=0\">{first}</a>", page);   // the customer's member page
        Assert.Contains(second, page);

        page = web.Get("admin/orderview.aspx?id=" + id);
        Assert.Contains("1 Main St", page);
        // Button1 on the order view redirects back to the order list.
        web.Postback("admin/orderview.aspx?id=" + id, page, F(), "Button1");
        Assert.Equal("/admin/orderslist.aspx", web.Location);

        // The delete link is taken from the list and redirects back to it.
        web.Get(Href(web.Get("admin/orderslist.aspx"), $"doinfo.aspx?id={id}&action=delorder"));
        Assert.Equal("/admin/orderslist.aspx", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_orders_data where orderid=@p0", int.Parse(id)));
    }

    [Fact]
    public void OrderPagesCountOnlyListedOrdersAndAPagePastTheEndGoesBackToTheList()
    {
        var web = Admin();
        for (int i = 0; i < 15; i++)
            Db.Exec("insert into Lt_orders_data(sessionid,total_price,userid,user_name,delid) values(1,1,0,'gone',1)");
        // Pages are counted as a ceiling over the listed orders at 15 per page: 16 listed orders
        // give (16 + 14) / 15 = 2, so page 3 is past the end.
        int pages = (int.Parse(Db.Scalar("select count(*) from Lt_orders_data where delid=0")) + 14) / 15;
        // Asking for one page past the last sends the admin back to the plain order list.
        web.Get($"admin/orderslist.aspx?page={pages + 1}");
        Assert.Equal("/admin/orderslist.aspx", web.Location);
    }
}
