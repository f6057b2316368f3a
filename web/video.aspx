<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_video" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<h1><asp:Literal ID="WebTitle" runat="server" /></h1>
<div><asp:Literal ID="WebPlayer" runat="server" /></div>
<div><asp:Literal ID="WebContent" runat="server" /></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<h2><%= pageWords[3] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<h2><%= pageWords[4] %></h2>
<div><%= VideoPicText("", "", 120, 90, 4, 10, 4, "<br />") %></div>
<form method="post" action="/getinfo.aspx?action=videorply">
<input type="hidden" name="sourceid" value="<%= sourceid %>" />
<p>Name <input name="username" /></p>
<p>Contact <input name="contact" /></p>
<p><textarea name="html_content"></textarea></p>
<p>Code <input name="confirm_data" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><input type="submit" value="Send" /></p>
</form>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("video.aspx") %></div>
</body>
</html>
