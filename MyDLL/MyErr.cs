/*
 * Prefixes each message with the local time as yyyy-MM-dd HH:mm:ss and appends it with <br> and a
 * newline, so an .htm log shows one entry per line in a browser. WebLog and the one-argument
 * LogFile only choose the file name.
 */
using System;
using System.IO;

namespace MyDLL
{
    /// <summary>
    /// 日志，每条一行写入程序目录下的文件
    /// </summary>
    public class MyErr
    {
        static object locker = new object();

        /// <summary>
        /// 网站的错误日志 weblog.htm
        /// </summary>
        public static void WebLog(string msg)
        {
            LogFile(msg, "weblog.htm");
        }

        /// <summary>
        /// 普通日志 log.htm
        /// </summary>
        public static void LogFile(string msg)
        {
            LogFile(msg, "log.htm");
        }

        /// <summary>
        /// 写入指定的日志文件
        /// </summary>
        public static void LogFile(string msg, string fileName)
        {
            // One lock covers every file, so appends from different threads of this process do not
            // interleave.
            lock (locker)
            {
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + fileName,
                    System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + "<br>" + Environment.NewLine);
            }
        }
    }
}
