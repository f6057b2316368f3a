<%@ Page Language="C#" AutoEventWireup="true" Inherits="user" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><%= pageWords[1] %> <asp:Literal ID="user_name" runat="server" /></h1>
<p><asp:Literal ID="userPhotoData" runat="server" /></p>
<p><%= pageWords[2] %> <asp:Literal ID="user_telephone" runat="server" /></p>
<p><%= pageWords[3] %> <asp:Literal ID="user_email" runat="server" /></p>
<p><%= pageWords[4] %> <asp:Literal ID="user_qq" runat="server" /></p>
<p><%= pageWords[5] %> <asp:Literal ID="user_http" runat="server" /></p>
<p><%= pageWords[6] %> <asp:Literal ID="user_remark" runat="server" /></p>
<p><asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[7] %></p>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("user.aspx") %></div>
<div><%= WebAdvs1Col(5) %></div>
</body>
</html>
