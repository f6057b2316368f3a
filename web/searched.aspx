<%@ Page Language="C#" AutoEventWireup="true" Inherits="searched" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form method="post" action="searched.aspx"><input name="keywords" value="<%= keywords %>" /> <input type="submit" value="Search" /></form>
<div><%= Results2Col(1, "") %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("searched.aspx") %></div>
</body>
</html>
