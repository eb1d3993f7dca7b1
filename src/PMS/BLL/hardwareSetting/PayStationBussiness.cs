/*
 * Stores a pay-station record sent from the cloud as an insert-or-update on the PayStation table.
 * Any exception is logged, and the method returns 0 instead of throwing.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 自助缴费设备
    /// </summary>
    public class PayStationBussiness
    {
        /// <summary>
        /// 云端下载自助设备：按PayStationID添加或更新，返回id，0为失败
        /// </summary>
        public int Add_Cloud(Model.hardwareSetting.PayStation model)
        {
            try
            {
                // Save returns the id of the inserted or matched row. Which row counts as a match
                // depends on the table's unique keys.
                return DbHelperMySQL.Save("PayStation", "PayStationID,Name,SerialNumber,Type,ParkingAreaID,HeartbeatInterval,LeaveTm,DelState,IsCenter,DevIP,ParkInfoID", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
