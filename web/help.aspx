<%@ Page Language="C#" AutoEventWireup="true" Inherits="HelpPage" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<div><%= HelpClass2Col(1, 1, "") %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("help.aspx") %></div>
</body>
</html>
