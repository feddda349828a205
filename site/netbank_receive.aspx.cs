/*
 * Handles a payment notification from a net bank by reading the order fields from the request and
 * checking their MD5 signature against a key from app settings. Only a matching signature with
 * status "20" credits the account named by remark1 through data.Charge. The returned balance is
 * then copied into the session user, or a "pay" cookie is set, before redirecting home.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.Mail;
using System.Net.Mail;

using MyDLL;
using Md5Server;

public partial class netbank_receive : System.Web.UI.Page
{
    protected String v_oid;
    protected String v_pstatus;
    protected String v_pstring;
    protected String v_pmode;
    protected String v_md5str;
    protected String v_amount;
    protected String v_moneytype;
    protected String remark1;
    protected String remark2;
    protected String status_msg;

    protected void Page_Load(object sender, EventArgs e)
    {
        String verifyKey = System.Web.Configuration.WebConfigurationManager.AppSettings["NetBankKey"];
        v_oid = Request["v_oid"];
        v_pstatus = Request["v_pstatus"];
        v_pstring = Request["v_pstring"];
        v_pmode = Request["v_pmode"];
        v_md5str = Request["v_md5str"];
        v_amount = Request["v_amount"];
        v_moneytype = Request["v_moneytype"];
        remark1 = Request["remark1"];
        remark2 = Request["remark2"]; 

        // The signed string is order id, status, amount and currency type, then the key, in that
        // order; any other order gives a different digest and verification fails.
        String verifyStr = v_oid + v_pstatus + v_amount + v_moneytype + verifyKey;
        // ToUpper means the sender's digest must be uppercase hex to match.
        String verifyMd5Str = FormsAuthentication.HashPasswordForStoringInConfigFile(verifyStr, "MD5").ToUpper();

        if (verifyMd5Str == v_md5str && v_pstatus.Equals("20"))
        {
            String md5user = remark1;
            //count point
            try
            {
                data db = new data();
                int Balance=0;
                // Parsing as double and casting truncates, so "100.50" becomes 100.
                int amount = (int)double.Parse(v_amount);
                int point = 0;

                // Only exactly 100 or 1000 earn points (1000 or 20000); any other amount is
                // charged with 0 points.
                if (amount == 100)
                {
                    point = 1000;
                }
                else if (amount == 1000)
                {
                    point = 20000;
                }

                // Charge returns the new balance through the ref parameter.
                db.Charge(v_oid, Request.UserHostAddress,md5user, amount, point,ref  Balance);

                if (Session["user"] != null)
                {
                    User user = ((User)Session["user"]);
                    user.Balance = Balance;
                }
                else
                {
                    Response.Cookies["pay"].Value = "true";
                    Response.Cookies["pay"].Expires=DateTime .Now.AddDays(1);
                }

                // Passing false lets the request finish without ending the response, so no abort
                // exception reaches the catch below.
                Response.Redirect("default.aspx", false);
            }
            catch (Exception ee)
            {
                MyErr.WebLog(ee.Message);
                Response.Write("Error!");
            }
        }
        else
        {
            Response.Write("verify error");
        }
    }
}
