/*
 * Writes timestamped messages to a per-day file in a Log folder beside the program and echoes each
 * one to the console. A single lock serializes the file and console writes.
 */
using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// 异常日志：按天写入程序目录下 Log/yyyyMMdd.log，并输出到控制台
    /// </summary>
    public static class ExLog
    {
        private static readonly object locker = new object();

        /// <summary>
        /// 记录一行日志
        /// </summary>
        /// <param name="msg">日志内容</param>
        public static void ExceptionLog(string msg)
        {
            // The timestamp is taken before waiting for the lock, so concurrent lines can reach
            // the file slightly out of time order.
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg;
            lock (locker)
            {
                // Any failure to create the folder or append to the file is swallowed, so logging
                // never throws, and the console line is still written.
                try
                {
                    string dir = Path.Combine(AppContext.BaseDirectory, "Log");
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine);
                }
                catch (Exception)
                {
                }
                Console.WriteLine(line);
            }
        }
    }
}
