<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_promodify" %>
<html>
<head><title><%= pageWords[1] %></title>
<script type="text/javascript">function upload() { window.open('upload_image.aspx', 'up', 'width=400,height=200'); }</script>
</head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<p><%= pageWords[3] %> <asp:DropDownList ID="ptypeid" runat="server" /></p>
<table><asp:Label ID="LabelColum" runat="server" /></table>
<p><input type="hidden" id="Lt_content" runat="server" /></p>
<p><%= pageWords[4] %> <asp:DropDownList ID="ItemCount" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ItemCount_SelectedIndexChanged"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList> <asp:CheckBox ID="CheckBox1" runat="server" /></p>
<asp:Table ID="Table1" runat="server" />
<p><a href="javascript:upload()"><%= pageWords[4] %></a> <span id="large"></span></p>
<input type="hidden" name="product_last_large" id="product_last_large" value="" />
<asp:HiddenField ID="catalogid" runat="server" /><asp:HiddenField ID="productid" runat="server" />
<p><asp:Button ID="sub_button" runat="server" Text="Save" OnCommand="DordatoAction" /></p>
</form>
</body>
</html>
