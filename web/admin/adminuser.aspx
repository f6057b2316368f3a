<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_adminuser" %>
<html>
<body>
<form id="form1" runat="server">
<asp:Label ID="Class_Label" runat="server" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><%= pageWords[3] %> <asp:TextBox ID="user_account" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="user_password" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /> <asp:Literal ID="Literal1" runat="server" /></p>
</form>
</body>
</html>
