<%@ Page Language="C#" Inherits="code" %>
