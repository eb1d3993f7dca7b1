/*
 * Lists job roles from EmpRole and inserts new ones, returning each new row's id.
 */
using System;
using System.Data;
using PMS.Common.DBUtility;

namespace PMS.BLL.userInfoSetting
{
    /// <summary>
    /// 职位
    /// </summary>
    public class EmpRoleBusiness
    {
        /// <summary>
        /// 职位列表（表名 EmpRole）
        /// </summary>
        public DataSet GetList(string name, string lang)
        {
            // Returns every row, ordered by id.
            return DbHelperMySQL.Query("SELECT * FROM EmpRole ORDER BY id", null, "EmpRole");
        }

        /// <summary>
        /// 添加职位，返回新id
        /// </summary>
        public int Add(Model.userInfoSetting.EmpRole model)
        {
            // A plain INSERT, not an upsert. The second statement reads the id just generated on
            // the same connection.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("INSERT INTO EmpRole (name,pmt_id) VALUES (@name,@pmt_id); SELECT LAST_INSERT_ID();", model));
        }
    }
}
