<%@ Page Language="C#" Inherits="language" %>
<html>
<head><title>Language</title></head>
<body>
<form id="form1" runat="server">

</form>
</body>
</html>
