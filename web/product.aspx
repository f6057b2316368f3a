<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_product" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[3] %>" />
<meta name="description" content="<%= WebPageKeyWords[4] %>" />
</head>
<body>
<script type="text/javascript">function changeico(src) { document.getElementById("icofocus").src = src; }</script>
<h1><asp:Literal ID="WebTitle" runat="server" /></h1>
<h2><%= pageWords[2] %></h2>
<% if (ProDataWords != null) for (int k = 0; k < ProDataWords.Count; k++) { string v = ProDataWords[k].ToString(); %>
<p><%= ProWords[k] %>: <%= v.Contains("|") ? DefaultMImage(v, 300, 300, null, ProductName) + SwithImage(v, 60, 60, ProductName, " ") : v %></p>
<% } %>
<p><%= pageWords[7] %>: <%= ProDataType %></p>
<div><asp:Literal ID="LiteralCart" runat="server" /></div>
<h2><%= pageWords[5] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<h2><%= pageWords[6] %></h2>
<div><%= NewsList1Col("", "", 10, 120) %></div>
<form method="post" action="/getinfo.aspx?action=prorply">
<input type="hidden" name="productid" value="<%= productid %>" />
<p>Name <input name="username" /></p>
<p>Contact <input name="contact" /></p>
<p><textarea name="html_content"></textarea></p>
<p>Code <input name="confirm_data" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><input type="submit" value="Send" /></p>
</form>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("product.aspx") %></div>
</body>
</html>
