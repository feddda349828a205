/*
 * Starts the site by running the start script with bash on two free loopback ports, polls
 * default.aspx until it answers 200, and stops the script on disposal. xUnit shares one Site
 * across the "site" collection. Browser sends every request to the static Url that the constructor
 * sets, so a Site must exist before any Browser is used. Each Browser keeps the cookies, status,
 * Location and body of its last response for the tests to check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The site as ./start serves it, on free local ports, for the tests of the "site" collection.
    /// </summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// Four folders above the test binary folder; the start script runs here, and tests read
        /// files under it.
        /// </summary>
        public static string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        /// <summary>
        /// Static so Browser and the tests can reach the running site without a reference to the
        /// fixture; each constructor call overwrites it.
        /// </summary>
        public static string Url;
        readonly Process start;
        /// <summary>
        /// Collects stdout and stderr lines from the script, locked because both read callbacks can
        /// run on other threads; shown only when startup fails.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();

        /// <summary>
        /// Binds port 0 so the OS picks an unused loopback port, then releases it for the site to
        /// take.
        /// </summary>
        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public Site()
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            ProcessStartInfo info = new ProcessStartInfo("bash", "start")
            {
                WorkingDirectory = Root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // PORT is the port in Url; FASTCGI_PORT gets a second free port.
            info.EnvironmentVariables["PORT"] = port.ToString();
            info.EnvironmentVariables["FASTCGI_PORT"] = FreePort().ToString();
            start = Process.Start(info);
            start.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            start.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            start.BeginOutputReadLine();
            start.BeginErrorReadLine();
            Browser browser = new Browser();
            // Retries every 500 ms; Get returns null while the connection is refused, and any
            // non-200 answer also keeps the loop waiting.
            for (DateTime end = DateTime.Now.AddMinutes(3); browser.Get("default.aspx") == null || browser.Status != 200; Thread.Sleep(500))
            {
                // Gives up after three minutes, or as soon as the script exits, putting its
                // captured output in the message.
                if (DateTime.Now > end || start.HasExited)
                    throw new Exception("The site did not start:\n" + output);
            }
        }

        public void Dispose()
        {
            // Sends SIGTERM to the bash process, then waits up to 20 seconds for it to end.
            Process.Start("kill", "-TERM " + start.Id).WaitForExit();
            start.WaitForExit(20000);
        }
    }

    /// <summary>
    /// xUnit creates one Site for all classes marked [Collection("site")] and disposes it after the
    /// last of them.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    /// <summary>
    /// A browser: keeps cookies, follows no redirect, and posts WebForms forms with their hidden fields.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// Used by every request, so cookies set by one response go out with the next; tests also
        /// copy cookies between browsers through it.
        /// </summary>
        public CookieContainer Cookies = new CookieContainer();
        /// <summary>
        /// When set, sent as the Host header while the connection still goes to Url.
        /// </summary>
        public string Host;
        /// <summary>
        /// Status, Location and Body describe the last response, error statuses included; they keep
        /// their old values when Send returns null.
        /// </summary>
        public int Status;
        public string Location;
        public string Body;

        public string Get(string path)
        {
            return Send(path, null);
        }

        /// <summary>
        /// Loads the page, then posts its form with the fields given as "name=value".
        /// </summary>
        public string Submit(string path, params string[] fields)
        {
            Get(path);
            List<string> form = new List<string>();
            // Only hidden inputs written with attributes in the order type, name, id, value match;
            // each value is HTML-decoded, then percent-encoded.
            foreach (Match m in Regex.Matches(Body, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form.Add(m.Groups[1].Value + "=" + Uri.EscapeDataString(WebUtility.HtmlDecode(m.Groups[2].Value)));
            foreach (string field in fields)
            {
                int i = field.IndexOf('=');
                form.Add(field.Substring(0, i) + "=" + Uri.EscapeDataString(field.Substring(i + 1)));
            }
            return Send(path, string.Join("&", form));
        }

        public Cookie Cookie(string name)
        {
            return Cookies.GetCookies(new Uri(Site.Url))[name];
        }

        string Send(string path, string form)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Site.Url + path);
            // Redirects are not followed, so tests see the 302 and its Location.
            request.AllowAutoRedirect = false;
            request.CookieContainer = Cookies;
            if (Host != null)
                request.Host = Host;
            if (form != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(form);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                // No response means the site could not be reached, and the caller gets null; HTTP
                // error statuses also land here and are read like a success.
                if (e.Response == null)
                    return null;
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            {
                Status = (int)response.StatusCode;
                Location = response.Headers["Location"];
                Body = new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
            return Body;
        }
    }
}
