<%@ Page Language="C#" Inherits="netbank_receive" %>
<html>
<head><title>Payment</title></head>
<body>
<form id="form1" runat="server">

</form>
</body>
</html>
