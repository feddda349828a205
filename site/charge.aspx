<%@ Page Language="C#" Inherits="Charge" %>
<html>
<head><title>充值</title></head>
<body>
<form id="form1" runat="server">
选择充值金额：<br />
<asp:ImageButton ID="ImageButton1" runat="server" AlternateText="充值 100 元" OnClick="ImageButton1_Click" /><br />
<asp:ImageButton ID="ImageButton3" runat="server" AlternateText="充值 1000 元" OnClick="ImageButton3_Click" />
</form>
</body>
</html>
