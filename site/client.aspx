<%@ Page Language="C#" Inherits="client" %>
<html>
<head><title>Client</title></head>
<body>
<form id="form1" runat="server">

</form>
</body>
</html>
