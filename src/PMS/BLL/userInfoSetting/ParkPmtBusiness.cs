/*
 * Handles permissions, web function buttons, cashier menus and cashier role groups. Reads return
 * whole tables. Downloaded rows are stored by SaveRow, which keeps each table's key column plus
 * the full row as JSON. Write failures are logged and turned into -1 or false, while reads do not
 * catch exceptions.
 */
using System;
using System.Data;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.userInfoSetting
{
    /// <summary>
    /// 权限、功能按钮、菜单与角色组
    /// </summary>
    public class ParkPmtBusiness
    {
        /// <summary>
        /// 权限列表（表名 ParkPmt）
        /// </summary>
        public DataSet GetList(string name)
        {
            // Returns every permission, ordered by id.
            return DbHelperMySQL.Query("SELECT * FROM ParkPmt ORDER BY id", null, "ParkPmt");
        }

        /// <summary>
        /// 添加权限，0为成功
        /// </summary>
        public int Add(Model.userInfoSetting.ParkPmt model)
        {
            try
            {
                // Upserts on name. If name is a unique key, adding an existing permission again
                // updates the row instead of failing.
                DbHelperMySQL.Save("ParkPmt", "name", model);
                return 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 按名称获取权限id，0为不存在
        /// </summary>
        public int GetPmtId(string name)
        {
            // A NULL value and a missing row both come back as null, so ?? 0 maps either case to
            // 0.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT id FROM ParkPmt WHERE name=@name", new { name }) ?? 0);
        }

        /// <summary>
        /// 功能按钮
        /// </summary>
        public DataTable GetWebFunctionPower()
        {
            // Tables[0] is the table Fill created. An empty result gives an empty table, not null.
            return DbHelperMySQL.Query("SELECT * FROM WebFunctionPower").Tables[0];
        }

        /// <summary>
        /// 收费员菜单
        /// </summary>
        public DataTable GetWebPower_Cashier()
        {
            return DbHelperMySQL.Query("SELECT * FROM WebPower").Tables[0];
        }

        /// <summary>
        /// 收费员角色组
        /// </summary>
        public DataTable GetWebPower_Role_Cashier()
        {
            return DbHelperMySQL.Query("SELECT * FROM WebPower_Role").Tables[0];
        }

        /// <summary>
        /// 下载功能按钮（按FuncID添加或更新）
        /// </summary>
        public bool AddWebFunctionPower(DataRow dr)
        {
            return SaveRow("WebFunctionPower", "FuncID", dr);
        }

        /// <summary>
        /// 下载菜单（按WebID添加或更新）
        /// </summary>
        public bool AddWebPower(DataRow dr)
        {
            return SaveRow("WebPower", "WebID", dr);
        }

        /// <summary>
        /// 下载角色组（按RoleID添加或更新）
        /// </summary>
        public bool AddWebPower_Role(DataRow dr)
        {
            return SaveRow("WebPower_Role", "RoleID", dr);
        }

        /// <summary>
        /// 按编号列保存下载行，其余列存于 RowJson
        /// </summary>
        private static bool SaveRow(string table, string key, DataRow dr)
        {
            try
            {
                // Returns true for any nonzero id. The key's value must come from dr, because the
                // anonymous object carries only RowJson.
                return DbHelperMySQL.Save(table, key + ",RowJson", dr, new { RowJson = DbHelperMySQL.RowJson(dr) }) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }
    }
}
