/*
 * Looks up places for IP addresses in two ways: by handing work to an IPScaner pointed at a local
 * data file, or by turning a dotted address into a number and querying an address-range table. The
 * three scanner-based methods search for their file the same way: first a fixed path on drive C,
 * then the same file name under the web application root when a request context exists. If a
 * context exists and neither file is found, they return a message instead of a result. iplong is
 * the only parser and returns -1 on bad input, which SearchIP0 checks before it queries.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace MyDLL
{
    /// <summary>
    /// IP 的摘要说明
    /// </summary>
    public class IP
    {
        /// <summary>
        /// Passes the city and offset straight to the scanner's CityIP; unlike the other lookups,
        /// it sets no IP and appends no ErrMsg.
        /// </summary>
        public static string CityIP(string city,int offset)
        {
            RalteNex.WebSite.BusinessRules.IPScaner ip = new RalteNex.WebSite.BusinessRules.IPScaner();
            //找到数据文件
            string DataPath = @"C:\IP\CoralWry.dat";
            if (!File.Exists(DataPath))
            {
                // Outside a web request there is no context, so the fixed path is kept as it is
                // and handed to the scanner.
                if (System.Web.HttpContext.Current != null)
                {
                    DataPath = System.Web.HttpContext.Current.Server.MapPath("~/CoralWry.dat");
                    if (!File.Exists(DataPath))
                    {
                        return "没有数据文件" + DataPath;
                    }
                }
            }
            ip.DataPath = DataPath;
            return ip.CityIP(city,offset);
        }
        public IP()
        {
        }

        /// <summary>
        /// 查询一个IP地址，得到地址的总结描述。
        /// （运营商描述比较模糊）
        /// </summary>
        /// <param name="textip">ip地址的字符串</param>
        /// <returns>国家</returns>
        public static string SearchIP(string textip)
        {
            RalteNex.WebSite.BusinessRules.IPScaner ip=new RalteNex.WebSite.BusinessRules.IPScaner();
            // Trimming strips spaces around a pasted address before the scanner sees it; a null
            // textip throws here.
            string IP=textip.Trim();
            ////找到数据文件
            string DataPath = @"C:\IP\CoralWry.dat";
            if (!File.Exists(DataPath))
            {
                if (System.Web.HttpContext.Current != null)
                {
                    DataPath = System.Web.HttpContext.Current.Server.MapPath("~/CoralWry.dat");
                    if (!File.Exists(DataPath))
                    {
                        return "没有数据文件" + DataPath;
                    }
                }
            }
            ip.DataPath = DataPath;
            ip.IP = IP;
            // Whatever ErrMsg holds is appended after the country, so callers get one combined
            // string.
            return ip.IPCountry() + ip.ErrMsg;
        }
        /// <summary>
        /// 查询一个IP地址，详细描述国家和地区，
        /// 以及运营商相关信息
        /// </summary>
        /// <param name="textip">需要查询的IP地址</param>
        /// <returns>详细描述</returns>
        public static string SearchIPDetail(string textip)
        {
            RalteNex.WebSite.BusinessRules.IPScaner ip = new RalteNex.WebSite.BusinessRules.IPScaner();
            string IP = textip.Trim();
            //找到数据文件
            string DataPath=@"c:\IP\QQWry.dat";
            if (!File.Exists(DataPath))
            {
                if (System.Web.HttpContext.Current != null)
                {
                    DataPath = System.Web.HttpContext.Current.Server.MapPath("~/QQWry.dat");
                    if (!File.Exists(DataPath))
                    {
                        return "没有数据文件" + DataPath;
                    }
                }
            }
            ip.DataPath = DataPath;
            ip.IP = IP;
            string location= ip.IPLocation() + ip.ErrMsg;
            // A fixed marker text is removed from the combined location before it is returned.
            location = location.Replace("CZ88.NET", "");
            return location;
        }

        /// <summary>
        /// 把一个ip地址转换成一个数字
        /// </summary>
        /// <param name="textip"></param>
        /// <returns></returns>
        public static Int64 iplong(string textip)
        {
            Match M = Regex.Match(textip, @"(?<n1>\d{1,3})\.(?<n2>\d{1,3})\.(?<n3>\d{1,3})\.(?<n4>\d{1,3})");
            if (!M.Success)
                return -1;

            //一个 ip  
            //n1 n2 n3 n4
            //n1*256*256*256+n2*256*256+n3*256+n4
            Int64 intip = 0;
            // Each group has at most three digits, so int.Parse cannot overflow; the range check
            // below is still needed because 999 matches the pattern.
            Int64 n1 = int.Parse(M.Result("${n1}"));
            Int64 n2 = int.Parse(M.Result("${n2}"));
            Int64 n3 = int.Parse(M.Result("${n3}"));
            Int64 n4 = int.Parse(M.Result("${n4}"));
            if (n1 > 255 || n2 > 255 || n3 > 255 || n4 > 255)
                return -1;
            intip = n1 * 256 * 256 * 256 + n2 * 256 * 256 + n3 * 256 + n4;
            return intip;
        }

        /// <summary>
        /// 从数据库中获取某个IP地址所在国家和地区
        /// </summary>
        /// <param name="textip"></param>
        /// <returns></returns>
        public static string SearchIP0(string textip)
        {
            // A negative value means iplong rejected the text, and the error message is returned
            // without opening the database.
            Int64 i = iplong(textip);
            if (i < 0)
                return "非法的ip格式";
            MyDLL.SQL.DB db = new MyDLL.SQL.DB();
            // Takes the row whose inclusive range ip1 to ip2 contains i, with country and city
            // joined in the query.
            string sql="select top 1 country+city from dv_address where ip1<="+i +" and ip2>="+i;
            string area = db.Execute4String(sql);
            db.Close();
            return area;
        }
    }
}
