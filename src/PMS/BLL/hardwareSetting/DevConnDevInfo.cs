/*
 * Saves entry and exit devices downloaded from the cloud and looks up the park a device belongs
 * to.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 进出口设备
    /// </summary>
    public class DevConnDevInfo
    {
        /// <summary>
        /// 云端下载进出口设备：按devAdr添加或更新
        /// </summary>
        public bool Add_Cloud(Model.hardwareSetting.DevConnDevInfo model)
        {
            try
            {
                // Returns true when Save gives a positive id. An exception is logged and gives
                // false.
                return DbHelperMySQL.Save("DevConnDevInfo", "devAdr,devStatus,areaName,devWay,tckDevAdr,cdDevAdr,devName,areaKd1_id,AreaId,AlarmIP,devTag,ParkingAreaID,Status,ServerPC,ClientPC,DevIP,BackUpCameraIP,ETCIP,HealthCode_Id,cameraType,cameraUserName,cameraPassword,ParkID,CameraSerialno", model) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 设备所属停车场
        /// </summary>
        public string GetParkIdByDev(string devAdr)
        {
            // When no row matches, the null from GetSingle passes through the cast, so the caller
            // gets null.
            return (string)DbHelperMySQL.GetSingle("SELECT ParkID FROM DevConnDevInfo WHERE devAdr=@devAdr", new { devAdr });
        }
    }
}
