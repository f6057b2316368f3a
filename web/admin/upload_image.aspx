<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_upload_image" %>
<html>
<head><title><%= pageWords[1] %></title>
<script type="text/javascript">
function setid() {
  var p = '/product/folder<%= upload_folder_number %>/<%= pro_small_image %>', d = window.opener.document;
  d.getElementById('product_last_large').value += p + ',';
  d.getElementById('large').innerHTML += '<input type="checkbox" name="product_large" value="' + p + ',' + '" checked="checked" />' + p + ' ';
  window.close();
}
</script>
</head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p><%= pageWords[2] %> <input type="file" name="image" /> <%= pageWords[3] %></p>
<p><asp:Button ID="Up_button" runat="server" OnCommand="DordatoAction" /></p>
</form>
</body>
</html>
