/*
 * Turns a URL into page text. Download(url), the gb2312=false case and Post pass straight to
 * Page.getPage, while the GB2312 and UTF-8 variants fetch raw bytes with a WebClient and decode
 * them with that encoding.
 */
using System;
using System.Net;
using System.Text;

namespace MyDLL
{
    /// <summary>
    /// 抓取网页，交给 Page.getPage
    /// </summary>
    public class MyWeb
    {
        public static string Download(string url)
        {
            return Page.getPage(url);
        }

        /// <summary>
        /// 抓取网页，gb2312 为 true 时按 GB2312 解码
        /// </summary>
        public static string Download(string url, bool gb2312)
        {
            if (!gb2312)
            {
                return Page.getPage(url);
            }
            return Download(url, Encoding.GetEncoding("GB2312"));
        }

        /// <summary>
        /// 抓取网页，按 UTF-8 解码
        /// </summary>
        public static string DownloadUnicode(string url)
        {
            return Download(url, Encoding.UTF8);
        }

        static string Download(string url, Encoding encoding)
        {
            using (WebClient client = new WebClient())
            {
                // The caller's encoding is used as is, and any charset the server declares is
                // ignored.
                return encoding.GetString(client.DownloadData(url));
            }
        }

        public static string Post(string url, string para)
        {
            return Page.getPage(url, para);
        }
    }
}
