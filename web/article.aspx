<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_article" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><%= PageDatas != null ? PageDatas[2] : "" %></h1>
<div><%= articleContent %></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<h2><%= pageWords[3] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<form method="post" action="/getinfo.aspx?action=artrply">
<input type="hidden" name="articleid" value="<%= articleid %>" />
<p>Name <input name="username" /></p>
<p>Contact <input name="contact" /></p>
<p><textarea name="html_content"></textarea></p>
<p>Code <input name="confirm_data" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><input type="submit" value="Send" /></p>
</form>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("article.aspx") %></div>
</body>
</html>
