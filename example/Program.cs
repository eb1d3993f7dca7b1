/*
 * Reads a JSON file and hands its contents to a processor class found by name in the assembly that
 * defines BaseProcess, then prints the bool that SaveParkingInfo returns. Main checks the
 * arguments and reads the file, and Run parses the text. A top-level array becomes a single
 * DataTable, while a top-level object becomes a DataSet with one table per property, in property
 * order. ToTable builds every table with string columns only.
 */
using System;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DownUpServiceLib.Example
{
    /// <summary>
    /// 示例：代替下载服务，把云端下发的 JSON 交给处理器
    /// 用法：dotnet run --project example -- 处理器类名 文件.json
    /// JSON 数组为一个 DataTable，JSON 对象（各属性为数组）为一个 DataSet（表按顺序）
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Fewer than two arguments prints the usage line and exits with code 2. Any extra
            // arguments are ignored.
            if (args.Length < 2)
            {
                Console.WriteLine("用法: dotnet run --project example -- <ProcessorClass> <file.json>");
                return 2;
            }
            Console.WriteLine(Run(args[0], File.ReadAllText(args[1])));
            return 0;
        }

        /// <summary>
        /// 按类名创建处理器，交给它 JSON 所表示的表或表集
        /// </summary>
        public static bool Run(string processor, string json)
        {
            // The class name is prefixed with the DownUpServiceLib namespace. Passing true makes
            // GetType throw for an unknown name instead of returning null, and the cast throws if
            // the type is not a BaseProcess.
            BaseProcess process = (BaseProcess)Activator.CreateInstance(typeof(BaseProcess).Assembly.GetType("DownUpServiceLib." + processor, true));
            // DateParseHandling.None keeps date-like strings as plain strings, so ToTable writes
            // them back exactly as sent rather than as reformatted DateTime text.
            JToken token = JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None });
            if (token is JArray array)
            {
                // A bare array becomes one table named "Table".
                return process.SaveParkingInfo(ToTable("Table", array));
            }
            DataSet ds = new DataSet();
            // A top-level token that is neither an array nor an object fails this cast. A property
            // whose value is not an array fails the cast inside the loop.
            foreach (JProperty table in ((JObject)token).Properties())
            {
                ds.Tables.Add(ToTable(table.Name, (JArray)table.Value));
            }
            return process.SaveParkingInfo(ds);
        }

        /// <summary>
        /// JSON 数组转 DataTable，列与值均为文本（与云端下发一致）
        /// </summary>
        private static DataTable ToTable(string name, JArray rows)
        {
            DataTable dt = new DataTable(name);
            // The first pass collects the union of property names over all rows. A row may
            // therefore omit columns that other rows have, and those cells stay DBNull.
            foreach (JObject row in rows)
            {
                foreach (JProperty cell in row.Properties())
                {
                    if (!dt.Columns.Contains(cell.Name))
                    {
                        dt.Columns.Add(cell.Name, typeof(string));
                    }
                }
            }
            foreach (JObject row in rows)
            {
                DataRow dr = dt.NewRow();
                foreach (JProperty cell in row.Properties())
                {
                    // JSON null becomes DBNull. Every other value, numbers and booleans included,
                    // is stored as its ToString text, so 5 becomes "5".
                    dr[cell.Name] = cell.Value.Type == JTokenType.Null ? DBNull.Value : (object)cell.Value.ToString();
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
