<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_mkproducthtml" %>
<html>
<body>
<asp:Literal ID="Literal1" runat="server" />
</body>
</html>
