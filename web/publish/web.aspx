<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_web" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[3] %>" />
<meta name="description" content="<%= WebPageKeyWords[4] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><asp:Literal ID="WebTitle" runat="server" /></h1>
<div><asp:Literal ID="WebContent" runat="server" /></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("web.aspx") %></div>
</body>
</html>
