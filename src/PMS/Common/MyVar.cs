/*
 * Loads pms.conf from the application base directory into a key/value dictionary when MyVar is
 * first touched, then copies chosen entries into static fields. GetParkInfo looks up further
 * entries by enum number. Values are read only once, at type initialization, so later edits to the
 * file take effect only after a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PMS.Common
{
    /// <summary>
    /// 全局设置，读取程序目录下的 pms.conf（每行 键=值）
    /// </summary>
    public static class MyVar
    {
        /// <summary>
        /// 车场设置串类型（设置文件中 ParkInfo+类型编号）
        /// </summary>
        public enum ParkInfoType
        {
        }

        /// <summary>
        /// 本机设置
        /// </summary>
        public class Config
        {
            /// <summary>
            /// 本机PC地址
            /// </summary>
            public string PcAdr { get; set; }
        }

        /// <summary>
        /// Must stay above the fields that index it, because static initializers run in text order.
        /// A missing file or key surfaces as a TypeInitializationException on first use of MyVar.
        /// </summary>
        private static readonly Dictionary<string, string> settings = Load();

        /// <summary>
        /// 数据库连接串
        /// </summary>
        public static string ConnectionString = settings["ConnectionString"];

        /// <summary>
        /// 车牌识别服务端IP
        /// </summary>
        public static string ServerIP = settings["ServerIP"];

        /// <summary>
        /// 客户端接口地址
        /// </summary>
        public static string ClientAPIUrl = settings["ClientAPIUrl"];

        public static Config config = new Config { PcAdr = settings["PcAdr"] };

        /// <summary>
        /// 获取车场设置串
        /// </summary>
        public static string GetParkInfo(ParkInfoType type, string parkId)
        {
            // For enum value 2 the key is "ParkInfo2". A key absent from pms.conf throws
            // KeyNotFoundException.
            return settings["ParkInfo" + ((int)type).ToString()];
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "pms.conf")))
            {
                int n = line.IndexOf('=');
                // Skips lines with no '=' or with '=' as the first character, and lines whose very
                // first character is '#'.
                if (n > 0 && !line.StartsWith("#"))
                {
                    // Splits at the first '=', so "A=B=C" gives key "A" and value "B=C". A later
                    // line with the same key overwrites the earlier one.
                    dic[line.Substring(0, n).Trim()] = line.Substring(n + 1).Trim();
                }
            }
            return dic;
        }
    }
}
