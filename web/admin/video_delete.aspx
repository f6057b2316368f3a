<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_video_delete" %>
