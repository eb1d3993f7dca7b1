/*
 * Saves a downloaded second-level (time period) rate under its parent first-level rate.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 二级费率（时段）
    /// </summary>
    public class RateInfoList2Business
    {
        /// <summary>
        /// 云端下载二级费率：按RateOneID关联一级费率，按RateOneID+bgnTm添加或更新，返回id，0为失败
        /// </summary>
        public int RateInfoList2_ADD_Cloud_Tao(Model.businessSetting.RateInfoList2 model)
        {
            try
            {
                // The parent is found by the cloud RateOneID. If the parent is not stored yet, the
                // period is logged and rejected with 0 instead of being saved without a parent, so
                // first-level rates have to be downloaded first.
                object rate1Id = DbHelperMySQL.GetSingle("SELECT id FROM RateInfoList1 WHERE RateOneID=@RateOneID", model);
                if (rate1Id == null)
                {
                    ExLog.ExceptionLog("一级费率" + model.RateOneID + "还未下载");
                    return 0;
                }
                model.rate1_id = Convert.ToInt32(rate1Id);
                // The new id is written back into model.id as well as returned.
                model.id = DbHelperMySQL.Save("RateInfoList2", "rate1_id,RateOneID,bgnTm,overTm,baseMon,baseTm,addMon,addTm,isMaxMon,maxMon,Status,addTwoTm,addTwoMon,freeTime", model);
                return model.id;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
