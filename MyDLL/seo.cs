/*
 * Scrapes web pages into site metrics: a PageRank digit, Google result counts for site:, link: and
 * exact-phrase queries, a rank from another lookup page, a domain expiry date, a host's first IP
 * address, and a site's position in Google or Baidu results for a keyword. Each method builds a
 * query URL, downloads it through MyWeb and pulls a value out of the HTML with a regular
 * expression. Errors are caught and turned into return values such as -1, 0, 100, 1000 or fixed
 * strings, which differ from method to method.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;

namespace MyDLL
{
    public class seo
    {
        public seo()
        { 
        }

        /// <summary>
        /// Returns the single digit after "PageRank" on the lookup page, or -1 when the phrase is
        /// missing or anything throws; url is appended without encoding.
        /// </summary>
        public static int GetPR(string url)
        {
            try
            {
                string tmp = MyWeb.Download("http://rankwhere.com/google-page-rank.php?url=" + url);

                Match m = Regex.Match(tmp, "PageRank (?<pr>\\d) out", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    // $1 refers to the named group pr because it is the pattern's only group.
                    string pr = m.Result("$1");
                    return int.Parse(pr);
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception exp)
            {
                return -1;
            }
        }

        public static int GetGoogleSite(string url)
        {
            try
            {
                string tmp = MyWeb.Download("http://www.google.com/search?hl=zh-CN&q=site%3A" + url);
                // Commas are stripped so that a count shown as 1,234 parses as 1234.
                tmp = tmp.Replace(",", "");

                // A match returns the bolded count. Otherwise the fixed phrase checked next yields
                // 0, and any other page yields -1. A count too large for int throws in int.Parse,
                // and the catch also returns -1.
                Match m = Regex.Match(tmp, "<b>(?<pr>\\d+)</b> 项", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    string pr = m.Result("$1");
                    return int.Parse(pr);
                }
                else if (tmp.IndexOf("找不到和您的查询") > 0)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception exp)
            {
                return -1;
            }
        }

        public static int GetGoogleLink(string url)
        {
            try
            {
                // Parsed the same way as GetGoogleSite, but with a link: query instead of site:.
                string tmp = MyWeb.Download("http://www.google.com/search?hl=zh-CN&q=link%3A" + url);
                tmp = tmp.Replace(",", "");

                Match m = Regex.Match(tmp, "<b>(?<pr>\\d+)</b> 项", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    string pr = m.Result("$1");
                    return int.Parse(pr);
                }
                else if (tmp.IndexOf("找不到和您的查询") > 0)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception exp)
            {
                return -1;
            }
        }

        public static int GetGoogleWord(string url)
        {
            try
            {
                // The text is wrapped in encoded quotes to search for the exact phrase, and the
                // pattern below allows one optional whitespace character before the suffix.
                string tmp = MyWeb.Download("http://www.google.com/search?hl=zh-CN&q=%22" + url + "%22");
                tmp = tmp.Replace(",", "");
                Match m = Regex.Match(tmp, "<b>(?<pr>\\d+)</b>\\s{0,1}项", RegexOptions.IgnoreCase);

                if (m.Success)
                {
                    string pr = m.Result("$1");
                    return int.Parse(pr);
                }
                else if (tmp.IndexOf("找不到和您的查询") > 0)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception exp)
            {
                return -1;
            }
        }

        public static int GetUrlAlexa(string url)
        {
            try
            {
                string weburl = "http://www.123cha.com/alexa/?url=" + url;
                string tmp = MyWeb.DownloadUnicode(weburl);

                // The captured rank keeps its thousands separators, which are removed before
                // parsing. A missing match and any exception both return 0.
                string regstr = "排名为&nbsp;<font color='red'>([\\d,]+)</font></b>";
                Match m = Regex.Match(tmp, regstr, RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    string midstr = m.Result("$1");

                    midstr = midstr.Replace(",", "");

                    return int.Parse(midstr);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception exp)
            {
                return 0;
            }
        }
        /// <summary>
        /// 本函数是获得url的首个ip
        /// 注意有可能url所对应的ip为多个，所以用户程序想尽可能的全面，可以用循环的办法。
        /// 再调用的时候可以这样： 
        /// string url="www.163.com" ;
        /// System.Net.IPHostEntry hostEntry = new System.Net.IPHostEntry () ;
        ///  //获得url对应的ip信息存储到IPHostEntry结构体中
        ///  hostEntry = System.Net.Dns.GetHostEntry ( url ) ;
        ///  //循环输出每一个ip地址的字符串类型过程略。
        /// for(int index=0;index<hostEntry.AddressList.Length;index++)
        /// {
        ///  //转出ip地址的字符串类型过程略。
        /// }   
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetHostIP(string url, string DeleteDate)
        {

            url = url.ToLower().Replace("http://", "");

            System.Net.IPHostEntry hostEntry = new System.Net.IPHostEntry();
            string ip = "";

            try
            {
                //获得url对应的ip信息存储到IPHostEntry结构体中
                hostEntry = System.Net.Dns.GetHostEntry(url);
                //输出ip地址
                ip = hostEntry.AddressList[0].ToString();
            }
            catch (Exception exp)
            {
                // A failed lookup, or an empty address list that makes index 0 throw, is logged to
                // LogFile and leaves ip as an empty string.
                MyErr.LogFile("GetHostIP-" + url + "-" + exp.Message, LogFile);//记录log
            }

            return ip;
        }

        public static string GetUrlDeleteDate(string url)
        {
            url = url.ToLower();
            if (url.StartsWith("http://"))
            {
                url = url.Remove(0, 7);
            }
            if (url.StartsWith("www."))
            {
                url = url.Remove(0, 4);
            }

            // Domains ending in edu.cn return the literal "7" without any lookup.
            if (url.EndsWith("edu.cn")) return "7";

            // Domains ending in .cn query one whois page and all others query another. Both
            // capture a four-digit year, month and day joined by dashes, and hour:minute, and
            // return that text unparsed.
            if (url.EndsWith(".cn"))
            {
                try
                {
                    string weburl = "http://ewhois.cnnic.net.cn/whois?value=" + url + "&entity=domain";
                    string tmp = MyWeb.DownloadUnicode(weburl);

                    // .+ is greedy, so if several timestamps follow the label on one line, the
                    // last one is captured.
                    string s_tmp = "过期日期.+(?<date>\\d{4}-\\d{1,2}-\\d{1,2} \\d{1,2}:\\d{1,2})";
                    Match m_tmp = Regex.Match(tmp, s_tmp, RegexOptions.IgnoreCase);
                    if (m_tmp.Success)
                    {
                        string str = m_tmp.Result("$1");
                        return str;
                    }
                    else if (tmp.IndexOf("你所查询的信息不存在") > 0)
                    {
                        // If the date is missing, this fixed phrase returns "9999". A page with
                        // neither falls out of the try to the empty-string return at the end.
                        return "9999";
                    }
                }
                catch (Exception exp)
                {
                    return "0";
                }
            }
            else
            {
                try
                {
                    string weburl = "http://www.xwhois.com/default.asp?domain=" + url;
                    string tmp = MyWeb.DownloadUnicode(weburl);

                    string s_tmp = "Expiration Date:.+(?<date>\\d{4}-\\d{1,2}-\\d{1,2} \\d{1,2}:\\d{1,2})";
                    Match m_tmp = Regex.Match(tmp, s_tmp, RegexOptions.IgnoreCase);
                    if (m_tmp.Success)
                    {
                        string str = m_tmp.Result("$1");
                        return str;
                    }
                    else
                    {
                        // Outside .cn, a missing date returns "88", and in both branches an
                        // exception returns "0".
                        return "88";
                    }
                }
                catch (Exception exp)
                {
                    return "0";
                }
            }

            return "";
        }

        //#008000\>(?<url>\S*)
        public static int GetGooglePaiming(string siteurl, string key)
        {
            string url = "";
            string html = "";
            string regstr = "";

            int curpaiming = 0;

            siteurl = siteurl.ToLower();
            if (siteurl.StartsWith("http://"))
                siteurl = siteurl.Substring(7);

            //newwindow=1对结果无影响
            //safe=strict,moderate,off

            for (int pagenum = 0; pagenum < 100; pagenum = pagenum + 100)
            {
                // The loop body runs only once, with pagenum 0, and requests 100 results on one
                // page; key goes into the query without encoding.
                url = "http://www.google.com/search?num=100&hl=zh-CN&inlang=zh-CN&ie=GB2312&newwindow=1&safe=off&q=" + key + "&start=" + pagenum.ToString();
                try
                {
                    html = MyWeb.Download(url, true);
                }
                catch
                {
                    //write log
                    MyErr.LogFile("google下载失败" + url);
                    return -1;
                }

                // Each match captures the run of non-space characters after "#008000>" as one
                // result URL.
                regstr = "#008000\\>(?<url>\\S*)";
                Regex regmatch = new Regex(regstr, RegexOptions.IgnoreCase);

                Match m = regmatch.Match(html);
                if (!m.Success)
                {
                    curpaiming = 1000;//结果没有对应的XXX，排名赋值为1000
                    break;
                }

                // Rank counts up from pagenum for each captured URL in order, so with pagenum 0
                // the third URL, if it contains the site, returns 3.
                curpaiming = pagenum;
                while (m.Success)
                {
                    url = m.Result("$1");
                    url = url.ToLower();
                    curpaiming = curpaiming + 1;
                    if (url.IndexOf(siteurl) >= 0)
                    {
                        return curpaiming;
                    }
                    m = m.NextMatch();
                }
            }

            // Returned when no captured URL contains the site; -1 is returned only when the
            // download throws.
            return 1000;
        }

        public static int GetBaiduPaiming(string siteurl, string key)
        {
            string url = "";
            string html = "";
            string regstr = "";

            int curpaiming = 0;

            siteurl = siteurl.ToLower();
            if (siteurl.StartsWith("http://"))
                siteurl = siteurl.Substring(7);

            // Fetches up to ten pages of ten results, with pn 0, 10, ... 90, so ranks run from 1
            // to 100.
            for (int pagenum = 0; pagenum < 100; pagenum = pagenum + 10)
            {
                url = "http://www.baidu.com/baidu?word=" + key + "&cl=3&rn=10&pn=" + pagenum.ToString();
                try
                {
                    html = MyWeb.Download(url, true);
                }
                catch
                {
                    //write log
                    MyErr.LogFile(key + "google下载失败");
                    return -1;
                }

                regstr = "#008000\\>(?<url>\\S*)";
                Regex regmatch = new Regex(regstr, RegexOptions.IgnoreCase);

                Match m = regmatch.Match(html);
                if (!m.Success)
                {
                    // A page with no captured URLs ends the search with 100, the same value as
                    // never finding the site.
                    curpaiming = 100;
                    break;
                }

                // With pagenum 20, the third URL on that page gives rank 23.
                curpaiming = pagenum;
                while (m.Success)
                {
                    url = m.Result("$1");
                    url = url.ToLower();
                    curpaiming = curpaiming + 1;
                    if (url.IndexOf(siteurl) >= 0)
                    {
                        return curpaiming;
                    }
                    m = m.NextMatch();
                }
            }
            return 100;
        }

        /// <summary>
        /// Log file name that GetHostIP passes to MyErr.LogFile; the ranking methods call
        /// MyErr.LogFile without it.
        /// </summary>
        public static string LogFile = "seo-log.htm";
    }
}
