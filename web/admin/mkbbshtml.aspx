<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_mkbbshtml" %>
<html>
<body>
<asp:Literal ID="Literal1" runat="server" />
</body>
</html>
