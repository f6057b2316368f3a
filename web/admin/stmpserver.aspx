<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_stmpserver" %>
<html>
<body>
<form id="form1" runat="server">
<p><%= pageWords[5] %> <asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[1] %> <asp:TextBox ID="send_stmpserver" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="send_address" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="send_password" runat="server" TextMode="Password" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="send_port" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
