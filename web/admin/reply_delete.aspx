<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_reply_delete" %>
