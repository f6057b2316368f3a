<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_projects" %>
<html>
<head><title><%= pageWords[7] %></title></head>
<body>
<asp:Label ID="LiteralPageText" runat="server" />
<p><asp:Label ID="page_links" runat="server" /></p>
</body>
</html>
