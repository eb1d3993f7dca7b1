/*
 * Stores live cash-received counts for pay stations, reading them from a downloaded DataTable one
 * row at a time. SaveParkingInfo(DataTable) sends each row through GetModel to parse its coin and
 * note columns, then writes the result with PayStationOpera.UpdatePSNowReceivecash. GetModel and
 * the loop both assign the instance field model. The DataSet overload returns false without
 * touching its argument.
 */
using Common;
using PMS.BLL.PayStation;
using System;
using System.Data;
namespace DownUpServiceLib
{
    /// <summary>
    /// 收币实况数据
    /// </summary>
    public class Paystation_now_receivecash : BaseProcess
    {
        /// <summary>
        /// 1、Entity 数据操作对象
        /// </summary>
        private static readonly PayStationOpera paystationB = new PayStationOpera();

        /// <summary>
        /// Overwritten per row by GetModel and the loop, so no value from it survives into a later
        /// parse.
        /// </summary>
        private PMS.Model.PayStation.paystation_now_receivecash model = new PMS.Model.PayStation.paystation_now_receivecash();

        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="ds">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataSet ds)
        {
            // Does no work; data must come through the DataTable overload to be stored.
            return false;
        }
        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="dt">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                // With a null or zero-row table nothing is updated and the method returns true.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //遍历数据表
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The loop stops at the first row that fails to parse or update, so rows
                        // before it stay written and rows after it are skipped.
                        model = GetModel(dt.Rows[i]);
                        if (model == null)
                        {
                            ExLog.ExceptionLog("获取自助设备收币实况Model失败");
                            return false;
                        }
                        // An update result of 0 is treated as failure; any nonzero result lets the
                        // loop go on.
                        if (paystationB.UpdatePSNowReceivecash(model) == 0)
                        {
                            ExLog.ExceptionLog("自助设备收币实况更新失败");
                            return false;
                        }
                        else
                        {
                            // Successful updates are logged through the exception log too, keyed
                            // by station ID.
                            ExLog.ExceptionLog(model.PayStationID + "自助设备收币实况更新成功");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while updating are logged and reported as false, just like a
                // zero update result.
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return true;
        }

        private PMS.Model.PayStation.paystation_now_receivecash GetModel(DataRow dr)
        {
            try
            {
                // A fresh model per row means a row never inherits counts from the one before.
                model = new PMS.Model.PayStation.paystation_now_receivecash();
                model.PayStationID = dr["PayStationID"].ToString();
                // Each count is parsed from its text form; a missing column or non-integer text
                // throws, and the catch returns null so the caller ends the batch.
                model.CoinIn_1 = int.Parse(dr["CoinIn_1"].ToString());
                model.CoinIn_5 = int.Parse(dr["CoinIn_5"].ToString());
                model.CashIn_1 = int.Parse(dr["CashIn_1"].ToString());
                model.CashIn_5 = int.Parse(dr["CashIn_5"].ToString());
                model.CashIn_10 = int.Parse(dr["CashIn_10"].ToString());
                model.CashIn_20 = int.Parse(dr["CashIn_20"].ToString());
                model.CashIn_50 = int.Parse(dr["CashIn_50"].ToString());
                model.CashIn_100 = int.Parse(dr["CashIn_100"].ToString());
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }
            return model;
        }
    }
}
