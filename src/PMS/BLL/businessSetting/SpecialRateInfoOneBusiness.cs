/*
 * Saves a downloaded first-level special rate through DbHelperMySQL.Save. It returns the id Save
 * gives, or 0 after logging an exception.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 一级特殊费率
    /// </summary>
    public class SpecialRateInfoOneBusiness
    {
        /// <summary>
        /// 云端下载一级特殊费率：按RateOneID添加或更新，返回id，0为失败
        /// </summary>
        public int SpecialRateInfoOne_ADD_Cloud_Tao(Model.businessSetting.SpecialRateInfoOne model)
        {
            try
            {
                return DbHelperMySQL.Save("SpecialRateInfoOne", "name,freeTm,fstDayMon,thenDayMon,isForBuss,promotion,RateOneID,Status,ParkID", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
