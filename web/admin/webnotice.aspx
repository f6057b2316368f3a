<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_webnotice" %>
<html>
<body>
<form id="form1" runat="server">
<p><%= pageWords[1] %> <asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[2] %></p>
<p><textarea rows="6" cols="60" oninput="document.getElementById('Lt_content').value=this.value"><%= HttpUtility.HtmlEncode(Lt_content.Value) %></textarea><input type="hidden" id="Lt_content" runat="server" /></p>
<p><%= pageWords[5] %></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
