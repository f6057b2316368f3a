<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_sendemail" %>
<html>
<body>
<form id="form1" runat="server">
<p><%= pageWords[4] %> <asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[1] %> <asp:TextBox ID="email_subject" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="sendtoemail" runat="server" /></p>
<p><%= pageWords[3] %></p>
<p><textarea rows="6" cols="60" oninput="document.getElementById('Lt_content').value=this.value"><%= HttpUtility.HtmlEncode(Lt_content.Value) %></textarea><input type="hidden" id="Lt_content" runat="server" /></p>
<p><%= pageWords[5] %></p>
<p><asp:Button ID="Button1" runat="server" Text="Send" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
