/*
 * Signs in to the admin area through Web: it fetches the login form and the code image, posts the
 * form and checks where the response redirects. Each test builds its own Web and shares nothing
 * with the others. Postback is given the page that Get just returned, so the Get must come first.
 */
using System.Collections.Generic;
using System.Net;
using Xunit;

public class LoginTests
{
    [Fact]
    public void LoginPageShowsItsFormAndTheCodeImage()
    {
        var web = new Web();
        string page = web.Get("admin/login.aspx");
        Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
        foreach (string field in new[] { "user_name", "user_password", "confirm_data", "Button1", "src=\"image.aspx\"" })
            Assert.Contains(field, page);
        Assert.Contains("Administrator sign in", page);
        Assert.Equal("utf-8", web.Last.Content.Headers.ContentType.CharSet);
    }

    [Fact]
    public void CodeImageIsAJpegWhoseCodeTheLoginChecks()
    {
        var web = new Web();
        byte[] image = web.GetBytes("admin/image.aspx");
        Assert.Equal("image/Jpeg", web.Last.Content.Headers.ContentType.MediaType);
        // Every JPEG file starts with the bytes FF D8, its start-of-image marker, so this proves
        // the body is a JPEG and not only labelled as one.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, image[..2]);

        string page = web.Get("admin/login.aspx");
        // The code sent here is not read from the image, so even with the right name and password
        // the login ends on the message page, not on default.aspx.
        web.Postback("admin/login.aspx", page, new Dictionary<string, string> { ["user_name"] = "admin", ["user_password"] = "admin", ["confirm_data"] = "zzzzzz" }, "Button1");
        Assert.Equal("/message.aspx?action=non", web.Location);
    }

    [Fact]
    public void AdminSignsInWithTheSeededAccount()
    {
        var web = new Web();
        web.AdminLogin();
        Assert.Equal(HttpStatusCode.Redirect, web.Last.StatusCode);
        Assert.EndsWith("default.aspx", web.Location);
    }

    [Fact]
    public void WrongPasswordSendsTheAdminBackToLogin()
    {
        var web = new Web();
        web.AdminLogin("admin", "not-the-password");
        Assert.EndsWith("login.aspx", web.Location);
    }
}
