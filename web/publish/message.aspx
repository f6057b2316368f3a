<%@ Page Language="C#" AutoEventWireup="true" Inherits="message" %>
<html>
<head><title><asp:Literal ID="WebTitle" runat="server" /></title><meta name="keywords" content="<%= WebPageKeyWords[4] %>" /></head>
<body>
<p><asp:Literal ID="WebContent" runat="server" /></p>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
</body>
</html>
