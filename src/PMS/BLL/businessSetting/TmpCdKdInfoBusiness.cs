/*
 * Saves a downloaded group type and then its time-limit row. The limit row takes the group type's
 * new id as kd_id and uses the same column list as monthly package types.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 群组类型
    /// </summary>
    public class TmpCdKdInfoBusiness
    {
        /// <summary>
        /// 云端下载群组类型及其限制时段：按MonKdID添加或更新，返回id，0为失败
        /// </summary>
        public int Add_Cloud(Model.businessSetting.TmpCdKdInfo model, Model.businessSetting.MonCdLimitTmInfo limitTm)
        {
            try
            {
                // If the limit save throws, 0 is returned even though the group type save has
                // already run.
                limitTm.kd_id = DbHelperMySQL.Save("TmpCdKdInfo", "name,deposit,cloud_rateId,rateId,MonKdID,settle_tag,Status,ParkID", model);
                DbHelperMySQL.Save("MonCdLimitTmInfo", MonCdKdInfoBusiness.LimitColumns, limitTm);
                return limitTm.kd_id;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
