/*
 * Fetches web pages for server code, either as a plain download or as a form POST whose session
 * cookies carry over from one call to the next on the same thread. The POST overloads all lead to
 * the four-argument getPage. It builds the request and seeds its cookie container from the
 * thread's stored cookie header, or from a header the caller supplies when none is stored. It then
 * optionally URL-encodes the parameter text piece by piece and sends it. Finally it saves the
 * response cookies back to the thread-static field and decodes the body with the shared encoding.
 * NewSession clears the stored header so that the next POST begins a new session.
 */
using System;
using System.Net;
using System.Text;
using System.Web.Caching;
using System.IO;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Sockets;
using System.Web.Mail;
using System.Web;

namespace MyDLL
{
    /// <summary>
    /// 所有web页面使用的核心方法。
    /// </summary>
    public class Page
    {
        /// <summary>
        /// 用于记录会话状态
        /// </summary>
        [ThreadStatic]
        protected static string cookieheader;
        /// <summary>
        /// 重置ContextID（会话标记），这是控制
        /// 会话的唯一手段。
        /// </summary>
        public static void NewSession()
        {
            // The header is kept per thread. Clearing it makes the next POST on this thread start
            // with no cookies unless cookieheader0 is passed.
            cookieheader = null;
        }

        #region rep

        #region 从页面抓取和POST数据
        /// <summary>
        /// 获取网页数据
        /// </summary>
        /// <param name="url">目标网址</param>
        /// <returns>请求返回HTML</returns>
        public static string getPage(string url)
        {
            // The single-argument overload performs a GET through WebClient and decodes the raw
            // bytes with the system default code page, not with the shared encode field.
            System.Net.WebClient client = new System.Net.WebClient();
            byte[] SourceBuf = { };
             try
             {
                 SourceBuf = client.DownloadData(url);
             }
             catch (Exception err)
             {
                 // Download errors reach the caller, and the client is disposed in the finally
                 // block on both paths.
                 throw err;
             }
             finally
             {
                 client.Dispose();
             }
             string SourceCode = System.Text.Encoding.Default.GetString(SourceBuf);
             client = null;
             return SourceCode;
        }

        /// <summary>
        /// Shared by all threads: it encodes POST bodies that are not URL-encoded and decodes every
        /// POST response, so changing it affects all callers.
        /// </summary>
        public static System.Text.Encoding encode = System.Text.Encoding.Default;
        /// <summary>
        /// 去一个URL地址取回内容。
        /// 内部也是用POST的
        /// </summary>
        /// <param name="url">需要获取内容的URL</param>
        /// <param name="paramList">发送的参数，自动urlencode</param>
        /// <returns>返回页面内容</returns>
        public static string getPage(string url, string paramList)
        {
            // Defaults to URL-encoding the parameters and to having no caller-supplied cookie
            // header.
            return getPage(url, paramList, true);
        }
        /// <summary>
        /// POST参数的方法
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="paramList">The param list.</param>
        /// <param name="UrlEncode">if set to <c>true</c> [URL encode].</param>
        /// <returns>抓取页面返回的数据</returns>
        public static string getPage(string url, string paramList, bool UrlEncode)
        {
            return getPage(url, paramList, UrlEncode, null);
        }
        /// <summary>
        /// POST参数的方法
        /// </summary>
        /// <param name="url">网页地址</param>
        /// <param name="paramList">参数列表</param>
        /// <param name="UrlEncode">是否需要URL编码</param>
        /// <param name="cookieheader0">首选的Http头</param>
        /// <returns></returns>
        public static string getPage(string url, string paramList, bool UrlEncode,string cookieheader0)
        {
            System.Net.HttpWebResponse myHttpWebResponse = null;
            string SourceCode = "";
            try
            {
                // Every call builds a new request and cookie container; session continuity comes
                // only from the cookie header string applied below.
                System.Net.HttpWebRequest myHttpWebRequest = (HttpWebRequest)System.Net.WebRequest.Create(url);
                myHttpWebRequest.Method = "POST";
                myHttpWebRequest.KeepAlive = true;
                System.Net.CookieContainer cookieCont = new System.Net.CookieContainer();
                myHttpWebRequest.CookieContainer = cookieCont;
                myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // The stored header wins over cookieheader0, so a caller's header takes effect
                // only on the first POST of a thread or after NewSession. GetCookieHeader
                // separates cookies with "; " while SetCookies expects commas, hence the
                // replacement; cookieheader0 is passed through as given.
                if (cookieheader != null)
                    myHttpWebRequest.CookieContainer.SetCookies(new Uri(url), cookieheader.Replace("; ", ","));
                else if (cookieheader0 != null)
                    myHttpWebRequest.CookieContainer.SetCookies(new Uri(url), cookieheader0);
                
                //编码url参数，保持&#;等原始数据保持原样
                StringBuilder myStringBuilder = new StringBuilder();
                // Separators are copied through unencoded, so only the names and values between
                // them are URL-encoded.
                char[] separators=new char[]{'?','=','&'};
                byte[] SourceBuf=null;
                if (paramList != null && paramList != "")
                {
                    if (UrlEncode)
                    {
                        int c = 0;
                        while (c < paramList.Length)
                        {
                            // For example, "a=b c&d=e" is split at '=', '&' and '=', which gives
                            // a=b+c&d=e, because HttpUtility.UrlEncode turns a space into '+'.
                            int len = paramList.IndexOfAny(separators, c);
                            if (len == -1)
                            {
                                myStringBuilder.Append(System.Web.HttpUtility.UrlEncode(paramList.Substring(c, paramList.Length - c)));
                                break;
                            }
                            else
                            {
                                myStringBuilder.Append(System.Web.HttpUtility.UrlEncode(paramList.Substring(c, len-c)));
                                myStringBuilder.Append(paramList.Substring(len,1));
                                c = len + 1;
                            }
                        }
                        // The encoded text contains only ASCII characters, so UTF-8 yields the
                        // same bytes that the shared encoding would.
                        SourceBuf = Encoding.UTF8.GetBytes(myStringBuilder.ToString());
                    }
                    else
                    {
                        // Without URL encoding, the text is sent exactly as given and converted
                        // with the shared encode field.
                        SourceBuf = encode.GetBytes(paramList.ToString());
                        
                    }
                    
                    // ContentLength must be set before GetRequestStream and must equal the number
                    // of bytes written, not the number of characters.
                    myHttpWebRequest.ContentLength = SourceBuf.Length;
                    System.IO.Stream newStream = myHttpWebRequest.GetRequestStream();
                    newStream.Write(SourceBuf, 0, SourceBuf.Length);
                    newStream.Close();
                }
                else
                {
                    // A POST with no parameters still declares a zero-length body.
                    myHttpWebRequest.ContentLength = 0;
                }
                // GetResponse throws on HTTP error statuses; the exception lands in the catch
                // below, so the stored cookie header is left unchanged.
                myHttpWebResponse = (System.Net.HttpWebResponse)myHttpWebRequest.GetResponse();
                // Cookies are read for the final response URI, after any redirects. They replace
                // the stored header for every later call on this thread.
                cookieheader = myHttpWebRequest.CookieContainer.GetCookieHeader(myHttpWebResponse.ResponseUri);

                System.IO.Stream iResponseStream = myHttpWebResponse.GetResponseStream();
                // The body is decoded with the shared encoding, whatever charset the server
                // declares.
                System.IO.StreamReader myStreamReader = new System.IO.StreamReader(iResponseStream, Page.encode);
                SourceCode = myStreamReader.ReadToEnd();
            }
            catch (Exception oops)
            {
                // Errors are not thrown; callers receive the exception's full text as though it
                // were page content and must tell the two apart themselves.
                SourceCode = oops.ToString();
            }
            finally
            {
                // Closing the response releases the connection whether or not reading succeeded.
                if (myHttpWebResponse != null)
                    myHttpWebResponse.Close();
            }
            return SourceCode;
        }
        #endregion

        #endregion rep
    }
}
