// Stand-in for RalteNex.WebSite.BusinessRules.IPScaner, outside code that no registry serves.
// A small working reader of the IP data files (CoralWry.dat, QQWry.dat) with only the members IP.cs uses.
using System;
using System.IO;
using System.Text;

namespace RalteNex.WebSite.BusinessRules
{
    public class IPScaner
    {
        public string DataPath = "";
        public string IP = "";
        public string ErrMsg = "";

        static readonly Encoding gb2312 = Encoding.GetEncoding("GB2312");
        byte[] data;

        /// <summary>
        /// The country of IP, or "" with ErrMsg set.
        /// </summary>
        public string IPCountry()
        {
            int record = Find();
            return record < 0 ? "" : ReadLocation(record + 4)[0];
        }

        /// <summary>
        /// The country and area of IP, or "" with ErrMsg set.
        /// </summary>
        public string IPLocation()
        {
            int record = Find();
            if (record < 0)
                return "";
            string[] location = ReadLocation(record + 4);
            return location[0] + " " + location[1];
        }

        /// <summary>
        /// The dotted start IP of the offset-th record (from 0) whose country contains city, else "".
        /// </summary>
        public string CityIP(string city, int offset)
        {
            if (!Load())
                return "";
            int first = Int(0, 4), last = Int(4, 4);
            for (int entry = first; entry <= last; entry += 7)
            {
                if (ReadLocation(Int(entry + 4, 3) + 4)[0].Contains(city) && offset-- == 0)
                {
                    uint ip = (uint)Int(entry, 4);
                    return (ip >> 24) + "." + (ip >> 16 & 255) + "." + (ip >> 8 & 255) + "." + (ip & 255);
                }
            }
            return "";
        }

        // The record offset of the index entry for IP, or -1.
        int Find()
        {
            if (!Load())
                return -1;
            string[] parts = (IP ?? "").Trim().Split('.');
            uint ip = 0;
            byte part;
            foreach (string p in parts)
            {
                if (parts.Length != 4 || !byte.TryParse(p, out part))
                {
                    ErrMsg = "IP格式错误:" + IP;
                    return -1;
                }
                ip = ip * 256 + part;
            }

            int first = Int(0, 4);
            int low = 0, high = (Int(4, 4) - first) / 7;
            while (low < high)
            {
                int middle = (low + high + 1) / 2;
                if ((uint)Int(first + middle * 7, 4) <= ip)
                    low = middle;
                else
                    high = middle - 1;
            }
            return Int(first + low * 7 + 4, 3);
        }

        bool Load()
        {
            ErrMsg = "";
            if (!File.Exists(DataPath))
            {
                ErrMsg = "没有数据文件" + DataPath;
                return false;
            }
            data = File.ReadAllBytes(DataPath);
            return true;
        }

        // Country and area at pos, following the 0x01 and 0x02 redirections.
        string[] ReadLocation(int pos)
        {
            if (data[pos] == 1)
                return ReadLocation(Int(pos + 1, 3));
            string country;
            int area;
            if (data[pos] == 2)
            {
                country = ReadString(Int(pos + 1, 3));
                area = pos + 4;
            }
            else
            {
                country = ReadString(pos);
                area = Array.IndexOf(data, (byte)0, pos) + 1;
            }
            while (data[area] == 1 || data[area] == 2)
                area = Int(area + 1, 3);
            return new string[] { country, ReadString(area) };
        }

        string ReadString(int pos)
        {
            int end = Array.IndexOf(data, (byte)0, pos);
            return gb2312.GetString(data, pos, end - pos);
        }

        int Int(int pos, int length)
        {
            int value = 0;
            for (int i = length - 1; i >= 0; i--)
                value = value * 256 + data[pos + i];
            return value;
        }
    }
}
