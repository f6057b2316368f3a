<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.admin_users" %>
<html>
<head><title><%= pageWords[6] %></title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="LiteralPageText" runat="server" />
<p><asp:Label ID="page_links" runat="server" /></p>
</form>
</body>
</html>
