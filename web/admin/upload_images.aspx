<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_upload_images" %>
<html>
<head><title><%= pageWords[1] %></title>
<script type="text/javascript">function setid() { location.href = 'upload_images.aspx?id=<%= imageid %>'; }</script>
</head>
<body>
<form id="form1" runat="server">
<p><%= pageWords[2] %> <asp:FileUpload ID="File1" runat="server" /> <%= pageWords[3] %></p>
<p><asp:Button ID="Up_button" runat="server" OnCommand="DordatoAction" /></p>
</form>
<p><%= pageWords[6] %></p>
<iframe src="uplist.aspx?id=<%= imageid %>" width="500" height="300"></iframe>
</body>
</html>
