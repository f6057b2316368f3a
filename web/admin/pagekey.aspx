<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.admin_pagekey" %>
<html>
<head><title><%= ProductName %></title></head>
<body>
<form id="form1" runat="server">
<p><%= productid %> <%= ProductName %> <%= ProDataType %> <%= ProDataPrice1 %> <%= ProDataPrice2 %></p>
<p><asp:Label ID="LtProWords" runat="server" /></p>
<p><asp:Label ID="LtProDataWords" runat="server" /></p>
<p><asp:Label ID="Copy_right_html" runat="server" /></p>
</form>
</body>
</html>
