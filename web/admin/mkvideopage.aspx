<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_mkvideopage" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
