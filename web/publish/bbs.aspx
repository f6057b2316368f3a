<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_bbs" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<div><%= bbsClass("", 10, 5, "<br />") %></div>
<div><%= bbsList1Col("", "", 20, 0) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("bbs.aspx") %></div>
</body>
</html>
