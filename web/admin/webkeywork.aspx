<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_webkeywork" %>
<html>
<body>
<form id="form1" runat="server">
<p><%= pageWords[7] %></p>
<p><%= pageWords[1] %> <asp:TextBox ID="page_title" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="page_author" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="page_copyright" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="page_description" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="page_keywords" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="page_classification" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
