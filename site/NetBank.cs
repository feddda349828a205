/*
 * Builds the redirect URL for a bank payment gateway. The order id is the current time down to
 * milliseconds, and the return URL is netbank_receive.aspx resolved against the current request.
 * v_md5info is the upper-cased MD5 (length 32) of amount, currency, order id, merchant id, return
 * URL and the NetBankKey app setting, joined in that order.
 */
using System;
using System.Web;

/// <summary>
/// 网银在线支付，返回页为 netbank_receive.aspx
/// </summary>
public class NetBank
{
    static string gateway = "https://pay3.chinabank.com.cn/PayGate";
    static string v_mid = "YOUR_MERCHANT_ID";
    static string key = System.Web.Configuration.WebConfigurationManager.AppSettings["NetBankKey"];

    /// <summary>
    /// 支付网关的地址，remark1 为用户邮箱，remark2 为 ip
    /// </summary>
    public static string GetUrl(string pmode, string ip, string email, int amount)
    {
        // Two payments started in the same millisecond get the same order id.
        string v_oid = DateTime.Now.ToString("yyyyMMddHHmmssfff");
        string v_amount = amount.ToString();
        string v_moneytype = "CNY";
        string v_url = new Uri(HttpContext.Current.Request.Url, "netbank_receive.aspx").ToString();
        string v_md5info = Common.md5(v_amount + v_moneytype + v_oid + v_mid + v_url + key, 32).ToUpper();

        return gateway + "?v_mid=" + v_mid + "&v_oid=" + v_oid + "&v_amount=" + v_amount + "&v_moneytype=" + v_moneytype
            + "&v_url=" + HttpUtility.UrlEncode(v_url) + "&v_md5info=" + v_md5info
            + "&remark1=" + HttpUtility.UrlEncode(email) + "&remark2=" + HttpUtility.UrlEncode(ip) + "&pmode=" + HttpUtility.UrlEncode(pmode);
    }
}
