/*
 * Saves a downloaded second-level special rate step under its parent special rate.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 二级特殊费率（阶梯）
    /// </summary>
    public class SpecialRateOneConnInfoBusiness
    {
        /// <summary>
        /// 云端下载二级特殊费率：按RateOneId关联一级特殊费率，按RateOneId+perOrder添加或更新，返回id，0为失败
        /// </summary>
        public int SpecialRateOneConnInfo_ADD_Cloud_Tao(Model.businessSetting.SpecialRateOneConnInfo model)
        {
            try
            {
                // The parent is looked up by RateOneId. A step whose parent is not stored yet is
                // logged and gets 0 instead of being saved, so the first-level special rate has to
                // arrive first.
                object fatherId = DbHelperMySQL.GetSingle("SELECT id FROM SpecialRateInfoOne WHERE RateOneID=@RateOneId", model);
                if (fatherId == null)
                {
                    ExLog.ExceptionLog("一级特殊费率" + model.RateOneId + "还未下载");
                    return 0;
                }
                model.father_id = Convert.ToInt32(fatherId);
                // The saved id is also stored back into model.id.
                model.id = DbHelperMySQL.Save("SpecialRateOneConnInfo", "father_id,perMon,perOrder,perTm,RateOneId", model);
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
