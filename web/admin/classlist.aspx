<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_classlist" %>
<html>
<body>
<form id="form1" runat="server">
<asp:Label ID="LiteralPageText" runat="server" />
<p><asp:Label ID="page_links" runat="server" /></p>
</form>
</body>
</html>
