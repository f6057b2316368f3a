<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_article_list" %>
<html>
<body>
<asp:Label ID="LiteralPageText" runat="server" />
<p><asp:Label ID="page_links" runat="server" /></p>
</body>
</html>
