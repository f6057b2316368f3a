<%@ Page Language="C#" AutoEventWireup="true" Inherits="BbsPage" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<p><a href="newtitle.aspx">New topic</a></p>
<div><%= bbsList1Col(Request.QueryString["id"], "", 0, 0) %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("bbs_class.aspx") %></div>
</body>
</html>
