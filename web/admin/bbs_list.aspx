<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_bbs_list" %>
<html>
<body>
<asp:Literal ID="Class_Label" runat="server" />
</body>
</html>
