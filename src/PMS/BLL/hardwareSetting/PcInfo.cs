/*
 * Reads and writes the PcInfo row for a client PC address. GetModel looks the row up, Add upserts
 * the columns in Columns, and Update overwrites the same columns on rows with a matching pcAdr.
 * Write failures are logged and reported as false.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// PC端设置
    /// </summary>
    public class PcInfo
    {
        /// <summary>
        /// 按PC地址获取，parkId为空时不限停车场，不存在返回null
        /// </summary>
        public Model.hardwareSetting.PcInfo GetModel(string pcAdr, string parkId)
        {
            // A null parkId becomes an empty string, so the (@parkId='' OR ...) test lets every
            // park match. For example, parkId "P1" restricts the result to rows with ParkID='P1'.
            return DbHelperMySQL.GetModel<Model.hardwareSetting.PcInfo>("SELECT * FROM PcInfo WHERE pcAdr=@pcAdr AND (@parkId='' OR ParkID=@parkId)", new { pcAdr, parkId = parkId ?? "" });
        }

        /// <summary>
        /// Add and Update both write this column set. Each name takes its value from the model
        /// property of the same name.
        /// </summary>
        private const string Columns = "pcAdr,pcName,leaveTm,LEDCom,devCom,scanCom,readCdDev,CreateRFIDCom,readCdCom,createCdCom,videoModel,hasTckIn,tckInOffline,ReadRFIDCom,ReadCitizenCom,ReadICCom,ParkID";

        /// <summary>
        /// 添加PC端
        /// </summary>
        public bool Add(Model.hardwareSetting.PcInfo model)
        {
            try
            {
                return DbHelperMySQL.Save("PcInfo", Columns, model) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 按PC地址更新PC端
        /// </summary>
        public bool Update(Model.hardwareSetting.PcInfo model)
        {
            try
            {
                // Returns true only when at least one row has the model's pcAdr. Unlike Add, this
                // never inserts a row.
                return DbHelperMySQL.Update("PcInfo", Columns, "pcAdr=@pcAdr", model) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }
    }
}
