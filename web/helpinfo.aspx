<%@ Page Language="C#" AutoEventWireup="true" Inherits="helpinfo" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><%= WebPageKeyWords[0] %></h1>
<div><%= articleContent %></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("helpinfo.aspx") %></div>
</body>
</html>
