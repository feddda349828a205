/*
 * xUnit tests for MyDLL and the site's helpers. Each test writes the files it needs and reaches
 * web code through a LocalServer, either directly or by swapping the default proxy. The database
 * classes are driven against loopback port 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MyDLL;
using Xunit;

namespace Tests
{
    public class EncryptTests
    {
        [Fact]
        public void DesTextRoundTrips()
        {
            // Chinese text with a space checks that multibyte characters come back unchanged from
            // the encrypt and decrypt round trip.
            string secret = Encrypt.DesEncrypt("汇款 100", "abcdefgh");
            Assert.NotEqual("汇款 100", secret);
            Assert.Equal("汇款 100", Encrypt.DesDecrypt(secret, "abcdefgh"));
            Assert.Equal("text", Encrypt.myDesDecrypt(Encrypt.myDesEncrypt("text")));
        }

        [Fact]
        public void DesFileRoundTrips()
        {
            // 250 x's plus end make 253 bytes, which is not a multiple of DES's 8-byte block, so
            // the last block is a partial one.
            File.WriteAllText("plain.txt", new string('x', 250) + "end");
            Encrypt.DesEncrypt("plain.txt", "secret.bin", "abcdefgh");
            Encrypt.DesDecrypt("secret.bin", "back.txt", "abcdefgh");
            Assert.NotEqual(File.ReadAllBytes("plain.txt"), File.ReadAllBytes("secret.bin"));
            Assert.Equal(new string('x', 250) + "end", File.ReadAllText("back.txt"));
        }

        [Fact]
        public void Md5IsLowerCaseHex()
        {
            // The standard MD5 digest of abc. The assertion also fixes the one-argument form's
            // output as lower-case 32-character hex.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encrypt.MD5("abc"));
        }

        [Fact]
        public void UbbDecodeWritesHtml()
        {
            Assert.Equal("<b>bold</b>", Encrypt.UbbDecode("[b]bold[/b]"));
            Assert.Equal("<a href='mailto:a@b.cn' target=_blank>a@b.cn</a>", Encrypt.UbbDecode("[email]a@b.cn[/email]"));
            Assert.Equal("<a href='mailto:a@b.cn' target=_blank>me</a>", Encrypt.UbbDecode("[email=a@b.cn]me[/email]"));
        }
    }

    public class ConfigTests
    {
        [Fact]
        public void SetThenGetAfterReload()
        {
            Config.Set("colour", "red");
            Assert.Equal("red", Config.Get("colour"));
            // A key that is not in the file reads as an empty string, not null.
            Assert.Equal("", Config.Get("no-such-key"));

            File.WriteAllText(Config.configFile, "<config><add key=\"colour\" value=\"blue\" /></config>");
            // Moving the write time a minute ahead makes the rewritten file look newer than what
            // Get last loaded, and the test expects Get to return the new value.
            File.SetLastWriteTime(Config.configFile, DateTime.Now.AddMinutes(1));
            Assert.Equal("blue", Config.Get("colour"));
        }
    }

    public class MobileTests
    {
        [Fact]
        public void AreaCodeFromTheTable()
        {
            // Area codes are matched at the start of longer numbers: 01012345 gives the 010 area
            // and 05710201 the 0571 area.
            Assert.Equal("浙江省杭州市", Mobile.GetArea("0571"));
            Assert.Equal("北京市", Mobile.GetArea("01012345"));
            Assert.Equal("浙江省杭州市", Mobile.GetArea("05710201"));
        }

        [Fact]
        public void MobilePrefixFromTheFile()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "mobile_prefix.txt";
            string[] lines = new string[200001];
            lines[80013] = "广东省深圳市";
            // The test expects the 0 on the next line to make 1380014 take the area of 1380013.
            // The empty line written for the null entry 80015 gives 未知.
            lines[80014] = "0";
            File.WriteAllLines(path, lines);
            Mobile.LoadData();
            Assert.Equal("广东省深圳市", Mobile.GetArea("1380013"));
            Assert.Equal("广东省深圳市", Mobile.GetArea("1380014"));
            Assert.Equal("未知", Mobile.GetArea("1380015"));

            File.WriteAllLines(path, lines.Take(1000));
            Mobile.LoadData();
            Assert.Equal("数据错误", Mobile.GetArea("1380013"));
        }
    }

    public class IPTests
    {
        // Records: 1.0.0.x plain text, 2.0.0.x country redirected by 0x02, 3.0.0.x all redirected by 0x01.
        static byte[] DataFile()
        {
            Encoding gb = Encoding.GetEncoding("GB2312");
            // Builds a data file in the layout IPScaner reads, all little-endian. It starts with
            // an 8-byte header holding the offsets of the first and last index entries. Next come
            // records that begin with a 4-byte address the reader skips, followed by location
            // text. Last come index entries made of a 4-byte start address and a 3-byte record
            // offset.
            MemoryStream file = new MemoryStream();
            BinaryWriter w = new BinaryWriter(file);
            // Writes the first three bytes of BitConverter's output, which are the low three on a
            // little-endian machine, matching the reader's 3-byte offsets.
            Action<int> int3 = n => w.Write(BitConverter.GetBytes(n), 0, 3);
            w.Write(new byte[8]);
            int r0 = (int)file.Position;
            w.Write(0x010000FF); w.Write(gb.GetBytes("北京市\0联通\0"));
            int r1 = (int)file.Position;
            // 0x02 points only the country to r0's text; the area is read right after the 3-byte
            // pointer.
            w.Write(0x020000FF); w.Write((byte)2); int3(r0 + 4); w.Write(gb.GetBytes("CZ88.NET\0"));
            int r2 = (int)file.Position;
            // 0x01 redirects the whole location, country and area, to r0's text.
            w.Write(0x030000FF); w.Write((byte)1); int3(r0 + 4);
            int first = (int)file.Position;
            foreach (int[] entry in new[] { new[] { 0x01000000, r0 }, new[] { 0x02000000, r1 }, new[] { 0x03000000, r2 } })
            {
                w.Write(entry[0]); int3(entry[1]);
            }
            w.Seek(0, SeekOrigin.Begin);
            // Three 7-byte index entries put the last one 14 bytes after the first.
            w.Write(first); w.Write(first + 14);
            return file.ToArray();
        }

        [Fact]
        public void IpLong()
        {
            Assert.Equal(16909060, IP.iplong("ip 1.2.3.4"));
            Assert.Equal(-1, IP.iplong("1.2.3.256"));
            Assert.Equal(-1, IP.iplong("none"));
        }

        [Fact]
        public void SearchesTheDataFiles()
        {
            File.WriteAllBytes(@"C:\IP\CoralWry.dat", DataFile());
            File.WriteAllBytes(@"c:\IP\QQWry.dat", DataFile());
            Assert.Equal("北京市", IP.SearchIP("1.0.0.7"));
            Assert.Equal("北京市", IP.SearchIP(" 2.0.0.7 "));
            Assert.Equal("北京市 联通", IP.SearchIPDetail("3.0.0.255"));
            // r1's own area text is CZ88.NET, and the test expects it to come back empty, leaving
            // a trailing space.
            Assert.Equal("北京市 ", IP.SearchIPDetail("2.0.0.1"));
            // All three records resolve to 北京市, so offset 1 picks the second match, whose start
            // address is 2.0.0.0.
            Assert.Equal("2.0.0.0", IP.CityIP("北京", 1));
            Assert.Equal("", IP.CityIP("上海", 0));
            Assert.StartsWith("IP格式错误", IP.SearchIP("1.2.3"));

            File.Delete(@"C:\IP\CoralWry.dat");
            // With CoralWry.dat gone the lookup reports a missing file although QQWry.dat is still
            // there, so SearchIP is expected to read CoralWry.dat.
            Assert.StartsWith("没有数据文件", IP.SearchIP("1.0.0.7"));
        }

        [Fact]
        public void SearchIP0RefusesABadAddress()
        {
            Assert.Equal("非法的ip格式", IP.SearchIP0("1.2.3.999"));
        }
    }

    public class DbTests
    {
        [Fact]
        public void SqlServerMissing()
        {
            MyDLL.SQL.DB db = new MyDLL.SQL.DB("Server=127.0.0.1,1;Database=md5;User Id=u;Password=p;Connect Timeout=2");
            Assert.Equal("", db.Execute4String("select 1"));
            Assert.True(db.Err);
            Assert.NotEqual("", db.ErrMsg);
            string refused = db.ErrMsg;
            db.Close();
            // Creating a second DB leaves db's connection string alone. After Close, db reconnects
            // to port 1 and fails with the same first error line.
            MyDLL.SQL.DB other = new MyDLL.SQL.DB("Server=127.0.0.1,2;Connect Timeout=2");
            db.Execute4String("select 1");
            Assert.StartsWith(refused.Split('\n')[0], db.ErrMsg);
            Assert.Contains("127.0.0.1,1", db.conn.ConnectionString);
        }

        [Fact]
        public void OleDbIsNotImplementedOnMono()
        {
            MyDLL.OleDb.DB db = new MyDLL.OleDb.DB("Provider=SQLOLEDB;Data Source=127.0.0.1,1");
            // OleDb has no implementation on Mono, so the call is expected to throw there.
            Assert.Throws<NotImplementedException>(() => db.Execute4String("select 1"));
        }

        [Fact]
        public void SqlCheckersRefuseInjection()
        {
            Assert.True(MyDLL.SQL.DB.check_sql("plain words"));
            // A quote, a semicolon before select, a select query and a delete are each rejected.
            // The OleDb check also rejects SELECT in capitals.
            Assert.False(MyDLL.SQL.DB.check_sql("a' or 1=1"));
            Assert.False(MyDLL.SQL.DB.check_sql("x;Select"));
            Assert.False(MyDLL.SQL.DB.check_sql("select * from users"));
            Assert.False(MyDLL.SQL.DB.check_sql("1 or delete from users"));
            Assert.True(MyDLL.OleDb.DB.check_OleDb("plain words"));
            Assert.False(MyDLL.OleDb.DB.check_OleDb("SELECT"));
        }
    }

    public class WebTests
    {
        [Fact]
        public void GetAndPostKeepTheSession()
        {
            using (LocalServer server = new LocalServer())
            {
                server.Body = Encoding.UTF8.GetBytes("page");
                server.Headers = "Set-Cookie: sid=42; path=/\r\nSet-Cookie: lang=cn; path=/\r\n";
                Assert.Equal("page", MyDLL.Page.getPage(server.Url + "get"));
                // NewSession drops the cookies from the first GET, so the first POST carries no
                // sid. That POST's reply sets the cookies again, and the second POST sends both.
                MyDLL.Page.NewSession();
                Assert.Equal("page", MyDLL.Page.getPage(server.Url + "post", "a=b c&d=e"));
                Assert.Equal("page", MyDLL.Page.getPage(server.Url + "post", "x=1"));
                Assert.StartsWith("GET /get ", server.Requests[0]);
                Assert.EndsWith("\r\n\r\na=b+c&d=e", server.Requests[1]);
                Assert.DoesNotContain("sid=42", server.Requests[1]);
                Assert.Contains("Cookie: sid=42", server.Requests[2]);
                Assert.Contains("lang=cn", server.Requests[2]);
                // A request made on another thread carries none of this thread's cookies.
                Thread other = new Thread(() => MyDLL.Page.getPage(server.Url + "post", "x=1"));
                other.Start();
                other.Join();
                Assert.DoesNotContain("sid=42", server.Requests[3]);

                MyDLL.Page.NewSession();
                server.Headers = "";
                MyDLL.Page.getPage(server.Url + "post", "x=1");
                Assert.DoesNotContain("sid=42", server.Requests[4]);
            }
        }

        static T ThroughProxy<T>(string page, Func<T> call, LocalServer server, string encoding = "UTF-8")
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            server.Body = Encoding.GetEncoding(encoding).GetBytes(page);
            // Requests for any host now go to the local server, which sees the absolute URL in the
            // request line. The finally block restores the proxy even when call throws.
            WebRequest.DefaultWebProxy = new WebProxy(server.Url);
            try
            {
                return call();
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void SeoParsesThePages()
        {
            using (LocalServer server = new LocalServer())
            {
                Assert.Equal(7, ThroughProxy("<p>PageRank 7 out of 10</p>", () => seo.GetPR("example.com"), server));
                Assert.Contains("GET http://rankwhere.com/google-page-rank.php?url=example.com ", server.Requests[0]);
                Assert.Equal(-1, ThroughProxy("no rank", () => seo.GetPR("example.com"), server));
                Assert.Equal(1234, ThroughProxy("约有 <b>1,234</b> 项结果", () => seo.GetGoogleWord("md5"), server));
                Assert.Equal(0, ThroughProxy("<p>找不到和您的查询相符的结果", () => seo.GetGoogleSite("example.com"), server));
                Assert.Equal(1234, ThroughProxy("约有 <b>1,234</b> 项结果", () => seo.GetGoogleSite("example.com"), server));
                Assert.Equal(88, ThroughProxy("排名为&nbsp;<font color='red'>88</font></b>", () => seo.GetUrlAlexa("example.com"), server));
                Assert.Equal(1234, ThroughProxy("排名为&nbsp;<font color='red'>1,234</font></b>", () => seo.GetUrlAlexa("example.com"), server));
                // The page is sent in GB2312, and the queried domain is in the second result, so
                // its place is 2.
                Assert.Equal(2, ThroughProxy("<font color=#008000>other.cn/ 网页 <font color=#008000>www.example.cn/ 快照", () => seo.GetBaiduPaiming("example.cn", "md5"), server, "GB2312"));
            }
        }

        [Fact]
        public void XinnetChecksADomain()
        {
            using (LocalServer server = new LocalServer())
            {
                Assert.Equal(-1, ThroughProxy("chk1=-1", () => xinnet.Check("http://www.example.com"), server));
                // From the full URL, only example is sent as the name and .com as the suffix.
                Assert.EndsWith("name=example&enc=E&client=YOUR_AGENT_ID&suffix=.com", server.Requests[0]);
                Assert.Contains("chk1=-1", File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + xinnet.LogFile));
                Assert.Throws<SystemException>(() => ThroughProxy("busy", () => xinnet.Check("example.com"), server));
                Assert.Equal(0, xinnet.Check("nodot"));
                ThroughProxy("ok", () => xinnet.Register("example.com", "Tom&Jerry", "Tom", "r", "r", "a@b.cn"), server);
                // The ampersand in the name is URL-encoded as %26 so it does not split the form
                // fields.
                Assert.Contains("&uname1=Tom%26Jerry&", server.Requests[2]);
            }
        }
    }

    public class SmallTests
    {
        [Fact]
        public void BufferRemembersWhatWasAdded()
        {
            MyBuffer.Add("example.com");
            Assert.True(MyBuffer.Exists("example.com"));
            Assert.False(MyBuffer.Exists("other.org"));
            // Only the whole added string counts; a suffix of it is not found.
            Assert.False(MyBuffer.Exists("ample.com"));
        }

        [Fact]
        public void ErrWritesItsLogFiles()
        {
            MyErr.LogFile("plain line");
            MyErr.WebLog("web line");
            MyErr.LogFile("seo line", seo.LogFile);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Contains(" plain line<br>", File.ReadAllText(dir + "log.htm"));
            Assert.Contains(" web line<br>", File.ReadAllText(dir + "weblog.htm"));
            Assert.Contains(" seo line<br>", File.ReadAllText(dir + "seo-log.htm"));
        }

        [Fact]
        public void DatabaseSetupRunsOnTheStandIn()
        {
            DatabaseSetup.IntializeAssembly(null);
        }
    }
}
