/*
 * Stores live change-out counts for pay stations, reading them from a downloaded DataTable one row
 * at a time. SaveParkingInfo(DataTable) passes each row to GetModel, which parses the columns into
 * a model, and then hands that model to PayStationOpera.UpdatePSNowChangecash. Both methods assign
 * the instance field model, so after a run it holds the last row that was built. The DataSet
 * overload does no work.
 */
using Common;
using PMS.BLL.PayStation;
using System;
using System.Data;

namespace DownUpServiceLib
{
    /// <summary>
    /// 找零实况数据
    /// </summary>
    public class paystation_now_changecash : BaseProcess
    {
        /// <summary>
        /// 1、Entity 数据操作对象
        /// </summary>
        private static readonly PayStationOpera paystationB = new PayStationOpera();
        /// <summary>
        /// Replaced for every row before any of its values are read, so its initial instance is
        /// never used.
        /// </summary>
        private PMS.Model.PayStation.paystation_now_changecash model = new PMS.Model.PayStation.paystation_now_changecash();
        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="ds">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataSet ds)
        {
            // Returns failure without reading ds, so only the DataTable overload stores data.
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
                // A null or empty table skips the loop and still returns true.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //遍历数据表
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Rows are handled in order and the first failure returns at once. With 3
                        // rows, if the update for row 2 returns 0, row 1 stays updated, row 3 is
                        // never read, and the result is false.
                        model = GetModel(dt.Rows[i]);
                        if (model == null)
                        {
                            ExLog.ExceptionLog("获取自助设备找零实况Model失败");
                            return false;
                        }
                        // A zero result counts as failure; any other value counts as success.
                        if (paystationB.UpdatePSNowChangecash(model) == 0)
                        {
                            ExLog.ExceptionLog("自助设备找零实况更新失败");
                            return false;
                        }
                        else
                        {
                            // Success is also written through ExceptionLog, prefixed with the
                            // station ID.
                            ExLog.ExceptionLog(model.PayStationID + "自助设备找零实况更新成功");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the update call also ends the batch with false.
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return true;
        }


        private PMS.Model.PayStation.paystation_now_changecash GetModel(DataRow dr)
        {
            try
            {
                // A new instance for each row keeps one row's values from carrying into the next.
                model = new PMS.Model.PayStation.paystation_now_changecash();
                model.PayStationID = dr["PayStationID"].ToString();
                // A missing column or text that is not a whole number throws here; the catch turns
                // this into null, which makes the caller stop the batch.
                model.CashOut_1 = int.Parse(dr["CashOut_1"].ToString());
                model.CashOut_5 = int.Parse(dr["CashOut_5"].ToString());
                model.CashOut_10 = int.Parse(dr["CashOut_10"].ToString());
                model.CashOut_20 = int.Parse(dr["CashOut_20"].ToString());
                model.CashOut_50 = int.Parse(dr["CashOut_50"].ToString());
                model.CoinOut_5 = int.Parse(dr["CoinOut_5"].ToString());
                model.CoinOut_1 = int.Parse(dr["CoinOut_1"].ToString());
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
