/*
 * Keeps key/value settings in an XML file in the application base directory, and creates a file
 * with an empty config root when none exists. The static constructor loads the file once. Get and
 * Set compare the file's last write time with FileDate and reload when it differs. Set updates
 * both the dictionary and the XDocument, then writes the whole document back. All three public
 * methods lock on the type, so calls from different threads run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Runtime.CompilerServices;

namespace MyDLL
{
    public class Config
    {
        public static string configFile = AppDomain.CurrentDomain.BaseDirectory + "my.config";
        /// <summary>
        /// Parsed document that Set edits and saves; it stays unassigned if loading throws before
        /// this is set.
        /// </summary>
        static XDocument xdoc;
        /// <summary>
        /// Last write time seen for the file; any mismatch makes Get and Set reload before using
        /// buffer.
        /// </summary>
        static DateTime FileDate;

        /// <summary>
        /// Cache of the add elements' key and value attributes, compared case-sensitively by the
        /// default comparer.
        /// </summary>
        static Dictionary<string, string> buffer;

        static Config()
        {
            // Load normally overwrites this; if Load throws first, this time differs from the
            // file's, so the next Get retries Load.
            FileDate = System.DateTime.Now;
            buffer = new Dictionary<string, string>();
            Load();
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Load() //void,不用返回
        {
            try
            {
                if (!File.Exists(configFile))
                {
                    xdoc = new XDocument(new XDeclaration("1.0", null, null), new XElement("config"));
                    xdoc.Declaration.Encoding = "utf-8";
                    xdoc.Declaration.Standalone = "yes";
                    xdoc.Save(configFile);
                }
                else
                {
                    xdoc = XDocument.Load(configFile);
                }

                FileDate = System.IO.File.GetLastWriteTime(configFile);
                // Clearing first lets a reload drop keys that were removed from the file.
                buffer.Clear();

                foreach (XElement xe in xdoc.Elements("config").Elements("add"))
                {
                    // A repeated key, or an add element without key or value, throws here; the
                    // empty catch swallows it and keeps only the entries read before it.
                    buffer.Add(xe.Attribute("key").Value, xe.Attribute("value").Value);
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string Get(string key) //string,要返回
        {
            if (FileDate != System.IO.File.GetLastWriteTime(configFile))
            {
                Load();
            }

            if (buffer.ContainsKey(key))
            {
                return buffer[key];
            }
            else
            {
                // A missing key yields an empty string rather than null, the same as a key stored
                // with an empty value.
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Set(string key, string value)
        {
            if (FileDate != System.IO.File.GetLastWriteTime(configFile)) 
            {
                Load();
            }

            // Returning early on an unchanged value avoids rewriting the file.
            if (buffer.ContainsKey(key) && buffer[key] == value)//区分大小写
            {
                return; //没变化
            }


            if (!buffer.ContainsKey(key))
            {
                buffer.Add(key, value);
                XElement xe = new XElement("add", new XAttribute("key", key), new XAttribute("value", value));
                xdoc.Root.Add(xe);
            }
            else
            {
                buffer[key] = value;

                // Only the first add element with this key is changed, matching the single entry
                // buffer holds for it.
                foreach (XElement xe in xdoc.Elements("config").Elements("add"))
                {
                    if (xe.Attribute("key").Value == key)
                    {
                        xe.Attribute("value").Value = value;
                        break;
                    }
                }
            }
            {
                string s_temp_file=configFile+".txt";
                xdoc.Save(s_temp_file); //这是表面 配置等入临时文件,再replce掉,增加饿不可靠性( the virus ...)
                File.Copy(s_temp_file, configFile, true);

                // Recording the time of this write stops the next Get from reloading the file it
                // just saved.
                FileDate = System.IO.File.GetLastWriteTime(configFile);
            }
        }
    }
}
