<%@ Page Language="C#" Inherits="bank" %>
<html>
<head><title>银行汇款</title></head>
<body>
<form id="form1" runat="server">
应汇金额：<asp:Label ID="Label1" runat="server" /><br />
邮箱：<asp:TextBox ID="TextBox1" runat="server" /><br />
金额：<asp:TextBox ID="TextBox2" runat="server" /><br />
汇款人：<asp:TextBox ID="TextBox3" runat="server" /><br />
汇款时间：<asp:TextBox ID="TextBox4" runat="server" /><br />
银行：<asp:DropDownList ID="DropDownList1" runat="server">
<asp:ListItem>工商银行</asp:ListItem>
<asp:ListItem>建设银行</asp:ListItem>
<asp:ListItem>农业银行</asp:ListItem>
<asp:ListItem>招商银行</asp:ListItem>
</asp:DropDownList><br />
验证码：<asp:TextBox ID="TextBox5" runat="server" /> <asp:Image ID="Image1" runat="server" ImageUrl="code.aspx" AlternateText="验证码" />
<asp:Label ID="Label2" runat="server" /><br />
<asp:Button ID="Button1" runat="server" Text="提交" OnClick="Button1_Click" /><br />
<asp:Label ID="Label3" runat="server" /><br />
<asp:Image ID="ImageBank" runat="server" Visible="false" AlternateText="汇款信息已保存" />
</form>
</body>
</html>
