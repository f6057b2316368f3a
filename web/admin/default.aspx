<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_default" %>
<html>
<frameset cols="200,*">
<frame name="left" src="left.aspx" />
<frame name="right" src="right.aspx" />
</frameset>
</html>
