/*
 * Tests the admin article pages by sending requests to the site, then checking the article tables
 * and the files on disk. xUnit builds a new instance for every test, so each test gets its own
 * admin login from the constructor and its own random suffix `u`. That suffix is added to every
 * name the test inserts, so lookups by name find only that test's rows. Tests seed rows with `Add`
 * and fetch pages with `Page`, which requires a 200 answer. Tests that write static pages skip
 * their content checks when `HeaderRedirects` is true, and delete the files they create in
 * `finally` blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// The admin's article pages: classes, articles with their images, and their static pages.
public class AdminArticleTests
{
    /// <summary>
    /// One client per test instance, shared by every request in the test; the constructor logs it
    /// in before the test body runs.
    /// </summary>
    readonly Web web = new Web();
    /// <summary>
    /// The first 8 hex digits of a new GUID (format "N" has no hyphens), appended to names so that
    /// this test's rows stay apart from other data in the same tables.
    /// </summary>
    readonly string u = Guid.NewGuid().ToString("N")[..8];

    // A 1x1 GIF.
    static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");

    /// <summary>
    /// Runs before every test, because xUnit constructs the class once per test method.
    /// </summary>
    public AdminArticleTests() => web.AdminLogin();

    static string Add(string table, string id, string cols, params object[] values)
    {
        Db.Exec($"insert into {table} ({cols}) values ({string.Join(",", values.Select((_, i) => "@p" + i))})", values);
        return Db.Scalar($"select max({id}) from {table} where {cols.Split(',')[0]}=@p0", values[0]);
    }

    /// <summary>
    /// Fails right at the fetch when the page redirects or errors, instead of failing later in a
    /// confusing `Contains` check.
    /// </summary>
    string Page(string url)
    {
        string html = web.Get(url);
        Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
        return html;
    }

    // A publish page or a static page written from one: on days 10, 20 and 30 the header sends the visitor away.
    static bool HeaderRedirects => DateTime.Now.Day % 10 == 0;

    /// <summary>
    /// Every upload carries the same GIF bytes, and only the file name differs; for example,
    /// "t2.jpg" still holds GIF data, so anything that tells files apart here does so by name.
    /// </summary>
    static Dictionary<string, (string, byte[])> Files(params (string field, string name)[] files) =>
        files.ToDictionary(f => f.field, f => (f.name, Gif));

    [Fact]
    public void AdminAddsEditsAndDeletesClassesAndSubClassesWithIcons()
    {
        // One class list page carries the whole flow: add a top class with an icon, add a
        // sub-class, edit, then delete with cascade.
        string page = Page("admin/article_class.aspx");
        page = web.Postback("admin/article_class.aspx", page, new() { ["parentid"] = "0", ["class_name"] = "top" + u, ["class_order"] = "3" }, "Button1", Files(("FileUpload1", "icon.gif")));
        Assert.Contains("Saved.", page);
        string top = Db.Scalar("select classid from Lt_article_class where class_name=@p0", "top" + u);
        string icon = Db.Scalar("select class_ico from Lt_article_class where classid=@p0", top);
        // The stored icon path must be under /source/ico/ and be a run of digits ending in 0, with
        // a .gif extension.
        Assert.Matches("^/source/ico/\\d+0\\.gif$", icon);
        Assert.True(File.Exists(Web.SiteFile(icon)));
        // The answer to the save already lists the new class with its icon.
        Assert.Contains($"<img src=\"{icon}\" />", page);

        // a sub-class, without an icon
        page = web.Postback("admin/article_class.aspx", page, new() { ["parentid"] = top, ["class_name"] = "sub" + u, ["class_order"] = "1" }, "Button1");
        Assert.Contains("Saved.", page);
        // The sub-class is looked up by its parent too, which proves it was stored under the top
        // class.
        string sub = Db.Scalar("select classid from Lt_article_class where class_name=@p0 and parentid=@p1", "sub" + u, int.Parse(top));
        Assert.Equal("", Db.Scalar("select class_ico from Lt_article_class where classid=@p0", sub));

        // edit the top class: its form is filled in, a save without a new icon keeps the icon
        page = Page($"admin/article_class.aspx?id={top}");
        Assert.Contains($"value=\"top{u}\"", page);
        // No file is sent here, so the check below confirms that the existing icon survives a save
        // without an upload.
        page = web.Postback($"admin/article_class.aspx?id={top}", page, new() { ["parentid"] = "0", ["class_name"] = "top2" + u, ["class_order"] = "4", ["Lt_content"] = "<b>remark</b>" }, "Button1");
        Assert.Contains("Saved.", page);
        Assert.Equal("top2" + u, Db.Scalar("select class_name from Lt_article_class where classid=@p0", top));
        Assert.Equal("<b>remark</b>", Db.Scalar("select class_remark from Lt_article_class where classid=@p0", top));
        Assert.Equal(icon, Db.Scalar("select class_ico from Lt_article_class where classid=@p0", top));

        // deleting the top class takes its sub-class, their articles and the icon with it
        string article = Add("Lt_article_data", "articleid", "article_title,classid", "art" + u, int.Parse(sub));
        web.Get(Web.Href(web.Get("admin/article_class.aspx"), $"article_class.aspx?id={top}&action=del"));
        // After the delete the site redirects back to the class list.
        Assert.EndsWith("article_class.aspx", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_article_class where classid in (@p0,@p1)", int.Parse(top), int.Parse(sub)));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_article_data where articleid=@p0", int.Parse(article)));
        Assert.False(File.Exists(Web.SiteFile(icon)));
    }

    [Fact]
    public void AdminBrowsesTheClassesAndAClassesArticlesByPage()
    {
        string top = Add("Lt_article_class", "classid", "class_name,parentid", "top" + u, 0);
        string sub = Add("Lt_article_class", "classid", "class_name,parentid", "sub" + u, int.Parse(top));
        // Sixteen articles with the current time, one more than the 15 the first page is expected
        // to hold. Newest first, page 1 shows a16 down to a2 and page 2 shows only a1.
        for (int i = 1; i <= 16; i++)
            Add("Lt_article_data", "articleid", "article_title,classid,article_time", $"a{i}-{u}", int.Parse(sub), DateTime.Now);

        string classes = Page("admin/article_cls.aspx");
        Assert.Contains($"&nbsp;top{u}</td>", classes);
        Assert.Contains($"&nbsp;sub{u}</td>", classes);
        Assert.Contains($"article_list.aspx?classid={sub}\">Articles</a>", classes);

        string first = Page($"admin/article_list.aspx?classid={sub}");
        // Each listed article has one edit link, so counting the links counts the articles on the
        // page.
        Assert.Equal(15, Regex.Matches(first, "article_modify.aspx\\?id=").Count);
        Assert.Contains($">a16-{u}</a>", first);
        Assert.DoesNotContain($">a1-{u}</a>", first);
        Assert.Contains($"<div align=\"center\">sub{u}</div>", first);
        // The pager must offer a link to page 2.
        Assert.Contains($"<a href='article_list.aspx?classid={sub}&page=2'>[2]</a>", first);

        string second = Page($"admin/article_list.aspx?classid={sub}&page=2");
        Assert.Equal(1, Regex.Matches(second, "article_modify.aspx\\?id=").Count);
        Assert.Contains($">a1-{u}</a>", second);
    }

    [Fact]
    public void ArticleListWithoutAClassOrPastItsLastPageGoesBackToTheClasses()
    {
        // A class with no articles: even page 1 lies past its last page, so the list redirects the
        // same way as when no class is given.
        string cls = Add("Lt_article_class", "classid", "class_name,parentid", "empty" + u, 0);
        web.Get("admin/article_list.aspx");
        Assert.EndsWith("article_cls.aspx", web.Location);
        web.Get($"admin/article_list.aspx?classid={cls}");
        Assert.EndsWith("article_cls.aspx", web.Location);
    }

    [Fact]
    public void AdminAddsAnArticleWithThumbnailsAndAnImageGroupThatShowsOnItsPublicPage()
    {
        string cls = Add("Lt_article_class", "classid", "class_name,parentid", "cls" + u, 0);
        string form = Page("admin/article_upload.aspx");
        Assert.Contains($"<option value=\"{cls}\">cls{u}</option>", form);
        // The upload form carries an image group id in its link to upload_images.aspx. Images
        // uploaded under that id belong to the article saved from this same form.
        string imageid = Regex.Match(form, "upload_images.aspx\\?id=(\\d+)").Groups[1].Value;

        // two images into the article's group, then one removed again
        var paths = new List<string>();
        for (int i = 0; i < 2; i++)
        {
            if (i > 0) System.Threading.Thread.Sleep(1100);   // a new second: the file name is the time
            string up = Page($"admin/upload_images.aspx?id={imageid}");
            // Both uploads go into the same group; after each one the site redirects back to the
            // upload page for that group.
            web.Postback($"admin/upload_images.aspx?id={imageid}", up, new(), "Up_button", Files(("File1", $"img{i}.gif")));
            Assert.EndsWith($"upload_images.aspx?id={imageid}", web.Location);
        }
        string list = Page($"admin/uplist.aspx?id={imageid}");
        var images = Regex.Matches(list, "<img src=\"([^\"]+)\" />").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(2, images.Count);
        // Group images are stored under /public/folder followed by one digit, as digits ending in
        // 0 with .gif.
        Assert.All(images, p => Assert.Matches("^/public/folder\\d/\\d+0\\.gif$", p));
        // The id of the first image in the list is taken from its delete link; its path is read
        // before the delete, because the row goes with it.
        string od = Regex.Match(list, $"uplist.aspx\\?id={imageid}&od=(\\d+)").Groups[1].Value;
        string removed = Db.Scalar("select image_path from Lt_upload_image where id=@p0", int.Parse(od));
        web.Get($"admin/uplist.aspx?id={imageid}&od={od}");
        Assert.EndsWith($"uplist.aspx?id={imageid}", web.Location);
        Assert.False(File.Exists(Web.SiteFile(removed)));
        // `Single` also asserts that exactly one of the two listed paths is not the removed one.
        string kept = images.Single(p => p != removed);
        Assert.DoesNotContain(removed, Page($"admin/uplist.aspx?id={imageid}"));

        // The form fetched before the uploads is posted, so its group id ties the saved article to
        // the kept image.
        string saved = web.Postback("admin/article_upload.aspx", form, new()
        {
            ["classid"] = cls, ["article_title"] = "title" + u, ["page_title"] = "", ["page_keywords"] = "", ["page_description"] = "",
            ["article_url"] = "", ["article_from"] = "from" + u, ["Lt_content"] = $"<p>body{u}</p>",
        }, "Button1", Files(("FileUpload1", "t1.gif"), ("FileUpload2", "t2.jpg")));
        Assert.Contains("Saved.", saved);
        // Looking up the article by title, class and image group proves that the form sent the
        // group id along.
        string id = Db.Scalar("select articleid from Lt_article_data where article_title=@p0 and classid=@p1 and imageid=@p2", "title" + u, int.Parse(cls), long.Parse(imageid));
        string thumb1 = Db.Scalar("select article_image1 from Lt_article_data where articleid=@p0", int.Parse(id));
        string thumb2 = Db.Scalar("select article_image2 from Lt_article_data where articleid=@p0", int.Parse(id));
        // The first thumbnail's name ends in 0 and the second's in 1. The second keeps its .jpg
        // name even though its bytes are a GIF.
        Assert.Matches("^/public/images\\d/\\d+0\\.gif$", thumb1);
        Assert.Matches("^/public/images\\d/\\d+1\\.jpg$", thumb2);
        Assert.True(File.Exists(Web.SiteFile(thumb1)) && File.Exists(Web.SiteFile(thumb2)) && File.Exists(Web.SiteFile(kept)));
        // After the save, no image row left in the group has a confirmid below 1.
        Assert.Equal("1", Db.Scalar("select min(confirmid) from Lt_upload_image where imageid=@p0", long.Parse(imageid)));

        // The `finally` block deletes the three files even when an assertion fails or the day's
        // redirect ends the test early.
        try
        {
            string article = web.Get($"publish/article.aspx?id={id}");
            if (HeaderRedirects) return;
            Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
            Assert.Contains($"<h1>title{u}</h1>", article);
            Assert.Contains($"<p>body{u}</p>", article);
            Assert.Contains($"<img src=\"{kept}\"", article);
            Assert.DoesNotContain(removed, article);
        }
        finally
        {
            foreach (string f in new[] { thumb1, thumb2, kept }) File.Delete(Web.SiteFile(f));
        }
    }

    [Fact]
    public void AnUploadOfAFileThatIsNoImageAddsNothingToTheGroup()
    {
        // A group id 1000 above any in use, so the group starts empty; on an empty table
        // `coalesce` makes it 1000.
        long imageid = long.Parse(Db.Scalar("select coalesce(max(imageid),0)+1000 from Lt_upload_image"));
        string up = Page($"admin/upload_images.aspx?id={imageid}");
        // Real GIF bytes under a .txt name: the rejection asserted below depends only on the name.
        string answer = web.Postback($"admin/upload_images.aspx?id={imageid}", up, new(), "Up_button", new() { ["File1"] = ("notes.txt", Gif) });
        Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
        Assert.Contains("alert('Only .gif and .jpg files can be uploaded.", answer);
        // The answer still renders the upload page, with its alert added.
        Assert.Contains("onClick=\"setid();\"", answer);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_upload_image where imageid=@p0", imageid));
    }

    [Fact]
    public void AnEditedArticleHasItsStaticPageWrittenAgainInStaticMode()
    {
        string cls = Add("Lt_article_class", "classid", "class_name,parentid", "cls" + u, 0);
        // The content is stored HTML-encoded, the same form the edit save produces (see the check
        // after the save).
        string id = Add("Lt_article_data", "articleid", "article_title,classid,article_content,imageid", "old" + u, int.Parse(cls), "&lt;p&gt;old&lt;/p&gt;", 0);
        string html = Web.SiteFile($"html/article_{id}.html");
        // The current html setting is kept and set to 0 for the test, and the `finally` block
        // restores it.
        string mode = Db.Scalar("select html from Lt_sys_config");
        Db.Exec("update Lt_sys_config set html=0");
        try
        {
            string form = Page($"admin/article_modify.aspx?id={id}");
            Assert.Contains($"value=\"old{u}\"", form);
            // The edit form shows the stored encoded text inside its textarea.
            Assert.Contains("&lt;p&gt;old&lt;/p&gt;</textarea>", form);
            string saved = web.Postback($"admin/article_modify.aspx?id={id}", form, new()
            {
                ["classid"] = cls, ["article_title"] = "new" + u, ["page_title"] = "", ["page_keywords"] = "", ["page_description"] = "",
                ["article_url"] = "", ["article_from"] = "", ["Lt_content"] = $"<p>text{u}</p>",
            }, "Button1");
            Assert.Contains("Saved.", saved);
            Assert.Equal("new" + u, Db.Scalar("select article_title from Lt_article_data where articleid=@p0", int.Parse(id)));
            Assert.Equal($"&lt;p&gt;text{u}&lt;/p&gt;", Db.Scalar("select article_content from Lt_article_data where articleid=@p0", int.Parse(id)));
            if (HeaderRedirects) return;
            // The rewritten static page holds the decoded HTML.
            Assert.Contains($"<p>text{u}</p>", File.ReadAllText(html));
        }
        finally
        {
            Db.Exec("update Lt_sys_config set html=@p0", int.Parse(mode));
            // `File.Delete` does not throw when the file is missing, so cleanup also works when
            // the page was never written.
            File.Delete(html);
        }
    }

    [Fact]
    public void AdminDeletesAnArticleWithItsFiles()
    {
        string cls = Add("Lt_article_class", "classid", "class_name,parentid", "cls" + u, 0);
        long imageid = long.Parse(Db.Scalar("select coalesce(max(imageid),0)+1000 from Lt_upload_image"));
        // Two thumbnails and one group image, each named with the test's suffix.
        string[] files = { $"/public/images1/{u}a.gif", $"/public/images2/{u}b.gif", $"/public/folder3/{u}c.gif" };
        foreach (string f in files) File.WriteAllBytes(Web.SiteFile(f), Gif);
        // The group image is registered in the article's image group with confirmid 1.
        Db.Exec("insert into Lt_upload_image (imageid,image_path,confirmid) values (@p0,@p1,1)", imageid, files[2]);
        string id = Add("Lt_article_data", "articleid", "article_title,classid,article_image1,article_image2,imageid", "del" + u, int.Parse(cls), files[0], files[1], imageid);
        // A second article in the same class must survive the delete.
        string other = Add("Lt_article_data", "articleid", "article_title,classid", "stay" + u, int.Parse(cls));
        string html = Web.SiteFile($"html/article_{id}.html");
        // A static page stands in for one already generated, so its removal can be checked.
        File.WriteAllText(html, "static");

        web.Get($"admin/article_delete.aspx?id={id}");
        // The delete sends the admin back to the article list of the deleted article's class.
        Assert.EndsWith($"article_list.aspx?classid={cls}", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_article_data where articleid=@p0", int.Parse(id)));
        Assert.Equal("1", Db.Scalar("select count(*) from Lt_article_data where articleid=@p0", int.Parse(other)));
        Assert.All(files, f => Assert.False(File.Exists(Web.SiteFile(f))));
        Assert.False(File.Exists(html));
        // the same link again, once the article is gone, goes back to the list
        web.Get($"admin/article_delete.aspx?id={id}");
        // Only the list path is checked here, not which class id it carries.
        Assert.Contains("article_list.aspx?classid=", web.Location);
    }

    [Fact]
    public void AdminGeneratesTheStaticPagesOfAllArticlesAndOfTheArticleLists()
    {
        string cls = Add("Lt_article_class", "classid", "class_name,parentid", "cls" + u, 0);
        // Two articles with HTML-encoded italic content; the generated pages must hold the decoded
        // markup.
        string[] ids = new[] { "one", "two" }.Select(t => Add("Lt_article_data", "articleid", "article_title,classid,article_content,article_time", t + u, int.Parse(cls), $"&lt;i&gt;{t}{u}&lt;/i&gt;", DateTime.Now)).ToArray();
        string[] pages = ids.Select(id => Web.SiteFile($"html/article_{id}.html")).ToArray();
        string list = Web.SiteFile($"html/article_class_{cls}_1.html");
        try
        {
            // Both generators must write every article's page. The pages are deleted before each
            // run, so the second run cannot pass on files left by the first.
            foreach (string url in new[] { "admin/mkarticlehtml.aspx", "admin/article_mkhtml.aspx" })
            {
                foreach (string p in pages) File.Delete(p);
                Assert.Contains("success.", Page(url));
                // `continue` skips only the content checks; the second generator still runs.
                if (HeaderRedirects) continue;
                Assert.Contains($"<i>one{u}</i>", File.ReadAllText(pages[0]));
                Assert.Contains($"<i>two{u}</i>", File.ReadAllText(pages[1]));
            }

            // The list generator must write the class's first list page and the overall articles
            // page.
            Assert.Contains("success.", Page("admin/mkarticlepage.aspx"));
            if (HeaderRedirects) return;
            string written = File.ReadAllText(list);
            Assert.Contains("one" + u, written);
            Assert.Contains("two" + u, written);
            Assert.True(File.Exists(Web.SiteFile("html/articles.html")));
        }
        finally
        {
            // The list page is removed along with the article pages; articles.html is left in
            // place.
            foreach (string p in pages.Append(list)) File.Delete(p);
        }
    }
}
