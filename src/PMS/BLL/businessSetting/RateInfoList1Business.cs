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
    }
}
