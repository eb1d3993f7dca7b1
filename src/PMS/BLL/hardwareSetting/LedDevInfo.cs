/*
 * Saves a park's LED service ports from plain string arguments. It returns true when Save gives a
 * positive id, and false after logging an exception.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// LED 服务端口设置（每个停车场一条）
    /// </summary>
    public class LedDevInfo
    {
        /// <summary>
        /// 添加或更新停车场的LED端口（来自车场参数Extend2）
        /// </summary>
        public bool Update(string ledAdr, string sendPort, string listenPort, string ledIP, string otherPort, string parkId)
        {
            try
            {
                // The parkId argument is mapped to the ParkID column name.
                return DbHelperMySQL.Save("LedDevInfo", "ledAdr,sendPort,listenPort,ledIP,otherPort,ParkID", new { ledAdr, sendPort, listenPort, ledIP, otherPort, ParkID = parkId }) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }
    }
}
