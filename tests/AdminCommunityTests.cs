/*
 * Drives the admin community pages over HTTP: the forum, guestbook, members, code requests,
 * keyword links, link and ad pages, and the static-page generators. Each test signs in through
 * Admin() and moves through pages with Get and Postback. It then checks the database through
 * Db.Scalar and the site's files through SiteFile. Rows are seeded either straight into the tables
 * with Db.Exec or through the pages' own forms, and names carry a Unique() suffix so lookups by
 * name find this test's rows. Front loads a public page as a separate anonymous Web, and tests
 * skip their front-page checks when it returns null. The Theory tests run the same steps against
 * two tables whose pages share one layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static Web;

// Admin forum, guestbook, members, requests, links, ads and the static-page generators.
public class AdminCommunityTests
{
    /// <summary>
    /// The default bytes File1 uploads when a test passes none; the upload pages only need some
    /// file content under an image name.
    /// </summary>
    static readonly byte[] Gif = { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61, 1, 0, 1, 0, 0, 0, 0, 0x3B };

    // The page's form as the browser posts it: its text boxes as shown, with the given changes.
    static Dictionary<string, string> Form(string html, params string[] kv)
    {
        // Starts from what the page shows, so fields a test does not name are posted back
        // unchanged, as they are when an edit only touches one box.
        var d = new Dictionary<string, string>();
        // Only double-quoted type="text" inputs are read; a tag without a name gives the key "",
        // one without a value gives "", and when two boxes share a name the later one wins. Values
        // are HTML-decoded, so a shown "5&quot; blue" is posted as 5" blue.
        foreach (Match m in Regex.Matches(html, "<input [^>]*type=\"text\"[^>]*>"))
            d[Regex.Match(m.Value, "name=\"([^\"]+)\"").Groups[1].Value] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        // The changes are written after the scraped values, and the indexer replaces an existing
        // key, so a named change always wins over what the page shows.
        foreach (var f in F(kv)) d[f.Key] = f.Value;
        return d;
    }

    /// <summary>
    /// Builds the upload map keyed by "FileUpload1", the file control these admin pages post. The
    /// data falls back to Gif when the caller passes null.
    /// </summary>
    static Dictionary<string, (string, byte[])> File1(string name, byte[] data = null) =>
        new() { ["FileUpload1"] = (name, data ?? Gif) };

    // A front page, or null where its header sends the visitor away (days 10, 20 and 30).
    static string Front(string url)
    {
        // A fresh Web carries no admin sign-in, so the page is fetched as an ordinary visitor
        // would see it.
        var visitor = new Web();
        string page = visitor.Get(url);
        // When SentAway reports a redirect for this url, the test still checks that the answer
        // really was a redirect. It then returns null so the caller skips its front-page asserts.
        if (!SentAway(url)) return page;
        Assert.Equal(HttpStatusCode.Redirect, visitor.Last.StatusCode);
        return null;
    }

    /// <summary>
    /// Adds a top class and a subclass through the form, checks both list pages, then deletes the
    /// top class. The subclass and its topics must go with it.
    /// </summary>
    [Fact]
    public void AdminAddsForumClassesBrowsesThemAndDeletesOne()
    {
        var web = Admin();
        string top = "Forum" + Unique(), sub = "Sub" + Unique();
        string page = web.Get("admin/bbs_class.aspx");
        // parentid 0 posts a top-level class.
        string answer = web.Postback("admin/bbs_class.aspx", page, F("parentid", "0", "class_name", top, "class_order", "2", "Lt_content", "about"), "Button1");
        Assert.Contains("Saved.", answer);
        // The form does not hand back the new id, so it is read by the unique name.
        string topId = Db.Scalar("select classid from Lt_bbs_class where class_name=@p0", top);
        // The next post is built from the answer page rather than a fresh load, so it carries that
        // page's form state.
        answer = web.Postback("admin/bbs_class.aspx", answer, F("parentid", topId, "class_name", sub, "class_order", "1"), "Button1");
        Assert.Contains(sub, answer);
        // Filtering on parentid proves the subclass was stored under the new top class and not at
        // the top level.
        string subId = Db.Scalar("select classid from Lt_bbs_class where class_name=@p0 and parentid=@p1", sub, int.Parse(topId));

        string list = web.Get("admin/bbs_cls.aspx");
        Assert.Contains(top, list);
        Assert.Contains("bbs_list.aspx?classid=" + subId, list);

        // The topic is seeded straight into the subclass, two levels below the class that gets
        // deleted, so the cascade has something to remove.
        Db.Exec("insert into Lt_bbs_data(classid,bbs_title) values(@p0,@p1)", int.Parse(subId), "T" + sub);
        // The delete link is taken from the class page itself; the page answers with a redirect
        // back to bbs_class.aspx.
        web.Get(Href(web.Get("admin/bbs_class.aspx"), "bbs_class.aspx?id=" + topId + "&action=del"));
        Assert.EndsWith("bbs_class.aspx", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_bbs_class where classid in (@p0,@p1)", int.Parse(topId), int.Parse(subId)));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_bbs_data where bbs_title=@p0", "T" + sub));
    }

    /// <summary>
    /// Seeds a forum with two topics and two replies on the first. It deletes one reply, then the
    /// first topic, and checks that its replies and its attached file go while the other topic
    /// stays.
    /// </summary>
    [Fact]
    public void AdminListsTopicsAndRepliesAndDeletesThem()
    {
        var web = Admin();
        string name = "Forum" + Unique();
        Db.Exec("insert into Lt_bbs_class(class_name) values(@p0)", name);
        int cls = int.Parse(Db.Scalar("select classid from Lt_bbs_class where class_name=@p0", name));
        // Parameters are positional: @p0 is the class id and is used by both rows, @p1 and @p2 are
        // the titles, and @p3 is the file path on the first topic only.
        Db.Exec("insert into Lt_bbs_data(classid,bbs_title,user_name,bbs_file) values(@p0,@p1,'ann',@p3),(@p0,@p2,'bob','')", cls, "First" + name, "Second" + name, "/temp/files/" + name + ".zip");
        File.WriteAllText(SiteFile("temp/files/" + name + ".zip"), "zip");   // the file the topic was posted with
        int t1 = int.Parse(Db.Scalar("select bbsid from Lt_bbs_data where bbs_title=@p0", "First" + name));
        Db.Exec("insert into Lt_bbs_comments(bbsid,user_name,comments) values(@p0,'cy',@p1),(@p0,'di',@p2)", t1, "R1" + name, "R2" + name);

        string topics = web.Get(Href(web.Get("admin/bbs_cls.aspx"), "bbs_list.aspx?classid=" + cls));
        Assert.Contains("First" + name, topics);
        Assert.Contains("Second" + name, topics);

        string replies = web.Get(Href(topics, "bbs_replys.aspx?id=" + t1));
        Assert.Contains("R1" + name, replies);
        Assert.Contains("R2" + name, replies);
        // Follows the first reply-delete link on the page, so exactly one of the two replies goes
        // and the count drops from 2 to 1.
        web.Get(Href(replies, "action=delbbsrply"));
        Assert.EndsWith("bbs_replys.aspx?id=" + t1, web.Location);
        Assert.Equal("1", Db.Scalar("select count(*) from Lt_bbs_comments where bbsid=@p0", t1));

        // The trailing "&" keeps the match off a longer id that merely starts with the same
        // digits; with t1 = 12, for example, it cannot pick the link for topic 123.
        web.Get(Href(topics, "doinfo.aspx?id=" + t1 + "&"));
        Assert.EndsWith("bbs_list.aspx?classid=" + cls, web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_bbs_comments where bbsid=@p0", t1));
        Assert.Equal("Second" + name, Db.Scalar("select bbs_title from Lt_bbs_data where classid=@p0", cls));
        // Deleting the topic also removes the file written for it above.
        Assert.False(File.Exists(SiteFile("temp/files/" + name + ".zip")));
    }

    /// <summary>
    /// Seeds one message with a file and fifteen newer ones, pages the guestbook, reads the oldest
    /// message, deletes it from its view page, then deletes one more from the list.
    /// </summary>
    [Fact]
    public void AdminPagesGuestbookReadsAMessageAndDeletesIt()
    {
        var web = Admin();
        string u = Unique();
        File.WriteAllText(SiteFile("public/files/" + u + ".txt"), "x");
        // say_file holds only a bare file name; the view is expected to show it under
        // /public/files/.
        Db.Exec("insert into Lt_user_say(say_title,say_user,say_file) values(@p0,'ann',@p1)", "Oldest" + u, u + ".txt");
        // The fifteen later rows push the oldest message off the first page, which the page-2
        // asserts rely on.
        for (int i = 0; i < 15; i++) Db.Exec("insert into Lt_user_say(say_title,say_user) values(@p0,'bob')", "Say" + i + u);
        int oldest = int.Parse(Db.Scalar("select id from Lt_user_say where say_title=@p0", "Oldest" + u));

        string first = web.Get("admin/guestwords.aspx");
        Assert.Contains("Say14" + u, first);
        Assert.DoesNotContain("Oldest" + u, first);
        string second = web.Get(Href(first, "page=2"));
        Assert.Contains("Oldest" + u, second);

        string view = web.Get(Href(second, "wordview.aspx?id=" + oldest));
        Assert.Contains("Oldest" + u, view);
        Assert.Contains("/public/files/" + u + ".txt", view);
        // Button1 on the view page deletes the message and its file, then redirects to the list.
        web.Postback("admin/wordview.aspx?id=" + oldest, view, F(), "Button1");
        Assert.EndsWith("guestwords.aspx", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_user_say where id=@p0", oldest));
        Assert.False(File.Exists(SiteFile("public/files/" + u + ".txt")));

        // Follows the first delete link on the list, which removes one of the fifteen "Say" rows,
        // leaving 14.
        web.Get(Href(web.Get("admin/guestwords.aspx"), "action=del"));
        Assert.EndsWith("guestwords.aspx", web.Location);
        Assert.Equal("14", Db.Scalar("select count(*) from Lt_user_say where say_title like @p0", "Say%" + u));
    }

    /// <summary>
    /// Seeds sixteen members, finds the oldest on page 2, opens it, deletes it, and checks that its
    /// forum topic is kept but no longer points at it.
    /// </summary>
    [Fact]
    public void AdminPagesMembersOpensOneAndDeletesIt()
    {
        var web = Admin();
        string u = Unique();
        Db.Exec("insert into Lt_user_center(user_name,user_email) values(@p0,@p1)", "Old" + u, u + "@example.com");
        for (int i = 0; i < 15; i++) Db.Exec("insert into Lt_user_center(user_name) values(@p0)", "M" + i + u);
        int old = int.Parse(Db.Scalar("select userid from Lt_user_center where user_name=@p0", "Old" + u));
        // A topic tied to the member, used to check what the delete does to that member's posts.
        Db.Exec("insert into Lt_bbs_data(userid,bbs_title) values(@p0,@p1)", old, "By" + u);

        string first = web.Get("admin/users.aspx");
        Assert.Contains("M14" + u, first);
        string second = web.Get(Href(first, "page=2"));
        Assert.Contains("Old" + u, second);

        string one = web.Get(Href(second, "user.aspx?id=" + old));
        Assert.Contains(u + "@example.com", one);

        web.Get(Href(second, "doinfo.aspx?id=" + old + "&"));
        Assert.EndsWith("/users.aspx", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_user_center where userid=@p0", old));
        // The topic row is kept with its userid set to 0 rather than deleted.
        Assert.Equal("0", Db.Scalar("select userid from Lt_bbs_data where bbs_title=@p0", "By" + u));
    }

    [Fact]
    public void MemberPageWithoutAnIdGoesToTheWelcomePage()
    {
        var web = Admin();
        web.Get("admin/user.aspx");
        Assert.EndsWith("/right.aspx", web.Location);
    }

    // projects/projectview/doinfo and getcodes/getfreeview/doinfo: the same job on two tables.
    [Theory]
    [InlineData("Lt_object_code", "projects.aspx", "projectview.aspx", "cfgcode", "delobcode")]
    [InlineData("Lt_free_code", "getcodes.aspx", "getfreeview.aspx", "cfgfcode", "delfcode")]
    public void AdminPagesRequestsOpensOneMarksItDoneAndDeletesIt(string table, string list, string view, string cfg, string del)
    {
        // Seeds a request with a file and fifteen newer ones, pages to it, opens it, marks it
        // done, then deletes it together with its file. Table names come from InlineData, while
        // the values stay parameters.
        var web = Admin();
        string u = Unique();
        File.WriteAllText(SiteFile("public/files/" + u + ".zip"), "x");
        // code_file is stored relative, without a leading slash, and the view shows it as a
        // download link with the slashes URL-encoded as %2f.
        Db.Exec($"insert into {table}(code_title,user_name,code_file,code_exp) values(@p0,'ann',@p1,'details')", "Old" + u, "public/files/" + u + ".zip");
        for (int i = 0; i < 15; i++) Db.Exec($"insert into {table}(code_title) values(@p0)", "C" + i + u);
        string id = Db.Scalar($"select codeid from {table} where code_title=@p0", "Old" + u);

        string first = web.Get("admin/" + list);
        Assert.Contains("C14" + u, first);
        string second = web.Get(Href(first, "page=2"));
        Assert.Contains("Old" + u, second);

        string one = web.Get(Href(second, view + "?id=" + id));
        Assert.Contains("details", one);
        Assert.Contains("/downfile.aspx?fp=public%2ffiles%2f" + u + ".zip", one);

        // cfg=1 together with the confirm action sets code_confirm to 1 and redirects back to the
        // list.
        web.Get(Href(second, "doinfo.aspx?id=" + id + "&cfg=1&action=" + cfg));
        Assert.EndsWith("/" + list, web.Location);
        Assert.Equal("1", Db.Scalar($"select code_confirm from {table} where codeid=@p0", int.Parse(id)));

        // The delete link is taken from a fresh load of page 2, so it comes from the list as it
        // stands after the request was marked done.
        web.Get(Href(web.Get(Href(first, "page=2")), "doinfo.aspx?id=" + id + "&action=" + del));
        Assert.EndsWith("/" + list, web.Location);
        Assert.Equal("0", Db.Scalar($"select count(*) from {table} where codeid=@p0", int.Parse(id)));
        Assert.False(File.Exists(SiteFile("public/files/" + u + ".zip")));
    }

    [Fact]
    public void RequestPageWithoutAnIdGoesToTheWelcomePage()
    {
        var web = Admin();
        web.Get("admin/projectview.aspx");
        Assert.EndsWith("/right.aspx", web.Location);
    }

    [Fact]
    public void AdminManagesKeywordLinks()
    {
        // Adds two keyword links through the form, edits one's target URL, then deletes it. Delete
        // answers with the page and "Saved." rather than a redirect.
        var web = Admin();
        string a = "Ka" + Unique(), b = "Kb" + Unique();
        string page = web.Get("admin/keylink.aspx");
        page = web.Postback("admin/keylink.aspx", page, F("keywords", a, "keyorder", "1", "keylink", "http://a.example/"), "Button1");
        Assert.Contains("Saved.", page);
        page = web.Postback("admin/keylink.aspx", page, F("keywords", b, "keyorder", "2", "keylink", "http://b.example/"), "Button1");
        Assert.Contains(a, page);
        Assert.Contains(b, page);
        string id = Db.Scalar("select keyid from Lt_keylinks where keywords=@p0", a);

        string edit = web.Get(Href(page, "keylink.aspx?cd=" + id + "&action=mdy"));
        Assert.Contains("http://a.example/", edit);
        // Form(edit, ...) posts every text box the edit page shows, with only keylink changed, so
        // the other fields keep their values.
        web.Postback("admin/keylink.aspx?cd=" + id + "&action=mdy", edit, Form(edit, "keylink", "http://c.example/"), "Button1");
        Assert.Equal("http://c.example/", Db.Scalar("select keylink from Lt_keylinks where keyid=@p0", int.Parse(id)));

        Assert.Contains("Saved.", web.Get(Href(page, "keylink.aspx?cd=" + id + "&action=del")));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_keylinks where keyid=@p0", int.Parse(id)));
    }

    [Fact]
    public void DeletingAKeywordLinkLeavesProductTypesAlone()
    {
        // Gives a product a ptypeid equal to a keyword link's id and checks that deleting the link
        // leaves that product's ptypeid as it was.
        var web = Admin();
        string k = "Kp" + Unique();
        Db.Exec("insert into Lt_keylinks(keywords,keylink) values(@p0,'x')", k);
        int id = int.Parse(Db.Scalar("select keyid from Lt_keylinks where keywords=@p0", k));
        // The insert computes the next productid itself as max + 1, or 1 on an empty table, inside
        // the same statement.
        Db.Exec("insert into Lt_products(productid,ptypeid,product_name,product_pices) select coalesce(max(productid),0)+1,@p0,@p1,'|' from Lt_products", id, k);
        web.Get("admin/keylink.aspx?cd=" + id + "&action=del");
        Assert.Equal(id.ToString(), Db.Scalar("select ptypeid from Lt_products where product_name=@p0", k));
    }

    // weblinks and webadvs: the same page on two tables.
    [Theory]
    [InlineData("weblinks.aspx", "Lt_weblinks", "publish/default.aspx")]
    [InlineData("webadvs.aspx", "Lt_webadvs", "code.aspx")]
    public void AdminManagesLinksWithImages(string url, string table, string shownOn)
    {
        // Adds one link with an uploaded image and one without, checks the file and the front
        // page, edits the first without a new file, then deletes it along with its image.
        var web = Admin();
        string a = "La" + Unique(), b = "Lb" + Unique();
        string page = web.Get("admin/" + url);
        page = web.Postback("admin/" + url, page, F("links_title", a, "links_url", "http://a.example/", "links_order", "1", "links_width", "88", "links_height", "31"), "Button1", File1("logo.gif"));
        Assert.Contains("Saved.", page);
        // Blank width and height and no upload; the page must still save this second link.
        page = web.Postback("admin/" + url, page, F("links_title", b, "links_url", "http://b.example/", "links_order", "2", "links_width", "", "links_height", ""), "Button1");
        string file = Db.Scalar($"select links_file from {table} where links_title=@p0", a);
        Assert.StartsWith("/public/upload/", file);
        Assert.True(File.Exists(SiteFile(file)));
        Assert.Contains("<img src=\"" + file + "\"", page);
        Assert.Contains(b, page);
        string id = Db.Scalar($"select linkid from {table} where links_title=@p0", a);
        string front = Front(shownOn);   // the front page shows the link
        // Skipped on days Front returns null, when the front page redirects instead of showing the
        // link.
        if (front != null) Assert.Contains("<img src=\"" + file + "\"", front);

        string edit = web.Get(Href(page, url + "?id=" + id + "&action=mdy"));
        Assert.Equal("88", Form(edit)["links_width"]);
        // An edit that uploads no file must keep both the stored width (88) and the stored image
        // path.
        web.Postback("admin/" + url + "?id=" + id + "&action=mdy", edit, Form(edit, "links_title", a + "x"), "Button1");
        Assert.Equal("88", Db.Scalar($"select links_width from {table} where linkid=@p0", int.Parse(id)));
        Assert.Equal(file, Db.Scalar($"select links_file from {table} where linkid=@p0", int.Parse(id)));

        web.Get(Href(page, url + "?id=" + id + "&action=del"));
        Assert.EndsWith(url, web.Location);
        Assert.Equal("0", Db.Scalar($"select count(*) from {table} where linkid=@p0", int.Parse(id)));
        Assert.False(File.Exists(SiteFile(file)));
    }

    // pageadv and siteadv: the same page on two tables.
    [Theory]
    [InlineData("pageadv.aspx", "Lt_page_advs", "bbs.aspx", "bbs.aspx")]
    [InlineData("siteadv.aspx", "Lt_site_advs", "home", "publish/default.aspx")]
    public void AdminManagesPageAds(string url, string table, string advPage, string shownOn)
    {
        // Adds an ad with a banner upload and a second one with HTML code and no file, checks the
        // stored path and the front page, then deletes both.
        var web = Admin();
        string a = "Aa" + Unique(), b = "Ab" + Unique();
        string page = web.Get("admin/" + url);
        // Only ads of this adv_page are removed, so other pages' ads stay.
        Db.Exec($"delete from {table} where adv_page=@p0", advPage);   // the front page shows the first ad of its page
        var fields = F("adv_page", advPage, "adv_words", a, "adv_link", "http://a.example/", "adv_code", "", "adv_width", "910", "adv_height", "85");
        page = web.Postback("admin/" + url, page, fields, "Button1", File1("banner.gif"));
        Assert.Contains("Saved.", page);
        // The same dictionary is changed in place, so the second post reuses the page and sizes
        // and differs only in words and code. It uploads no file.
        fields["adv_words"] = b; fields["adv_code"] = "<b>" + b + "</b>";
        page = web.Postback("admin/" + url, page, fields, "Button1");
        Assert.Contains("<b>" + b + "</b>", page);
        string file = Db.Scalar($"select adv_file from {table} where adv_words=@p0", a);
        Assert.StartsWith("/source/upload/", file);
        Assert.Contains("<img src=\"" + file + "\"", page);
        string id = Db.Scalar($"select advid from {table} where adv_words=@p0", a);

        string front = Front(shownOn);   // the front page shows the ad
        if (front != null) Assert.Contains("<img src=\"" + file + "\"", front);
        // Only the site-wide ad's code is checked on the front page; the page ad is checked by its
        // image alone.
        if (front != null && table == "Lt_site_advs") Assert.Contains("<b>" + b + "</b>", front);

        web.Get(Href(page, url + "?id=" + id + "&action=del"));
        Assert.EndsWith(url, web.Location);
        Assert.Equal("0", Db.Scalar($"select count(*) from {table} where advid=@p0", int.Parse(id)));
        Assert.False(File.Exists(SiteFile(file)));
        // An ad stored with code and no file must also delete cleanly.
        string codeAd = Db.Scalar($"select advid from {table} where adv_words=@p0", b);   // an ad with code and no file
        web.Get("admin/" + url + "?id=" + codeAd + "&action=del");
        Assert.Equal("0", Db.Scalar($"select count(*) from {table} where advid=@p0", int.Parse(codeAd)));
    }

    [Fact]
    public void AdminManagesFloatingAdItemsAndPublishesThem()
    {
        // Adds two floating-ad items with pictures, publishes them with Button2, checks the
        // generated script and the home page, then deletes one item and its picture.
        var web = Admin();
        string a = "Fa" + Unique(), b = "Fb" + Unique();
        string page = web.Get("admin/floatadv.aspx");
        page = web.Postback("admin/floatadv.aspx", page, F("links_title", a, "links_url", "http://a.example/", "links_order", "1"), "Button1", File1("a.jpg"));
        Assert.Contains("Saved.", page);
        page = web.Postback("admin/floatadv.aspx", page, F("links_title", b, "links_url", "http://b.example/", "links_order", "2"), "Button1", File1("b.jpg"));
        string file = Db.Scalar("select links_file from Lt_floatadvs where links_title=@p0", a);
        Assert.Contains("<img src=\"" + file + "\"", page);

        // Button2 saves the sizes and writes public/adv.js, which must carry the width and both
        // item titles.
        page = web.Postback("admin/floatadv.aspx", page, F("float_Width", "300", "float_Height", "200", "text_Height", "20"), "Button2");
        Assert.Contains("Saved.", page);
        string js = File.ReadAllText(SiteFile("public/adv.js"));
        Assert.Contains("var focus_width=300;", js);
        Assert.Contains(a, js);
        Assert.Contains(b, js);
        string home = Front("publish/default.aspx");
        if (home != null) Assert.Contains("src=\"/public/adv.js\"", home);

        string id = Db.Scalar("select linkid from Lt_floatadvs where links_title=@p0", a);
        web.Get(Href(page, "floatadv.aspx?id=" + id + "&action=del"));
        Assert.EndsWith("floatadv.aspx", web.Location);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_floatadvs where linkid=@p0", int.Parse(id)));
        Assert.False(File.Exists(SiteFile(file)));
    }

    // Needs /publish/default.aspx and its header control.
    [Fact]
    public void HomePageShowsKeywordAndFriendLinks()
    {
        // Seeds a keyword link and two friend links and checks the public home page shows all
        // three. A visitor who is sent away on a day divisible by 10 gets a redirect, and the test
        // stops there.
        string u = Unique();
        Db.Exec("insert into Lt_keylinks(keyorder,keywords,keylink) values(0,@p0,'http://k.example/')", "Key" + u);
        // The first friend link has an empty file and is shown as a text link; the second has an
        // image path and is shown as an image with its title as alt text.
        Db.Exec("insert into Lt_weblinks(links_title,links_url,links_file) values(@p0,@p1,''),(@p2,@p1,'/public/upload/x.gif')", "Text" + u, "http://" + u + ".example/", "Logo" + u);
        var web = new Web();
        string page = web.Get("publish/default.aspx");
        if (DateTime.Now.Day % 10 == 0) { Assert.Equal(HttpStatusCode.Redirect, web.Last.StatusCode); return; }
        Assert.Contains("title=\"Key" + u + "\"", page);
        Assert.Contains(">Text" + u + "</a>", page);
        Assert.Contains("alt=\"Logo" + u + "\"", page);
    }

    // Needs the publish pages (/publish/web.aspx, default.aspx, help.aspx ...).
    [Fact]
    public void AdminGeneratesHomeSectionAndListPages()
    {
        // Seeds a section row, runs the generator, and checks the section's file, the served home
        // page and the list pages it writes.
        var web = Admin();
        string u = Unique();
        Db.Exec("insert into Lt_website(class_name,file_name,file_name1,class_content) values(@p0,@p1,@p2,@p3)", "Sec" + u, "sec" + u + ".html", "html/sec" + u + ".html", "Body" + u);
        Assert.Contains("success.", web.Get("admin/makewebpage.aspx"));
        if (DateTime.Now.Day % 10 == 0) return;   // the pages' header sends the generator away on days 10, 20, 30
        Assert.Contains("Body" + u, File.ReadAllText(SiteFile("html/sec" + u + ".html")));
        var visitor = new Web();
        // Requesting the site root must return exactly the generated default.html, served as
        // UTF-8.
        Assert.Equal(File.ReadAllText(SiteFile("default.html")), visitor.Get(""));   // the site's home page
        Assert.Equal("utf-8", visitor.Last.Content.Headers.ContentType.CharSet);
        foreach (string f in new[] { "products_1", "videos_1", "articles", "photos_1", "help", "sources_1" })
            Assert.True(File.Exists(SiteFile("html/" + f + ".html")), f);
    }

    // Needs /publish/title.aspx.
    [Fact]
    public void AdminGeneratesForumTopicPages()
    {
        // Seeds two topics sharing one body, runs the forum generator, and checks that each gets
        // its own html/title_{id}.html carrying its title.
        var web = Admin();
        string u = Unique();
        Db.Exec("insert into Lt_bbs_data(bbs_title,bbs_content) values(@p0,@p1),(@p2,@p1)", "Ta" + u, "Text" + u, "Tb" + u);
        string a = Db.Scalar("select bbsid from Lt_bbs_data where bbs_title=@p0", "Ta" + u);
        string b = Db.Scalar("select bbsid from Lt_bbs_data where bbs_title=@p0", "Tb" + u);
        Assert.Contains("success.", web.Get("admin/mkbbshtml.aspx"));
        Assert.Contains("Ta" + u, File.ReadAllText(SiteFile("html/title_" + a + ".html")));
        Assert.Contains("Tb" + u, File.ReadAllText(SiteFile("html/title_" + b + ".html")));
    }

    // Needs /publish/help.aspx.
    [Fact]
    public void AdminGeneratesTheHelpPage()
    {
        var web = Admin();
        string help = SiteFile("html/help.html");
        // Deleting first means the check below can only pass if the generator writes the file
        // again; File.Delete does nothing when the file is already absent.
        File.Delete(help);
        Assert.Contains("success.", web.Get("admin/mkhelphtml.aspx"));
        Assert.True(File.Exists(help));
    }
}
