/*
 * Saves first-level rates downloaded from the cloud. It also checks whether a normal or special
 * first-level rate with a given RateOneID already exists locally, returning its local id or 0.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 一级费率
    /// </summary>
    public class RateInfoList1Business
    {
        /// <summary>
        /// 云端下载一级费率：按RateOneID添加或更新，返回id，0为失败
        /// </summary>
        public int RateInfoList1_ADD_Cloud_Tao(Model.businessSetting.RateInfoList1 model)
        {
            try
            {
                return DbHelperMySQL.Save("RateInfoList1", "name,promotion,freeTm,fstDayMon,thenDayMon,maxMon,isMaxMon,isForBuss,isMutiTm,RateOneID,Status,calWithFirstPeriod,freeTimeCalType,timePoint,ParkID", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 一级费率是否已下载：返回本地id，0为未下载
        /// </summary>
        public int GetModelRateOneID(string RateOneID)
        {
            // A missing row gives null from GetSingle, which ?? maps to 0.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT id FROM RateInfoList1 WHERE RateOneID=@RateOneID", new { RateOneID }) ?? 0);
        }

        /// <summary>
        /// 一级特殊费率是否已下载：返回本地id，0为未下载
        /// </summary>
        public int GetModelSpecialRateOneID(string RateOneID)
        {
            // Looks in SpecialRateInfoOne instead of RateInfoList1, so a RateOneID stored in one
            // table is not found by the other method.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT id FROM SpecialRateInfoOne WHERE RateOneID=@RateOneID", new { RateOneID }) ?? 0);
        }
    }
}
