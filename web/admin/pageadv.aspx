<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_pageadv" %>
<html>
<head><title><%= pageWords[13] %></title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="Class_Label" runat="server" />
<p><asp:Literal ID="Literal1" runat="server" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:HiddenField ID="HiddenField2" runat="server" />
<p><%= pageWords[4] %> <asp:TextBox ID="adv_page" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="adv_words" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="adv_link" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="adv_code" runat="server" TextMode="MultiLine" /></p>
<p><%= pageWords[12] %> <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
