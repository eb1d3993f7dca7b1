/*
 * Reads, upserts and deletes booth cashier accounts keyed by uCode in the Employments table. Add
 * and Update are the same insert-or-update. Write methods return 0 on success and -1 after logging
 * an exception, and Update turns that result into a bool.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.userInfoSetting
{
    /// <summary>
    /// 岗亭收费员账户
    /// </summary>
    public class EmploymentsBusiness
    {
        /// <summary>
        /// Written on both add and update. Each name is read from the Employments model property of
        /// the same name.
        /// </summary>
        private const string Columns = "uCode,uRole_id,uName,uPwd,uPhoto,isAdmin,uAreaType,collector_status,RoleID,ParkID";

        /// <summary>
        /// 按账户获取，不存在返回null
        /// </summary>
        public Model.userInfoSetting.Employments GetModel(string uCode)
        {
            return DbHelperMySQL.GetModel<Model.userInfoSetting.Employments>("SELECT * FROM Employments WHERE uCode=@uCode", new { uCode });
        }

        /// <summary>
        /// 按账户更新
        /// </summary>
        public bool Update(Model.userInfoSetting.Employments model)
        {
            // Success means Add returned 0. The id produced by Save is discarded.
            return Add(model) == 0;
        }

        /// <summary>
        /// 添加账户，0为成功
        /// </summary>
        public int Add(Model.userInfoSetting.Employments model)
        {
            try
            {
                DbHelperMySQL.Save("Employments", Columns, model);
                // The id returned by Save is ignored. Reaching this line means the statement did
                // not throw.
                return 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 删除账户，0为成功
        /// </summary>
        public int Delete(string uCode)
        {
            try
            {
                // Returns 0 even when no account has this uCode.
                DbHelperMySQL.ExecuteSql("DELETE FROM Employments WHERE uCode=@uCode", new { uCode });
                return 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return -1;
            }
        }
    }
}
