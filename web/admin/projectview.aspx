<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_projectview" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<p><%= pageWords[2] %> <asp:Literal ID="code_title" runat="server" /></p>
<p><%= pageWords[3] %> <asp:Literal ID="tech_lang" runat="server" /></p>
<p><%= pageWords[4] %> <asp:Literal ID="operation_os" runat="server" /></p>
<p><%= pageWords[5] %> <asp:Literal ID="code_time" runat="server" /></p>
<p><%= pageWords[6] %> <asp:Literal ID="code_money" runat="server" /></p>
<p><%= pageWords[7] %> <asp:Literal ID="code_exp" runat="server" /></p>
<p><%= pageWords[8] %> <asp:Literal ID="FileUpload1" runat="server" /></p>
<p><%= pageWords[9] %> <asp:Literal ID="user_name" runat="server" /></p>
<p><%= pageWords[10] %> <asp:Literal ID="user_telephone" runat="server" /></p>
<p><%= pageWords[11] %> <asp:Literal ID="user_qq" runat="server" /></p>
<p><%= pageWords[12] %> <asp:Literal ID="user_email" runat="server" /></p>
<p><%= pageWords[13] %> <asp:Literal ID="code_now" runat="server" /></p>
</body>
</html>
