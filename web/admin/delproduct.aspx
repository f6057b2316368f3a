<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_delproduct" %>
