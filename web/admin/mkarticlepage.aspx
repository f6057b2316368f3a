<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_mkarticlepage" %>
<html>
<body>
<asp:Literal ID="Literal1" runat="server" />
</body>
</html>
