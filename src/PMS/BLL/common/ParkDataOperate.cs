/*
 * Deletes every monthly customer row in MonCdBscInfo, with no filter by park. It returns false
 * only if the delete throws, after logging the exception.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.common
{
    /// <summary>
    /// 本地数据清理
    /// </summary>
    public class ParkDataOperate
    {
        /// <summary>
        /// 清理月卡
        /// </summary>
        public bool MonthPackage_Delete()
        {
            try
            {
                DbHelperMySQL.ExecuteSql("DELETE FROM MonCdBscInfo");
                return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }
    }
}
