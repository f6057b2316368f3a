<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_class" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[5] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<div><%= ProductClass(4, "<br />") %></div>
<div><%= ProductList1(100, 120, 90) %></div>
<div><asp:Literal ID="ProductsPgeLink" runat="server" /></div>
<div><%= NewsPro1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("class.aspx") %></div>
</body>
</html>
