<%@ Control Language="C#" AutoEventWireup="true" Inherits="publish_webtop" %>
<div><a href="/"><img src="/images/logo.gif" alt="" border="0" /></a></div>
<div><asp:Literal ID="WebTopMenu" runat="server" /></div>
<div><asp:Literal ID="WebMainMenu" runat="server" /></div>
<div><asp:Literal ID="WebAuthour" runat="server" /> <asp:Literal ID="WebNotice" runat="server" /></div>
<div><asp:Literal ID="WebKeyLink" runat="server" /></div>
