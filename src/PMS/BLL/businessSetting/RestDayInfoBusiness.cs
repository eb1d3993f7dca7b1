/*
 * Reads, updates and adds a park's weekend settings, all keyed by ParkID. Update returns false
 * both when no row matches ParkID and when an exception has been logged. Add returns the id from
 * Save, or 0 after a logged exception.
 */
using System;
using System.Data;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 双休日设置（每个停车场一条）
    /// </summary>
    public class RestDayInfoBusiness
    {
        /// <summary>
        /// Shared by Update and Add so that both write the same day flags and ids.
        /// </summary>
        private const string Columns = "Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,RestID,ParkID";

        /// <summary>
        /// 获取停车场的双休日设置
        /// </summary>
        public DataSet GetListByParkID(string lang, string parkId)
        {
            return DbHelperMySQL.Query("SELECT * FROM RestDayInfo WHERE ParkID=@parkId", new { parkId });
        }

        /// <summary>
        /// 更新停车场的双休日设置
        /// </summary>
        public bool Update(Model.businessSetting.RestDayInfo model)
        {
            try
            {
                // Returns true only when at least one row was affected.
                return DbHelperMySQL.Update("RestDayInfo", Columns, "ParkID=@ParkID", model) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 添加双休日设置，返回id，0为失败
        /// </summary>
        public int Add(Model.businessSetting.RestDayInfo model)
        {
            try
            {
                return DbHelperMySQL.Save("RestDayInfo", Columns, model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
