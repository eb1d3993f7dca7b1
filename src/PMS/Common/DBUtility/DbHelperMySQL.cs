/*
 * Data access over MySqlConnector, used by the business classes. Each public call opens its own
 * connection from MyVar.ConnectionString, builds a command through Command, runs it and then
 * disposes the connection, so no transaction spans two calls. Save and Update generate SQL from a
 * comma-separated column list whose names double as parameter names. GetModel maps the first row
 * onto a model by property name, and RowJson snapshots a DataRow as JSON.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using MySqlConnector;
using Newtonsoft.Json;

namespace PMS.Common.DBUtility
{
    /// <summary>
    /// MariaDB 数据访问：参数 @名称 取自 args 的同名属性（Model 或匿名对象，先到先用）或 DataRow 的同名列；
    /// 属性为 null 的文本写为空串，未设置的时间（DateTime.MinValue）写为 NULL
    /// </summary>
    public static class DbHelperMySQL
    {
        /// <summary>
        /// Parameters come from each arg in order. A DataRow adds one parameter per column. Any
        /// other object adds one per public property, unless an earlier arg already supplied that
        /// name. So in Save(..., dr, new { RowJson = ... }), a RowJson column in dr wins over the
        /// computed value.
        /// </summary>
        private static MySqlCommand Command(MySqlConnection conn, string sql, object[] args)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            foreach (object arg in args ?? new object[0])
            {
                if (arg is DataRow dr)
                {
                    foreach (DataColumn col in dr.Table.Columns)
                    {
                        cmd.Parameters.AddWithValue("@" + col.ColumnName, dr[col]);
                    }
                }
                else if (arg != null)
                {
                    foreach (PropertyInfo p in arg.GetType().GetProperties())
                    {
                        if (!cmd.Parameters.Contains("@" + p.Name))
                        {
                            // A null property becomes an empty string for string properties and
                            // NULL for all other types.
                            object value = p.GetValue(arg) ?? (p.PropertyType == typeof(string) ? "" : DBNull.Value);
                            // DateTime.MinValue, the default of an unset DateTime, is written as
                            // NULL.
                            cmd.Parameters.AddWithValue("@" + p.Name, value.Equals(DateTime.MinValue) ? DBNull.Value : value);
                        }
                    }
                }
            }
            return cmd;
        }

        /// <summary>
        /// 执行SQL，返回影响行数
        /// </summary>
        public static int ExecuteSql(string sql, params object[] args)
        {
            // The using block closes the connection once the statement has run.
            using (MySqlConnection conn = new MySqlConnection(MyVar.ConnectionString))
            {
                conn.Open();
                return Command(conn, sql, args).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行SQL，返回第一行第一列
        /// </summary>
        public static object GetSingle(string sql, params object[] args)
        {
            using (MySqlConnection conn = new MySqlConnection(MyVar.ConnectionString))
            {
                conn.Open();
                object obj = Command(conn, sql, args).ExecuteScalar();
                // A NULL value becomes null. When the query returns no row, ExecuteScalar already
                // gives null.
                return obj == DBNull.Value ? null : obj;
            }
        }

        /// <summary>
        /// 执行查询，返回DataSet，表名为 tableName
        /// </summary>
        public static DataSet Query(string sql, object args = null, string tableName = "ds")
        {
            using (MySqlConnection conn = new MySqlConnection(MyVar.ConnectionString))
            {
                conn.Open();
                DataSet ds = new DataSet();
                // args is wrapped in an array so Command sees one argument. A null args adds no
                // parameters.
                new MySqlDataAdapter(Command(conn, sql, new[] { args })).Fill(ds, tableName);
                return ds;
            }
        }

        /// <summary>
        /// 查询第一行并转为Model，无数据返回null
        /// </summary>
        public static T GetModel<T>(string sql, object args = null) where T : new()
        {
            DataTable dt = Query(sql, args).Tables[0];
            if (dt.Rows.Count == 0)
            {
                // Gives null for class models.
                return default(T);
            }
            T model = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                // Columns with no matching property, and NULL values, are skipped, so those
                // properties keep their defaults.
                if (dt.Columns.Contains(p.Name) && dt.Rows[0][p.Name] != DBNull.Value)
                {
                    Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    // Converts to the underlying type of a Nullable, for example a BIGINT value
                    // into an int? property as int.
                    p.SetValue(model, Convert.ChangeType(dt.Rows[0][p.Name], type));
                }
            }
            return model;
        }

        /// <summary>
        /// 下载行的全部列（JSON），存于 RowJson 列
        /// </summary>
        public static string RowJson(DataRow dr)
        {
            // Maps each column name to the row's value and serializes the map as one JSON object.
            return JsonConvert.SerializeObject(dr.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => dr[c]));
        }

        /// <summary>
        /// 按表的唯一键添加或更新（云端同一条数据再次下载时更新），返回记录id
        /// </summary>
        /// <param name="table">表名</param>
        /// <param name="columns">写入的列，逗号分隔，取自 args 的同名属性或列</param>
        public static int Save(string table, string columns, params object[] args)
        {
            string[] cols = columns.Split(',').Select(c => c.Trim()).ToArray();
            // For table T with columns "a,b", this builds INSERT INTO T (a,b) VALUES (@a,@b) ON
            // DUPLICATE KEY UPDATE id=LAST_INSERT_ID(id),a=VALUES(a),b=VALUES(b); SELECT
            // LAST_INSERT_ID(). On the duplicate path, LAST_INSERT_ID(id) makes the final SELECT
            // return the existing row's id, so Save returns an id whether it inserted or updated.
            // The table therefore needs an id column.
            string sql = "INSERT INTO " + table + " (" + string.Join(",", cols) + ") VALUES (@" + string.Join(",@", cols)
                + ") ON DUPLICATE KEY UPDATE id=LAST_INSERT_ID(id)" + string.Concat(cols.Select(c => "," + c + "=VALUES(" + c + ")"))
                + "; SELECT LAST_INSERT_ID();";
            // A null result converts to 0.
            return Convert.ToInt32(GetSingle(sql, args));
        }

        /// <summary>
        /// 按条件更新所列的列，返回影响行数
        /// </summary>
        /// <param name="columns">更新的列，逗号分隔，取自 args 的同名属性或列</param>
        /// <param name="where">条件，如 serialNum=@serialNum</param>
        public static int Update(string table, string columns, string where, params object[] args)
        {
            // For example, columns "a, b" with where "id=@id" give UPDATE T SET a=@a,b=@b WHERE
            // id=@id. The names are trimmed, and the where clause's parameters also come from
            // args.
            return ExecuteSql("UPDATE " + table + " SET " + string.Join(",", columns.Split(',').Select(c => c.Trim() + "=@" + c.Trim())) + " WHERE " + where, args);
        }
    }
}
