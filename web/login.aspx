<%@ Page Language="C#" AutoEventWireup="true" Inherits="login" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form id="form1" runat="server">
<p><%= pageWords[1] %></p>
<p><%= pageWords[2] %> <asp:TextBox ID="user_name" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="user_password" runat="server" TextMode="Password" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="confirm_data" runat="server" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><%= pageWords[5] %></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
<p><%= pageWords[7] %></p>
</form>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("login.aspx") %></div>
</body>
</html>
