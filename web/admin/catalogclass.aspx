<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_catalogclass" %>
<html>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<asp:Label ID="Class_Label" runat="server" />
<p><asp:Label ID="Copy_right_html" runat="server" /></p>
</form>
</body>
</html>
