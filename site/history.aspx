<%@ Page Language="C#" Inherits="history" %>
<html>
<head><title>History</title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="LabelTitle" runat="server" Text="History" /><br />
<asp:GridView ID="GridView1" runat="server" /><br />
<asp:Label ID="LabelMsg" runat="server" />
</form>
</body>
</html>
