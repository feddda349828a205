<%@ Page Language="C#" Inherits="ASP.exit" %>
<html>
<head><title>Exit</title></head>
<body>
<form id="form1" runat="server">

</form>
</body>
</html>
