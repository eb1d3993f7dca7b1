/*
 * Adds and deletes holiday entries. Unlike most savers in this code, both methods return 0 on
 * success and -1 after logging an exception.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 节假日
    /// </summary>
    public class FeteDayInfoBusiness
    {
        /// <summary>
        /// 添加或更新节假日，0为成功
        /// </summary>
        public int Add(Model.businessSetting.FeteDayInfo model)
        {
            try
            {
                // The id returned by Save is discarded; only whether the call threw matters.
                DbHelperMySQL.Save("FeteDayInfo", "name,theDay,Discount,Status,ParkID", model);
                return 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 删除停车场的某个节假日，0为成功
        /// </summary>
        public int Delete(string theDay, string parkId)
        {
            try
            {
                // Rows are matched on both day and park, so the same day under another park is
                // kept. A delete that matches no rows still returns 0.
                DbHelperMySQL.ExecuteSql("DELETE FROM FeteDayInfo WHERE theDay=@theDay AND ParkID=@parkId", new { theDay, parkId });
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
