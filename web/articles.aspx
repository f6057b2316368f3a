<%@ Page Language="C#" AutoEventWireup="true" Inherits="articles" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<div><%= ArticleClass("", 10, 1, "") %></div>
<div><%= ArticleList1Col("", "", 10, 100) %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("articles.aspx") %></div>
</body>
</html>
