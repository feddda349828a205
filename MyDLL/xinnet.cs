using System;
using System.Text.RegularExpressions;
using System.Web;

namespace MyDLL
{
    public class xinnet
    {
        /// <summary>
        /// Agent id, sent as client in every request and also mixed into the checksums.
        /// </summary>
        static string client = "YOUR_AGENT_ID";
        /// <summary>
        /// Not put into any request directly; it only enters the MD5 checksums in Register and
        /// GetDeleteDate.
        /// </summary>
        static string password = "YOUR_AGENT_PASSWORD";
        public xinnet()
        {
        }


        /// <summary>
        /// 获取西网日志文件名
        /// </summary>
        public static string LogFile
        {
            get
            {
                // The name depends only on the day of the month and the hour, so entries within
                // one hour share a file and names repeat each month; day 5 at 14:00 gives
                // xinnet-log-05-14.htm.
                return "xinnet-log-" + System.DateTime.Now.ToString("dd-HH") + ".htm";
            }
        }


        /// <summary>
        /// 查询域名状态
        /// </summary>
        public static string Status(string dn)
        {
            dn = dn.ToLower();
            if (dn.StartsWith("http://"))
            {
                dn = dn.Substring(7);
            }
            if (dn.StartsWith("www."))
            {
                dn = dn.Substring(4);
            }

            string strUrl = "http://www.paycenter.com.cn/cgi-bin/Status";
            // Unlike in Register, dn is not URL-encoded here.
            string strPara = "dn=" + dn + "&Enc=E&client=" + client;

            string strResult = MyWeb.Post(strUrl, strPara);

            return strResult;
        }


        /// <summary>
        /// 域名状态查询
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public static int Check(string dn)
        {
            dn = dn.ToLower();
            if (dn.StartsWith("http://"))
            {
                dn = dn.Substring(7);
            }
            if (dn.StartsWith("www."))
            {
                dn = dn.Substring(4);
            }
            // Splits at the first dot, so "abc.com.cn" gives name "abc" and suffix ".com.cn". A
            // domain without a dot returns 0 without sending a request.
            int p = dn.IndexOf(".");
            if (p < 0)
            {
                return 0;
            }
            string prefix = dn.Substring(0, p);
            string suffix = dn.Substring(p);
            string enc = "E";
            string strPara = "name=" + prefix + "&enc=" + enc + "&client=" + client + "&suffix=" + suffix;
            string strUrl = "http://www.paycenter.com.cn/cgi-bin/Check";

            string strResult = MyWeb.Post(strUrl, strPara);
            MyErr.LogFile("Check:<br>url:" + strUrl + "；para=" + strPara + "；Result=" + strResult, LogFile);
            // Takes up to three digits or minus signs after "chk1="; the single named group is
            // group 1, so "chk1=210" returns 210.
            Match m = Regex.Match(strResult, @"chk1\=(?<status>[-\d]{1,3})");
            if (m.Success)
            {
                return int.Parse(m.Result("${1}"));
            }
            else
            {
                // A reply without chk1= is thrown as a SystemException that carries the full reply
                // text.
                throw new System.SystemException(strResult);
            }
        }


        /// <summary>
        /// 域名注册接口
        /// </summary>
        /// <param name="dn">域名（无前缀）</param>
        /// <param name="uname1">用户中文名</param>
        /// <param name="uname2">用户英文名</param>
        /// <param name="rname1">域名注册商中文名</param>
        /// <param name="rname2">域名注册商英文名</param>
        /// <param name="email">注册人邮件地址</param>
        /// <returns>返回字符串</returns>
        public static string Register(string dn, string uname1, string uname2, string rname1, string rname2, string email)
        {
            dn = dn.ToLower();
            /*
            Param	required	description
            checksum	是	已加密计算之数据
            dn	是	您所要申请的域名（全小写，不含http:// www）;
            enc	是	加密方式，E为先解base64 再解码，I 为说明書 mail除第二步驟
            client	是	代理商名
            uname1	是	使用人姓名－中文（限20个中文或40个英文）;
            uname2	是	使用人姓名－英文名称
            aname2	是	社区管理委员会－英文（限30个字）;
            rname1	是	域名服务提供商－中文;
            rname2	是	域名服务提供商－英文;
            uemail	是	使用人Email
            aemail	是	域名管理Email
            othermail	否	域名代管Email
            czmail	否	原administrator Email
            */

            string enc = "E";
            string checksum = "";
            if (dn.StartsWith("http://"))
            {
                dn = dn.Substring(7);
            }
            if (dn.StartsWith("www."))
            {
                dn = dn.Substring(4);
            }
            // After stripping, a domain shorter than 3 characters returns an empty string without
            // sending a request.
            if (dn.Length < 3)
            {
                return "";
            };
            // The checksum is the hex MD5 of operation name, agent id, password, domain, email and
            // English user name, joined in that order; any change in order changes the digest.
            checksum = Encrypt.MD5("Register" + client + password + dn + email + uname2);
            // User-supplied values are URL-encoded, and the address, phone, fax and zip fields are
            // sent with fixed constant values.
            string strPara = "checksum=" + checksum + "&dn=" + HttpUtility.UrlEncode(dn) + "&enc=" + enc + "&client=" + client
                           + "&uname1=" + HttpUtility.UrlEncode(uname1) + "&uname1=" + HttpUtility.UrlEncode(uname1) + "&uname2=" + HttpUtility.UrlEncode(uname2)
                           + "&rname1=" + HttpUtility.UrlEncode(rname1) + "&rname2=" + HttpUtility.UrlEncode(rname2)
                           + "&uemail=" + HttpUtility.UrlEncode(email) + "&aemail=" + HttpUtility.UrlEncode(email)
                           + "&uaddr2=11111111&ucity2=11111111&aname2=11111111&ateln=11111111&uteln=11111111&afaxn=11111111&ufaxn=11111111&uzip=111111";
            string strUrl = "http://www.paycenter.com.cn/cgi-bin/Register";

            // Sent through Page.getPage instead of the MyWeb.Post call used by the other methods.
            string strResult = Page.getPage(strUrl, strPara, false); //参数已编码
            return strResult;
        }

        /// <summary>
        /// 获取域名删除日期
        /// </summary>
        public static string GetDeleteDate(string dn)
        {
            dn = dn.ToLower();
            string enc = "";
            string checksum = "";
            if (dn.StartsWith("http://"))
            {
                dn = dn.Substring(7);
            }
            if (dn.StartsWith("www."))
            {
                dn = dn.Substring(4);
            }

            if (dn.EndsWith(".cn"))
            {
                enc = "E";
            }
            else
            {
                enc = "E";
            }

            // The checksum is the hex MD5 of operation name, agent id, password and domain,
            // followed by the literal "E".
            checksum = Encrypt.MD5("GetProductKey" + client + password + dn + "E");
            // keyname=ExpireDate names the value requested, and the reply is logged and returned
            // without parsing.
            string strPara = "enc=" + enc + "&client=" + client + "&name=" + dn + "&keyname=ExpireDate" + "&checksum=" + checksum;
            string strUrl = "http://www.paycenter.com.cn/cgi-bin/GetProductKey";

            string strResult = MyWeb.Post(strUrl, strPara);
            MyErr.LogFile("GetDeleteDate:<br>url:" + strUrl + "；para=" + strPara + "；Result=" + strResult, LogFile);
            return strResult;
        }
    }
}
