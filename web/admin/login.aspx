<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_login" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<p><%= pageNameTitle %> <asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="user_name" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="user_password" runat="server" TextMode="Password" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="confirm_data" runat="server" /> <img src="image.aspx" alt="<%= pageWords[5] %>" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Sign in" OnClick="Button1_Click" /></p>
<p><%= pageWords[6] %></p>
</form>
</body>
</html>
