/*
 * Builds one fresh database for all test classes and gives them four helpers. Run hands a
 * processor name and JSON to the example program. Sample reads a JSON file from the data folder
 * beside the test binaries. Sql executes a statement, and Value returns GetSingle's result as
 * text, or null when it gives null.
 */
using System;
using System.IO;
using DownUpServiceLib.Example;
using MySqlConnector;
using PMS.Common;
using PMS.Common.DBUtility;
using Xunit;

namespace DownUpServiceLib.Tests
{
    /// <summary>
    /// 测试库 pms_test：按随程序发布的 schema.sql 重建，处理器经示例程序的入口驱动
    /// </summary>
    public class TestDb
    {
        public TestDb()
        {
            // No database is selected, since pms_test may not exist yet.
            MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder(MyVar.ConnectionString) { Database = "" };
            using (MySqlConnection conn = new MySqlConnection(csb.ConnectionString))
            {
                conn.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS pms_test; CREATE DATABASE pms_test; USE pms_test;" + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")), conn).ExecuteNonQuery();
            }
            csb.Database = "pms_test";
            // Changes the process-wide setting, so every DbHelperMySQL call from tests and
            // processors now uses pms_test.
            MyVar.ConnectionString = csb.ConnectionString;
        }

        public static bool Run(string processor, string json)
        {
            return Program.Run(processor, json);
        }

        /// <summary>
        /// 示例程序的样例文件 example/data/名称.json
        /// </summary>
        public static string Sample(string name)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name + ".json"));
        }

        public static int Sql(string sql)
        {
            return DbHelperMySQL.ExecuteSql(sql);
        }

        public static string Value(string sql)
        {
            return DbHelperMySQL.GetSingle(sql)?.ToString();
        }
    }

    /// <summary>
    /// xUnit builds TestDb once for all classes marked Collection("db") and runs them one at a
    /// time, so they share tables that are never reset.
    /// </summary>
    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<TestDb>
    {
    }
}
