<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_user" %>
<html>
<body>
<p><%= pageWords[1] %> <asp:Literal ID="user_name" runat="server" /></p>
<p><%= pageWords[2] %> <asp:Literal ID="user_telephone" runat="server" /></p>
<p><%= pageWords[3] %> <asp:Literal ID="user_email" runat="server" /></p>
<p><%= pageWords[4] %> <asp:Literal ID="user_qq" runat="server" /></p>
<p><%= pageWords[5] %> <asp:Literal ID="user_http" runat="server" /></p>
<p><%= pageWords[6] %> <asp:Literal ID="user_remark" runat="server" /></p>
<p><%= pageWords[7] %> <asp:Literal ID="user_photo" runat="server" /></p>
<p><%= pageWords[8] %> <asp:Literal ID="user_regtime" runat="server" /></p>
<p><%= pageWords[9] %> <asp:Literal ID="user_lastlogin" runat="server" /></p>
</body>
</html>
