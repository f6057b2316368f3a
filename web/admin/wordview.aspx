<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_wordview" %>
<html>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:HiddenField ID="HiddenField2" runat="server" />
<p><%= pageWords[1] %> <asp:Literal ID="say_title" runat="server" /></p>
<p><%= pageWords[2] %> <asp:Literal ID="say_user" runat="server" /></p>
<p><%= pageWords[3] %> <asp:Literal ID="say_telephone" runat="server" /></p>
<p><%= pageWords[4] %> <asp:Literal ID="say_email" runat="server" /></p>
<p><%= pageWords[5] %> <asp:Literal ID="say_remark" runat="server" /></p>
<p><%= pageWords[6] %> <asp:Literal ID="say_file" runat="server" /></p>
<p><%= pageWords[7] %> <asp:Literal ID="say_time" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Delete" OnClick="Button1_Click" /> <asp:Button ID="Button2" runat="server" Text="Back" OnClick="Button2_Click" /></p>
</form>
</body>
</html>
