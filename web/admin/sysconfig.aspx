<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_sysconfig" %>
<html>
<body>
<form id="form1" runat="server">
<p><asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[1] %> <asp:TextBox ID="user_say" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="thecart" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="subtitle" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="html" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
<p><%= pageWords[8] %>: <%= pageWords[9] %> <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" /></p>
<p><%= pageWords[11] %> <asp:TextBox ID="sqlstring" runat="server" TextMode="MultiLine" /></p>
<p><%= pageWords[13] %> <asp:Button ID="Button3" runat="server" Text="Run" OnClick="Button3_Click" /></p>
</form>
</body>
</html>
