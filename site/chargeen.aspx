<%@ Page Language="C#" Inherits="Charge" %>
<html>
<head><title>Charge</title></head>
<body>
<form id="form1" runat="server">
Choose the amount:<br />
<asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Pay 100" OnClick="ImageButton1_Click" /><br />
<asp:ImageButton ID="ImageButton3" runat="server" AlternateText="Pay 1000" OnClick="ImageButton3_Click" />
</form>
</body>
</html>
