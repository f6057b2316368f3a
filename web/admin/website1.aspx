<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_website1" %>
<html>
<body>
<asp:Label ID="Class_Label" runat="server" />
<p><asp:Label ID="Copy_right_html" runat="server" /></p>
</body>
</html>
