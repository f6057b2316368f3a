<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.admin_orderview" %>
<html>
<body>
<form id="form1" runat="server">
<p><%= pageWords[1] %> <asp:Literal ID="sessionid" runat="server" /></p>
<p><%= pageWords[2] %> <asp:Literal ID="total_price" runat="server" /></p>
<p><%= pageWords[3] %> <asp:Literal ID="user_name" runat="server" /></p>
<p><%= pageWords[4] %> <asp:Literal ID="user_telephone" runat="server" /></p>
<p><%= pageWords[5] %> <asp:Literal ID="user_address" runat="server" /></p>
<p><%= pageWords[6] %> <asp:Literal ID="user_zipcode" runat="server" /></p>
<p><%= pageWords[7] %> <asp:Literal ID="user_email" runat="server" /></p>
<p><%= pageWords[8] %> <asp:Literal ID="order_time" runat="server" /></p>
<p><%= pageWords[9] %> <asp:Literal ID="user_remark" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Back" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
