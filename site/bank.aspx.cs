/*
 * Records a bank remittance for a logged-in user. Page_Load sends visitors without a Session
 * "user" back, derives a per-user amount from the email and pre-fills the form. Button1_Click
 * checks the verification code in Session "code", joins the fields with '|' and passes them to
 * Md5Server.data.remit.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class bank : System.Web.UI.Page
{
    protected Label Label1;
    protected TextBox TextBox1;
    protected TextBox TextBox2;
    protected TextBox TextBox3;
    protected TextBox TextBox4;
    protected DropDownList DropDownList1;
    protected TextBox TextBox5;
    protected System.Web.UI.WebControls.Image Image1;
    protected Label Label2;
    protected Button Button1;
    protected Label Label3;
    protected System.Web.UI.WebControls.Image ImageBank;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["user"] == null)
        {            
            Response.Write
            ("<script language=javascript>alert('请先登录！');history.back();</script>");
            // Ends the response so nothing else renders for a visitor without a session.
            Response.End();
            return;
        }
        User Ouser = (User)Session["user"];
        //根据用户邮箱获取特定的附加金额
        int num = 0;
        foreach (char c in Ouser.Email)
        {
            num += c;
        }
        // Summing the email's character codes and taking mod 50 gives 0 to 49; a sum of 1234 gives
        // 34, so the amount is 99.8 + 0.34 = 100.14.
        int i = num % 50;
        double amountpay = (99.8 + (double)i / 100);
        if (amountpay == 100)
        {
            amountpay = 99.79;
        }
        string strAmount = string.Format("{0:0.00}", amountpay);
        Label1.Text = strAmount;
        // Fields are filled only on first load, so edits survive postbacks, while Label1 is
        // refreshed every time.
        if (!IsPostBack)
        {
            TextBox2.Text = strAmount;
            TextBox1.Text = Ouser.Email;
            TextBox4.Text = DateTime.Now.ToString("MM月dd日HH点mm分");
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        Label2.Text = "";
        Label3.Text = "";
        if (Session["user"] == null)
        {
            Response.Write("请先登录！<script language=javascript>alert('请先登录！');history.back();</script>");
            return;
        }
        User Ouser = (User)Session["user"];

        if (Session["code"] == null || TextBox5.Text != Session["code"].ToString())
        {
            Label2.Text = "*验证码错误";
            return;
        }

        // The amount comes from the editable TextBox2, not from strAmount.
        string strbankXml = String.Format("{0:yyyyMMddHHmmss}|{1}|{2}|{3}|{4}|{5}", DateTime.Now, Ouser.Email, TextBox2.Text, TextBox3.Text, TextBox4.Text, DropDownList1.Text);
        try
        {
            Md5Server.data OData = new Md5Server.data();
            try
            {
                OData.remit(strbankXml);
            }
            finally
            {
                // Disposes even if remit throws; the outer catch then shows the failure message.
                OData.Dispose();
            }
            Label3.Text = "汇款信息保存成功！请不要再次重复提交！";
            ImageBank.Visible = true;
        }
        catch (Exception)
        {
            Label3.Text = "由于服务器繁忙等原因，汇款信息保存失败！";
        }
    }
}
