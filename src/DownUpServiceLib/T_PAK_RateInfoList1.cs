/*
 * Imports first-level rate rows: each DataRow is mapped to a RateInfoList1 model and written
 * through the static rate1Business. The loop stops with false at the first row that fails to map
 * or whose insert returns 0. Parse errors are caught inside GetRate1Model and surface as a null
 * model, while any other exception in the loop is logged and turned into false. The DataSet
 * overload always returns false.
 */
using System;
using System.Data;
using Common;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Common.DBUtility;
namespace DownUpServiceLib
{
    public class T_PAK_RateInfoList1 : BaseProcess
    {
        /// <summary>
        /// Static, so one business instance is shared by every importer of this type.
        /// </summary>
        static PMS.BLL.businessSetting.RateInfoList1Business rate1Business = new PMS.BLL.businessSetting.RateInfoList1Business();

        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }

        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                // An absent or empty table falls through to true.
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        RateInfoList1 rate1Model = GetRate1Model(dt.Rows[n]);
                        if (rate1Model == null)
                        {
                            ExLog.ExceptionLog("获取一级费率Model失败");
                            return false;
                        }
                        int iResult = rate1Business.RateInfoList1_ADD_Cloud_Tao(rate1Model);
                        // Only exactly 0 counts as failure; rows stored before the failing one
                        // remain stored.
                        if (iResult == 0)
                        {
                            ExLog.ExceptionLog(rate1Model.name + "一级费率插入失败");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null instead of throwing when a required column is missing or a numeric cell
        /// fails to parse, after logging the exception.
        /// </summary>
        private RateInfoList1 GetRate1Model(DataRow dr)
        {
            RateInfoList1 model = new RateInfoList1();
            try
            {
                model.name = dr["name"].ToString();
                model.promotion = float.Parse(dr["promotion"].ToString());
                model.freeTm = int.Parse(dr["freeTm"].ToString());
                model.fstDayMon = float.Parse(dr["fstDayMon"].ToString());
                model.thenDayMon = float.Parse(dr["thenDayMon"].ToString());
                model.maxMon = float.Parse(dr["maxMon"].ToString());
                model.isMaxMon = int.Parse(dr["isMaxMon"].ToString());
                model.isForBuss = int.Parse(dr["isForBuss"].ToString());
                model.isMutiTm = int.Parse(dr["isMutiTm"].ToString());
                model.RateOneID = dr["RateOneID"].ToString();
                model.Status = int.Parse(dr["Status"].ToString());
                // Any text other than "false" (case-insensitive) maps to 1, so "True", "1" or an
                // empty cell all give 1.
                model.calWithFirstPeriod = !dr["calWithFirstPeriod"].ToString().ToLower().Equals("false") ? 1 : 0;
                // Convert.ToInt32 on an empty cell throws, which lands in the catch and nulls the
                // whole model.
                model.freeTimeCalType = System.Convert.ToInt32(dr["freeTimeCalType"].ToString());
                model.timePoint = dr["timePoint"].ToString();

                if (dr.Table.Columns.Contains("ParkID"))
                {
                    model.ParkID =dr["ParkID"].ToString();
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                model = null;
            }
            return model;
        }
    }
}
