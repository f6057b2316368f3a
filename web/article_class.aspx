<%@ Page Language="C#" AutoEventWireup="true" Inherits="article_class" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<div><%= ArticleClass2Col(1, "") %></div>
<p><asp:Literal ID="ArticlePageLink" runat="server" /></p>
<div><%= ArticleList1Col("", "", 10, 100) %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("article_class.aspx") %></div>
</body>
</html>
