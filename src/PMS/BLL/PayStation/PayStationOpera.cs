/*
 * Stores the latest cash-dispense and cash-intake counters of self-service pay stations, with one
 * method per table. Each method passes the model and its column list to DbHelperMySQL.Save. An
 * exception is logged and turned into 0, so callers learn of failure only through that value.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.PayStation
{
    /// <summary>
    /// 自助设备实况数据
    /// </summary>
    public class PayStationOpera
    {
        /// <summary>
        /// 更新自助设备找零实况（每台一条，每次下载替换），返回id，0为失败
        /// </summary>
        public int UpdatePSNowChangecash(Model.PayStation.paystation_now_changecash model)
        {
            try
            {
                return DbHelperMySQL.Save("paystation_now_changecash", "PayStationID,CashOut_1,CashOut_5,CashOut_10,CashOut_20,CashOut_50,CoinOut_5,CoinOut_1", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 更新自助设备收币实况（每台一条，每次下载替换），返回id，0为失败
        /// </summary>
        public int UpdatePSNowReceivecash(Model.PayStation.paystation_now_receivecash model)
        {
            try
            {
                // The intake table has different denominations from the change table: coins of 1
                // and 5, and notes up to 100.
                return DbHelperMySQL.Save("paystation_now_receivecash", "PayStationID,CoinIn_1,CoinIn_5,CashIn_1,CashIn_5,CashIn_10,CashIn_20,CashIn_50,CashIn_100", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
