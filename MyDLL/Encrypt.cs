/*
 * Provides static helpers for DES encryption of strings and files, MD5 hex digests, and conversion
 * of bracket tags to HTML. The string methods encode text as UTF-8, pass it through a CryptoStream
 * over a MemoryStream, and carry ciphertext as Base64. The file methods stream one file into
 * another with a fixed 8-byte IV. Every DES method uses only the first 8 characters of its key, so
 * a key needs at least 8 characters whose UTF-8 form is 8 bytes. The myDes wrappers use the shared
 * class key and IV, so text encrypted by one is readable by the other.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Web.Security;
using System.Text.RegularExpressions;

#region DES加密

namespace MyDLL
{
    /// <summary>
    /// Holds only static members; the public constructor has no state to set up.
    /// </summary>
    public class Encrypt
    {
        //构造方法
        public Encrypt()
        {
        }

        /// <summary>
        /// Encrypts with the class key strEncrKey and IV strIV, and returns Base64 text that
        /// myDesDecrypt reverses.
        /// </summary>
        public static String myDesEncrypt(String strText)
        {
            return DesEncrypt(strText, strEncrKey);
        }

        /// <summary>
        /// Input must be Base64 text produced with the same key and IV; anything else gives an
        /// exception or unreadable text.
        /// </summary>
        public static String myDesDecrypt(String strText)
        {
            return DesDecrypt(strText, strEncrKey);
        }

        /// <summary>
        /// IV shared by both string methods; its UTF-8 form must be exactly 8 bytes, the DES block
        /// size, or creating the transform throws.
        /// </summary>
        private static string strIV = "YOUR_IV8";   //向量IV和密钥EncrKey，可以修改
        /// <summary>
        /// Key for the myDes wrappers; only its first 8 characters are used, so it must have at
        /// least 8.
        /// </summary>
        private static string strEncrKey = "YOUR_KEY";   //向量IV和密钥EncrKey，可以修改

        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="strText">待加密的字符串</param>
        /// <param name="strEncrKey">密钥</param>
        /// <returns>加密后的字符串</returns>
        public static String DesEncrypt(String strText, String strEncrKey)
        {
            byte[] byKey = null;
            // The IV is always the class field strIV; only the key varies from call to call.
            byte[] IV = System.Text.Encoding.UTF8.GetBytes(strIV);
            try
            {
                // Substring throws ArgumentOutOfRangeException for keys under 8 characters and
                // drops everything after the eighth; a key of "abcdefghij" acts as "abcdefgh".
                byKey = System.Text.Encoding.UTF8.GetBytes(strEncrKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // UTF-8 encoding means each non-ASCII character takes several bytes before
                // padding.
                byte[] inputByteArray = Encoding.UTF8.GetBytes(strText);
                MemoryStream ms = new MemoryStream();
                // In Write mode, plaintext written to cs is encrypted into ms.
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock pads and writes the last block, and without it ms would lack the
                // tail of the ciphertext. Output length is the next multiple of 8 above the input
                // length: 5 bytes give 8 and 8 bytes give 16, which is 24 Base64 characters.
                cs.FlushFinalBlock();
                return System.Convert.ToBase64String(ms.ToArray());
            }
            catch (System.Exception error)
            {

                // Any failure goes back to the caller; nothing is recovered here.
                throw error;
            }
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="strText">待解密的字符串</param>
        /// <param name="sDecrKey">密钥,要求为8位,和加密密钥相同</param>
        /// <returns>解密后的字符串</returns>
        public static String DesDecrypt(String strText, string sDecrKey)
        {
            // A null input returns null. In DesEncrypt, by contrast, a null text makes GetBytes
            // throw.
            if (strText == null)
            {
                return null;
            }
            byte[] byKey = null;
            byte[] IV = System.Text.Encoding.UTF8.GetBytes(strIV);
            byte[] inputByteArray = new Byte[strText.Length];

            try
            {
                // The first 8 characters must match the key used for encryption.
                byKey = System.Text.Encoding.UTF8.GetBytes(sDecrKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Text that is not valid Base64 throws FormatException here.
                inputByteArray = Convert.FromBase64String(strText);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(byKey, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock checks and strips the padding; a wrong key or truncated data
                // usually throws CryptographicException at this point.
                cs.FlushFinalBlock();
                Encoding encoding = new UTF8Encoding();
                // Decoded as UTF-8 to mirror the encoding used in DesEncrypt.
                return encoding.GetString(ms.ToArray());
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }


        /// <summary>
        /// DES加密文件
        /// </summary>
        /// <param name="m_InFilePath">待加密的文件</param>
        /// <param name="m_OutFilePath">加密后的文件</param>
        /// <param name="strEncrKey">密钥</param>
        public static void DesEncrypt(string m_InFilePath, string m_OutFilePath, string strEncrKey)
        {
            byte[] byKey = null;
            // The file methods use this fixed IV, not strIV, so files and strings are encrypted
            // with different IVs even under the same key.
            byte[] myIV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            try
            {
                // Same key rule as the string methods: at least 8 characters, and only the first 8
                // are used.
                byKey = System.Text.Encoding.UTF8.GetBytes(strEncrKey.Substring(0, 8));
                FileStream fin = new FileStream(m_InFilePath, FileMode.Open, FileAccess.Read);
                // OpenOrCreate keeps the bytes of an existing file, so SetLength(0) truncates it.
                // Without that, a shorter new output would leave old bytes at its end.
                FileStream fout = new FileStream(m_OutFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                fout.SetLength(0);
                //Create variables to help with read and write.
                byte[] bin = new byte[100]; //This is intermediate storage for the encryption.
                long rdlen = 0;              //This is the total number of bytes written.
                long totlen = fin.Length;    //This is the total length of the input file.
                int len;                     //This is the number of bytes to be written at a time.

                DES des = new DESCryptoServiceProvider();
                // Ciphertext is written straight into fout through this stream.
                CryptoStream encStream = new CryptoStream(fout, des.CreateEncryptor(byKey, myIV), CryptoStreamMode.Write);


                //Read from the input file, then encrypt and write to the output file.
                while (rdlen < totlen)
                {
                    // Read may return fewer than 100 bytes, and only len bytes are passed on. A
                    // 250-byte file takes reads of 100, 100 and 50, and rdlen then reaches totlen
                    // and ends the loop.
                    len = fin.Read(bin, 0, 100);
                    encStream.Write(bin, 0, len);
                    rdlen = rdlen + len;
                }

                // Closing encStream writes the padded final block into fout, so it has to come
                // before fout is closed.
                encStream.Close();
                fout.Close();
                fin.Close();
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }


        /// <summary>
        /// UBB代码转HTML
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UbbDecode(string str)
        {
            // The replacements run in order over the whole string, each one working on the output
            // of the one before. For example, [em12] becomes an img tag for em12.gif in the forum
            // emoticon folder.
            str = Regex.Replace(str,
                @"\[em(?<num>\d{1,3})\]",
                "<img src=/bbs/Skins/Default/emot/em${num}.gif>",
                RegexOptions.IgnoreCase);
            // [MP=w,h,start]src[/MP] becomes a media player object with an autostart value.
            // Because of IgnoreCase this rule also takes lowercase three-parameter [mp=...] tags
            // before the two-parameter [mp] rule further down.
            str = Regex.Replace(str,
                @"\[MP\=(?<width>\d+),(?<height>\d+),(?<start>[^\]]+)\](?<src>[^\[]+)\[\/MP\]",
                "<object align=middle classid=CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95 class=OBJECT id=MediaPlayer width=${width} height=${height} ><PARAM NAME=AUTOSTART VALUE=${start} ><param name=ShowStatusBar value=-1><param name=Filename value=${src}><embed type=application/x-oleobject codebase=http://activex.microsoft.com/activex/controls/mplayer/en/nsmp2inf.cab#Version=5,1,52,701 flename=mp src=${src} width=${width} height=${height}></embed>",
                RegexOptions.IgnoreCase);
            // [upload=jpg]path[/upload] becomes an image under /bbs/; the path may not contain
            // '['.
            str = Regex.Replace(str,
                @"\[upload\=jpg\](?<src>[^\[]+)\[\/upload\]",
                "<img src=/bbs/${src}>",
                RegexOptions.IgnoreCase);

            // The greedy .+ spans from the first [quote] to the last [/quote] on the same line,
            // since . skips newlines. So "[quote]a[/quote] x [quote]b[/quote]" becomes one div.
            str = Regex.Replace(str,
                @"\[quote](?<src>.+)\[/quote]",
                "<div style='Font-family:楷体_GB2312'>${src}</div>",
                RegexOptions.IgnoreCase);
            // [b] and [i] are matched greedily here and again lazily further down; a line with a
            // single pair gives the same result either way.
            str = Regex.Replace(str,
                @"\[b](?<src>.+)\[/b]",
                "<b>${src}</b>",
                RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[i](?<src>.+)\[/i]",
                "<i>${src}</i>",
                RegexOptions.IgnoreCase);
            // Plain [url]x[/url] uses the address as its own link text; the lazy .+? keeps several
            // links on one line separate.
            str = Regex.Replace(str,
                @"\[url](?<url>.+?)\[/url]",
                "<a href='${url}' target=_blank>${url}</a>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // [url=addr]name[/url] shows name as the text, and the address ends at the first ']'.
            str = Regex.Replace(str,
                @"\[url=(?<url>.+?)](?<name>.+?)\[/url]",
                "<a href='${url}' target=_blank>${name}</a>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // The email tags follow the url pattern but add a mailto: prefix to the href.
            str = Regex.Replace(str,
                @"\[email](?<email>.+?)\[/email]",
                "<a href='mailto:${email}' target=_blank>${email}</a>",
               RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                 @"\[email=(?<email>.+?)](?<name>.+?)\[/email]",
                 "<a href='mailto:${email}' target=_blank>${name}</a>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // [flash]x[/flash] becomes a full-view link followed by a 640 by 480 plugin object.
            str = Regex.Replace(str,
                 @"\[flash](?<flash>.+?)\[/flash]",
                 "<div style='width:640;text-align:left'><a href='${flash}'>[全屏查看]</a></div><OBJECT codeBase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=4,0,2,0 classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 width=640 height=480><PARAM NAME=movie value='${flash}'><PARAM NAME=quality value=high><embed src='${flash}' quality=high pluginspage='http://www.macromedia.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash' type='application/x-shockwave-flash' width=640 height=480></embed></OBJECT>",
                 RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Width and height accept digits only, so [dir=a,b] stays unchanged; the same rule
            // holds for [rm], [mp] and [qt] below.
            str = Regex.Replace(str,
                @"\[dir=(?<width>[0-9]+?),(?<height>[0-9]+?)](?<url>.+?)\[/dir]",
                "<object classid=clsid:166B1BCA-3F9C-11CF-8075-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/director/sw.cab#version=7,0,2,0 width=${width} height=${height}><param name=src value=${url}><embed src=${url} pluginspage=http://www.macromedia.com/shockwave/download/ width=${width} height=${height}></embed></object>",
                 RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // [rm] produces two objects that share width and source: a video window and a control
            // panel 32 pixels high.
            str = Regex.Replace(str,
                @"\[rm=(?<width>[0-9]+?),(?<height>[0-9]+?)](?<url>.+?)\[/rm]",
                "<OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=${width} height=${height}><PARAM NAME=SRC value=${url}><PARAM NAME=CONSOLE value=Clip1><PARAM NAME=CONTROLS value=imagewindow><PARAM NAME=AUTOSTART value=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=32 id=video2 width=${width}><PARAM NAME=SRC value=${url}><PARAM NAME=AUTOSTART value=-1><PARAM NAME=CONTROLS value=controlpanel><PARAM NAME=CONSOLE value=Clip1></OBJECT>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // A tag such as [mp=320,240]clip[/mp] reaches this rule only if the earlier [MP=]
            // rule, which needs three parameters, did not match it.
            str = Regex.Replace(str,
                @"\[mp=(?<width>[0-9]+?),(?<height>[0-9]+?)](?<url>.+?)\[/mp]",
                "<object align=middle classid=CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95 class=OBJECT id=MediaPlayer width=${width} height=${height} ><param name=ShowStatusBar value=-1><param name=Filename value=${url}><embed type=application/x-oleobject codebase=http://activex.microsoft.com/activex/controls/mplayer/en/nsmp2inf.cab#Version=5,1,52,701 flename=mp src=${url} width=${width} height=${height}></embed></object>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[qt=(?<width>[0-9]+?),(?<height>[0-9]+?)](?<url>.+?)\[/qt]",
                "<embed src=${url} width=${width} height=${height} autoplay=true loop=false controller=true playeveryframe=false cache=false scale=TOFIT bgcolor=#000000 kioskmode=false targetcache=false pluginspage=http://www.apple.com/quicktime/>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // [img]x[/img] wraps the image in a link to the same address.
            str = Regex.Replace(str,
                @"\[img](?<img>.+?)\[/img]",
                "<a href='${img}' target=_blank><img src='${img}' border=0 ></a>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // The color, face, file, align and size values are copied into the attribute exactly
            // as written between '=' and ']'.
            str = Regex.Replace(str,
                @"\[color=(?<color>.+?)](?<text>.+?)\[/color]",
                "<font color='${color}'>${text}</font>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[face=(?<face>.+?)](?<text>.+?)\[/face]",
                "<font face='${face}'>${text}</font>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[down=(?<file>.+?)](?<text>.+?)\[/down]",
                "<a href='${file}' target='_blank'>${text}</a>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[align=(?<align>.+?)](?<text>.+?)\[/align]",
                "<div align='${align}'>${text}</div>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // This pattern needs a space after [/quote], and the replacement consumes that space.
            str = Regex.Replace(str,
                @"\[quote](?<text>.+?)\[/quote] ",
                "<div class=quote>${text}</div>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[i](?<text>.+?)\[/i]",
                "<i>${text}</i>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[u](?<text>.+?)\[/u]",
                "<u>${text}</u>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[b](?<text>.+?)\[/b]",
                "<b>${text}</b>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            str = Regex.Replace(str,
                @"\[size=(?<size>.+?)](?<text>.+?)\[/size]",
                "<font size='${size}'>${text}</font>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // [*] items become li elements before the list rules run, so a [list] body already
            // holds li tags when it is wrapped.
            str = Regex.Replace(str,
                @"\[\*](?<text>.+?)\[/\*]",
                "<li>${text}</li>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // A [list] block must open and close on one line, because . does not match a newline.
            str = Regex.Replace(str,
                @"\[list](?<text>.+?)\[/list]",
                "<ul>${text}</ul>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // [list=type] becomes an ordered list whose type attribute is the given value.
            str = Regex.Replace(str,
                @"\[list=(?<type>.+?)](?<text>.+?)\[/list]",
                "<ol type=${type}>${text}</ol id=${type}>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Unmatched tags and text outside the recognised tags come back unchanged.
            return str;
        }



        /// <summary>
        /// DES解密文件
        /// </summary>
        /// <param name="m_InFilePath">待解密的文件</param>
        /// <param name="m_OutFilePath">解密后的文件</param>
        /// <param name="sDecrKey">密钥,要求为8位</param>
        public static void DesDecrypt(string m_InFilePath, string m_OutFilePath, string sDecrKey)
        {
            byte[] byKey = null;
            // This IV must equal the one in the file DesEncrypt for that method's output to
            // decrypt.
            byte[] myIV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

            try
            {
                // Only the first 8 characters are used, and they must match the encryption key.
                byKey = System.Text.Encoding.UTF8.GetBytes(sDecrKey.Substring(0, 8));
                FileStream fin = new FileStream(m_InFilePath, FileMode.Open, FileAccess.Read);
                FileStream fout = new FileStream(m_OutFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                // Truncates an existing output file so that no old bytes remain after the
                // decrypted data.
                fout.SetLength(0);
                //Create variables to help with read and write.
                byte[] bin = new byte[100]; //This is intermediate storage for the encryption.
                long rdlen = 0;              //This is the total number of bytes written.
                long totlen = fin.Length;    //This is the total length of the input file.
                int len;                     //This is the number of bytes to be written at a time.

                DES des = new DESCryptoServiceProvider();
                // Decrypted bytes go straight into fout through this stream.
                CryptoStream encStream = new CryptoStream(fout, des.CreateDecryptor(byKey, myIV), CryptoStreamMode.Write);

                //Read from the input file, then decrypt and write to the output file.
                while (rdlen < totlen)
                {
                    // Reads up to 100 bytes at a time; len can be smaller on the last read.
                    len = fin.Read(bin, 0, 100);
                    encStream.Write(bin, 0, len);
                    rdlen = rdlen + len;
                }

                // Closing checks and strips the final padding. A wrong key or a damaged file
                // usually throws here, after earlier blocks have already been written to the
                // output file.
                encStream.Close();
                fout.Close();
                fin.Close();
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// MD5转换
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string MD5(string password)
        {
            // Encoding.Default is the machine's ANSI code page, so the digest of non-ASCII text
            // depends on system settings.
            byte[] bpwd = Encoding.Default.GetBytes(password);

            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

                Byte[] outStr = md5.ComputeHash(bpwd);

                string retStr = "";
                // Each byte becomes two lowercase hex digits, with a zero added before values
                // under 16: 0x0A gives "0a" and 0xF3 gives "f3". The 16-byte digest therefore
                // always yields 32 characters.
                foreach (byte byStr in outStr)
                {
                    if (byStr < 16)
                    {
                        retStr = retStr + "0" + byStr.ToString("x");
                    }
                    else
                    {
                        retStr += byStr.ToString("x");
                    }
                }

                return retStr;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A code of 16 returns the middle 16 of the 32 hex characters, starting at index 8; any
        /// other code returns all 32. Both results are lowercased because
        /// HashPasswordForStoringInConfigFile returns uppercase hex.
        /// </summary>
        public static string MD5(string str, int code)
        {
            if (code == 16)
            {
                return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5").ToLower().Substring(8, 16);
            }
            else
            {
                return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5").ToLower();
            }
        }
    }
}
#endregion
