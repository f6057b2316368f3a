/*
 * Fills the site's database with rows through Db, then fetches the generated /publish/ pages with
 * a Web visitor and checks that the HTML carries those rows. Every inserted title or text ends in
 * the random suffix u, so Contains checks match only this test's rows among those other tests
 * leave behind. Add and Next supply the ids that later rows and URLs need. Pages that include the
 * header control go through Top, which returns null on days 10, 20 and 30, and callers skip their
 * checks after that. All other pages go through Page, which requires a 200 response.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

// The /publish/ pages that the admin saves as static HTML, each on rows the test puts in the database.
public class PublishTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own visitor and cookie
    /// session.
    /// </summary>
    readonly Web web = new Web();
    /// <summary>
    /// The first 8 hex digits of a GUID. They make each inserted first column unique, which is what
    /// Add's lookup relies on.
    /// </summary>
    readonly string u = Guid.NewGuid().ToString("N")[..8];

    // Inserts a row and returns its identity id, found again by the first (unique) value.
    static string Add(string table, string id, string cols, params object[] values)
    {
        // Table and column names are placed into the SQL text, while the values are bound as
        // parameters. One placeholder is made per value, in order, to match Db's @p0, @p1 binding.
        // For example, three values give "values (@p0,@p1,@p2)".
        Db.Exec($"insert into {table} ({cols}) values ({string.Join(",", values.Select((_, i) => "@p" + i))})", values);
        // Looks the row up again by its first column, bound to values[0] as @p0. max() takes the
        // newest row if the value repeats. The id comes back as a string, or null if no row
        // matched.
        return Db.Scalar($"select max({id}) from {table} where {cols.Split(',')[0]}=@p0", values[0]);
    }

    // Tables whose id the admin gives: the next free one.
    static int Next(string table, string id) => int.Parse(Db.Scalar($"select coalesce(max({id}),0)+1 from {table}"));

    // A page that carries the header control: on days 10, 20 and 30 the header sends the visitor away.
    string Top(string url)
    {
        string html = web.Get(url);
        // Day % 10 is zero only on the 10th, 20th and 30th. On those days the header answers with
        // a redirect instead of the page.
        if (DateTime.Now.Day % 10 == 0)
        {
            Assert.Equal(HttpStatusCode.Redirect, web.Last.StatusCode);
            // The redirect goes to an address containing "vendor-site". Returning null tells the
            // caller to stop its checks.
            Assert.Contains("vendor-site", web.Location);
            return null;
        }
        Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
        return html;
    }

    /// <summary>
    /// For pages without the header control, which must always answer 200.
    /// </summary>
    string Page(string url)
    {
        string html = web.Get(url);
        Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
        return html;
    }

    [Fact]
    public void HomePageShowsItsBlocks()
    {
        // A picture article, with classid 0 and an image. Its alt text is checked at the first
        // Contains below.
        Add("Lt_article_data", "articleid", "article_title,classid,image_title,article_image1,article_time", "pic" + u, 0, 0, "/public/images1/pic.jpg", DateTime.Now);
        Add("Lt_article_data", "articleid", "article_title,classid,image_title,article_time", "news" + u, 0, 0, DateTime.Now);
        // Lt_products takes its id from the caller, so the next free id is computed instead of
        // being read back.
        int pid = Next("Lt_products", "productid");
        // product_pices holds several pictures separated by '|'. The price 25 must show as ￥25.00,
        // with two decimals.
        Db.Exec("insert into Lt_products (productid,product_name,product_pices,product_price2) values (@p0,@p1,'/p/a.jpg|/p/b.jpg',25)", pid, "prod" + u);
        Add("Lt_source_data", "sourceid", "source_title,source_image1", "src" + u, "/s/a.gif");
        Add("Lt_bbs_data", "bbsid", "bbs_title,bbs_time", "topic" + u, DateTime.Now);
        Add("Lt_weblinks", "linkid", "links_title,links_url", "link" + u, "http://example.com/" + u);

        string html = Top("publish/default.aspx");
        // On a header day there is no page to check.
        if (html == null) return;
        Assert.Contains($"height=\"90\" border=\"0\" alt=\"pic{u}\"", html);   // picture news
        Assert.Contains($"\">news{u}</a>", html);
        Assert.Contains($"/html/product_{pid}.html\" title=\"prod{u}\">prod{u}</a>", html);
        Assert.Contains("￥25.00", html);
        Assert.Contains($">src{u}</a>", html);
        Assert.Contains($">topic{u}</a>", html);
        Assert.Contains($"http://example.com/{u}\" target=\"_blank\">link{u}</a>", html);
    }

    [Fact]
    public void ProductListsPageAndTheDetailShowsFieldsPicturesAndComments()
    {
        // A catalog with its own keywords and description, which must appear in the page's meta
        // tags. Then a class in it, and 11 products in that class.
        int cat = Next("Lt_catalog", "catalogid");
        Db.Exec("insert into Lt_catalog (catalogid,catalog_name,catalog_keywords,catalog_description) values (@p0,@p1,@p2,@p3)", cat, "cat" + u, "kw" + u, "desc" + u);
        string cls = Add("Lt_catalog_class", "classid", "class_name,catalogid,parentid", "cls" + u, cat, 0);
        int first = Next("Lt_products", "productid");
        // Eleven products at ten to a page make two pages. The test expects p10 on the first
        // listing and p0 alone on page 2.
        for (int i = 0; i < 11; i++)
            Db.Exec("insert into Lt_products (productid,product_name,classid,product_remark,product_pices,product_price2) values (@p0,@p1,@p2,@p3,@p4,9)",
                first + i, $"p{i}{u}", cls, i == 10 ? "short" + u : new string('x', 150), "/p/t.jpg|/p/big.jpg");
        int last = first + 10;
        // Name and Pictures are default columns (colum_isdef 1). Colour is a custom column whose
        // value lives in Lt_productslist for the last product, and it shows as "Colour: blue…".
        Db.Exec("insert into Lt_catalog_colum (catalogid,colum_text,colum_name,colum_state,colum_order,colum_isdef) values (@p0,'Name','product_name',1,1,1)", cat);
        Db.Exec("insert into Lt_catalog_colum (catalogid,colum_text,colum_name,colum_state,colum_order,colum_isdef) values (@p0,'Pictures','product_pices',1,2,1)", cat);
        Db.Exec("insert into Lt_catalog_colum (catalogid,colum_text,colum_name,colum_state,colum_order,colum_isdef) values (@p0,'Colour','colour',1,3,0)", cat);
        Db.Exec("insert into Lt_productslist (productid,colum_name,colum_data) values (@p0,'colour',@p1)", last, "blue" + u);
        Db.Exec("insert into Lt_product_comments (productid,username,comments,comments_time) values (@p0,'ann',@p1,@p2)", last, "nice" + u, DateTime.Now);

        Assert.Contains($">p10{u}</a>", Page("publish/products.aspx"));
        string catalog = Page($"publish/catalog.aspx?id={cat}&page=2");
        Assert.Contains($">p0{u}</a>", catalog);
        Assert.Contains(Web.MetaTags("kw" + u, "desc" + u), catalog);
        web.Get($"publish/catalog.aspx?id={cat}&page=3");          // the catalog has 2 pages, not one per 10 products of the site
        Assert.Equal("/", web.Location);
        string cl = Top($"publish/class.aspx?id={cls}");
        if (cl != null)
        {
            Assert.Contains("short" + u, cl);                      // a short remark is its own, not the previous row's
            Assert.Contains($"class_{cls}_2.html", cl);
            Assert.Contains($">p0{u}</a>", Top($"publish/class.aspx?id={cls}&page=2"));
        }

        // The detail page of the last product, which carries the custom field, the pictures and
        // the comment.
        string detail = Page($"publish/product.aspx?id={last}");
        Assert.Contains($"<h1>p10{u}</h1>", detail);
        Assert.Contains("Colour: blue" + u, detail);
        // The first '|' part of product_pices is the thumbnail and the second is the large image.
        // The large image is shown in focus, and clicking the thumbnail swaps to it.
        Assert.Contains("id=\"icofocus\" src=\"/p/big.jpg\"", detail);
        Assert.Contains("changeico('/p/big.jpg');\" src=\"/p/t.jpg\"", detail);
        Assert.Contains("nice" + u, detail);
        // An id with no row redirects to the message page with action=iderr.
        web.Get("publish/product.aspx?id=999999999");
        Assert.Equal("/message.aspx?action=iderr", web.Location);
    }

    [Fact]
    public void ArticleHomeClassPagesAndAnArticleWithImagesAndComments()
    {
        string top = Add("Lt_article_class", "classid", "class_name,parentid", "top" + u, 0);
        // A subclass whose parentid is the top class. The articles are filed under it.
        string sub = Add("Lt_article_class", "classid", "class_name,parentid", "sub" + u, top);
        string id = null;
        // id ends up holding the last article's id (a10). Each article points at imageid 987000+i.
        for (int i = 0; i < 11; i++)
            id = Add("Lt_article_data", "articleid", "article_title,classid,article_content,imageid,article_time", $"a{i}{u}", sub, "body" + u, 987000 + i, DateTime.Now);
        // Only imageid 987010, the one for a10, gets an upload row, with confirmid 1. So the image
        // is expected on a10's page.
        Db.Exec("insert into Lt_upload_image (imageid,image_path,confirmid) values (987010,@p0,1)", $"/public/folder1/{u}.jpg");
        Db.Exec("insert into Lt_article_comments (articleid,username,comments,comments_time) values (@p0,'ann',@p1,@p2)", id, "reply" + u, DateTime.Now);

        string home = Top("publish/articles.aspx");
        if (home != null)
        {
            Assert.Contains($"/html/article_class_{sub}_1.html\" title=\"sub{u}\"", home);
            Assert.Contains($">a10{u}</a>", home);
        }
        // Page 2 of the class listing holds the single overflow article, a0.
        Assert.Contains($">a0{u}</a>", Page($"publish/article_class.aspx?id={sub}&page=2"));

        string article = Top($"publish/article.aspx?id={id}");
        if (article == null) return;
        Assert.Contains($"<title>a10{u}</title>", article);       // no page title: the article's own
        Assert.Contains("body" + u, article);
        Assert.Contains($"/public/folder1/{u}.jpg", article);
        Assert.Contains("reply" + u, article);
        // With no id, the article page redirects to a message address containing err=iderr, unlike
        // the product page's action=iderr.
        web.Get("publish/article.aspx");
        Assert.Contains("message.aspx?err=iderr", web.Location);
    }

    [Fact]
    public void HelpIndexAndHelpArticle()
    {
        // classid 1 is the class whose articles help.aspx lists. They are linked as
        // /html/article_{id}.html.
        string id = Add("Lt_article_data", "articleid", "article_title,classid,article_content", "help" + u, 1, "answer" + u);
        Assert.Contains($"/html/article_{id}.html\" title=\"help{u}\"", Page("publish/help.aspx"));
        string info = Top($"publish/helpinfo.aspx?id={id}");
        if (info == null) return;
        Assert.Contains("answer" + u, info);
        // As for articles, a missing id sends the visitor to err=iderr.
        web.Get("publish/helpinfo.aspx");
        Assert.Contains("message.aspx?err=iderr", web.Location);
    }

    [Fact]
    public void PhotoListsPageAndAPhotoShowsImagesAndComments()
    {
        // Lt_photo_type ids are given by the caller, so the next free one is used.
        int type = Next("Lt_photo_type", "ptypeid");
        Db.Exec("insert into Lt_photo_type (ptypeid,photo_type) values (@p0,@p1)", type, "type" + u);
        string id = null;
        // Eleven photos with imageid 986000+i. id is the last one's, and only 986010 gets an image
        // row below.
        for (int i = 0; i < 11; i++)
            id = Add("Lt_photo_data", "photoid", "photo_title,classid,photo_content,photo_image2,imageid,photo_time", $"ph{i}{u}", type, "text" + u, "/public/images1/big.jpg", 986000 + i, DateTime.Now);
        Db.Exec("insert into Lt_upphoto_image (imageid,image_path,image_text,confirmid) values (986010,@p0,'caption',1)", $"/public/folder2/{u}.jpg");
        Db.Exec("insert into Lt_photo_comments (photoid,username,comments,comments_time) values (@p0,'ann',@p1,@p2)", id, "wow" + u, DateTime.Now);

        string all = Page("publish/photos.aspx");
        Assert.Contains($">ph10{u}</a>", all);
        Assert.Contains("text" + u, all);                           // a description shorter than the cut is shown whole
        Assert.Contains($"/html/photo_class_{type}_1.html", all);
        // The class listing's second page must show both the short description and the overflow
        // photo ph0.
        Assert.Contains("text" + u, Page($"publish/photo_class.aspx?id={type}&page=2"));
        Assert.Contains($">ph0{u}</a>", Page($"publish/photo_class.aspx?id={type}&page=2"));
        string photo = Page($"publish/photo.aspx?id={id}");
        Assert.Contains($"<h1>ph10{u}</h1>", photo);
        Assert.Contains("text" + u, photo);
        Assert.Contains($"/public/folder2/{u}.jpg", photo);
        Assert.Contains("wow" + u, photo);
    }

    [Fact]
    public void VideoListsPageAndThePlayerPageShowsItsVideoAndComments()
    {
        string top = Add("Lt_video_class", "classid", "class_name,parentid", "vtop" + u, 0);
        string sub = Add("Lt_video_class", "classid", "class_name,parentid", "vsub" + u, top);
        string id = null;
        // source_image1 is the list picture, source_image2 is the file the player loads, and
        // source_url is the link of the picture block. Only v10 has a short text.
        for (int i = 0; i < 11; i++)
            id = Add("Lt_video_data", "sourceid", "source_title,classid,source_content,source_image1,source_image2,source_url",
                $"v{i}{u}", sub, i == 10 ? "short" + u : new string('y', 150), "/video/ico/pic.jpg", "/video/folder1/v.flv", "http://example.com/v" + u);
        Db.Exec("insert into Lt_video_comments (sourceid,username,comments,comments_time) values (@p0,'ann',@p1,@p2)", id, "cool" + u, DateTime.Now);

        string all = Page("publish/videos.aspx");
        Assert.Contains($">v10{u}</a>", all);
        Assert.Contains("short" + u, all);                          // a short text is its own, not the previous row's
        // Listing by the top class must include videos filed under its subclass. Page 2 holds v0.
        Assert.Contains($">v0{u}</a>", Page($"publish/video_catalog.aspx?id={top}&page=2"));
        Assert.Contains("short" + u, Page($"publish/video_catalog.aspx?id={top}"));
        // A new top class with no videos must still answer 200.
        Page($"publish/video_catalog.aspx?id={Add("Lt_video_class", "classid", "class_name,parentid", "vnone" + u, 0)}");   // a class with no videos shows, empty
        string cls = Top($"publish/video_class.aspx?id={sub}");
        if (cls != null) Assert.Contains($">v10{u}</a>", cls);

        string video = Page($"publish/video.aspx?id={id}");
        Assert.Contains($"<h1>v10{u}</h1>", video);
        Assert.Contains("src=\"/video/folder1/v.flv\"", video);
        Assert.Contains("cool" + u, video);
        Assert.Contains($"href=\"http://example.com/v{u}\" title=\"v10{u}\"", video);   // picture block links source_url
        // Clears source_image1 on every video row whose path is longer than ten characters,
        // including this test's "/video/ico/pic.jpg". The page is then fetched again without those
        // pictures.
        Db.Exec("update Lt_video_data set source_image1='' where len(source_image1)>10");
        Assert.Contains($"/html/video_{id}.html\" title=\"v10{u}\"", Page($"publish/video.aspx?id={id}"));   // more videos, when none has a picture
        // As for products, an unknown id redirects to action=iderr.
        web.Get("publish/video.aspx?id=999999999");
        Assert.Equal("/message.aspx?action=iderr", web.Location);
    }

    [Fact]
    public void DownloadListsPageAndADownloadShowsLanguagesSystemsLinkAndComments()
    {
        string top = Add("Lt_source_class", "classid", "class_name,parentid", "stop" + u, 0);
        string sub = Add("Lt_source_class", "classid", "class_name,parentid", "ssub" + u, top);
        // Language and system ids are given by the caller, so each takes the next free one.
        int lang = Next("Lt_code_class", "ptypeid"), os = Next("Lt_operation_class", "systemid");
        Db.Exec("insert into Lt_code_class (ptypeid,product_type) values (@p0,@p1)", lang, "lang" + u);
        Db.Exec("insert into Lt_operation_class (systemid,system_type) values (@p0,@p1)", os, "os" + u);
        string id = null;
        for (int i = 0; i < 11; i++)
            id = Add("Lt_source_data", "sourceid", "source_title,classid,tech_lang,operation_os,source_content,source_image2",
                $"d{i}{u}", sub, lang.ToString(), os.ToString(), i == 10 ? "short" + u : new string('z', 150), "/source/folder1/f.zip");
        Db.Exec("insert into Lt_source_comments (sourceid,username,comments,comments_time) values (@p0,'ann',@p1,@p2)", id, "thanks" + u, DateTime.Now);

        string all = Top("publish/sources.aspx");
        if (all == null) return;
        Assert.Contains($">d10{u}</a>", all);
        Assert.Contains("short" + u, all);
        // The top class's catalog includes its subclass's downloads, with d0 on page 2.
        Assert.Contains($">d0{u}</a>", Top($"publish/source_catalog.aspx?id={top}&page=2"));
        string cls = Page($"publish/source_class.aspx?id={sub}&page=2");
        Assert.Contains($">d0{u}</a>", cls);
        Assert.Contains($"href='source_class_{sub}_1.html'", cls);   // the files mksourcepage writes

        // The download page links its file through /downfile.aspx with the path as fp.
        string detail = Top($"publish/source.aspx?id={id}");
        Assert.Contains($"<title>d10{u}</title>", detail);
        Assert.Contains("lang" + u, detail);
        Assert.Contains("os" + u, detail);
        Assert.Contains("/downfile.aspx?fp=/source/folder1/f.zip", detail);
        Assert.Contains("thanks" + u, detail);
        // A missing id redirects to exactly /message.aspx?err=iderr.
        web.Get("publish/source.aspx");
        Assert.Equal("/message.aspx?err=iderr", web.Location);
    }

    [Fact]
    public void ForumIndexAndATopicWithItsReplies()
    {
        // A forum class and one topic in it. The reply below comes from user id 7.
        string cls = Add("Lt_bbs_class", "classid", "class_name,parentid", "forum" + u, 0);
        string id = Add("Lt_bbs_data", "bbsid", "bbs_title,classid,user_name,bbs_content,bbs_time", "topic" + u, cls, "ann", "question" + u, DateTime.Now);
        Db.Exec("insert into Lt_bbs_comments (bbsid,userid,user_name,comments,comments_time) values (@p0,7,'bob',@p1,@p2)", id, "answer" + u, DateTime.Now);

        // The index lists the forum by name and links the topic as /html/title_{id}.html.
        string index = Page("publish/bbs.aspx");
        Assert.Contains($">forum{u}</a>", index);
        Assert.Contains($"/html/title_{id}.html\" title=\"topic{u}\"", index);
        string topic = Page($"publish/title.aspx?id={id}");
        Assert.Contains($"<h1>topic{u}</h1>", topic);
        Assert.Contains("question" + u, topic);
        Assert.Contains("answer" + u, topic);
        Assert.Contains("href=\"/user.aspx?id=7\"", topic);          // from /html/ the reply's author link still works
    }

    [Fact]
    public void SectionPageAndHeaderMenusNoticesAndKeywordLinks()
    {
        // A top section with its own HTML file name, content, keywords, description and cover file
        // name. The cover is expected under /public/upload/.
        string id = Add("Lt_website", "classid", "class_name,parentid,file_name1,class_content,page_keywords,page_description,class_image1",
            "about" + u, 0, $"/html/{u}.html", "content" + u, "kw" + u, "desc" + u, u + ".gif");
        // A child section (parentid is the top's id). It must appear in the menu with its own file
        // link.
        Add("Lt_website", "classid", "class_name,parentid,file_name1", "sub" + u, id, $"/html/sub{u}.html");
        // A keyword link. Its keyword text must appear as a link to its address.
        Add("Lt_keylinks", "keyid", "keywords,keylink,keyorder", "key" + u, "http://example.com/k" + u, 0);
        // Site notice and top notice rows, both shown by the header, so this page needs Top.
        Db.Exec("insert into Lt_webnotice (webnotice) values (@p0)", "notice" + u);
        Db.Exec("insert into Lt_webrtopnotice (webnotice) values (@p0)", "topnote" + u);

        string html = Top($"publish/web.aspx?id={id}");
        if (html == null) return;
        Assert.Contains($"<h1>about{u}</h1>", html);
        Assert.Contains("content" + u, html);
        Assert.Contains(Web.MetaTags("kw" + u, "desc" + u), html);
        Assert.Contains($"<img src=\"/public/upload/{u}.gif\"", html);   // the cover picture website.aspx saves
        Assert.Contains($"<a href=\"/html/{u}.html\" title=\"about{u}\">", html);
        Assert.Contains($"<a href=\"/html/sub{u}.html\" title=\"sub{u}\">", html);
        Assert.Contains($"<a href=\"http://example.com/k{u}\" title=\"key{u}\">key{u}</a>", html);
        Assert.Contains("notice" + u, html);
        Assert.Contains("topnote" + u, html);
    }
}
