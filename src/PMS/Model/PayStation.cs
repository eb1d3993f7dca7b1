/*
 * Two flat per-device tallies for a self-service payment device, one for money paid out and one
 * for money taken in, each keyed by PayStationID and holding one int per suffix.
 */
namespace PMS.Model.PayStation
{
    /// <summary>
    /// 自助设备找零实况
    /// </summary>
    public class paystation_now_changecash
    {
        public string PayStationID { get; set; }
        /// <summary>
        /// Only separate int counts are stored and no total property exists, so any sum has to be
        /// computed from the individual fields.
        /// </summary>
        public int CashOut_1 { get; set; }
        public int CashOut_5 { get; set; }
        public int CashOut_10 { get; set; }
        public int CashOut_20 { get; set; }
        public int CashOut_50 { get; set; }
        public int CoinOut_5 { get; set; }
        public int CoinOut_1 { get; set; }
    }

    /// <summary>
    /// 自助设备收币实况
    /// </summary>
    public class paystation_now_receivecash
    {
        public string PayStationID { get; set; }
        /// <summary>
        /// The in and out classes use different suffix sets: this one has _100 and no _20 coin, so
        /// the two cannot be mapped field for field.
        /// </summary>
        public int CoinIn_1 { get; set; }
        public int CoinIn_5 { get; set; }
        public int CashIn_1 { get; set; }
        public int CashIn_5 { get; set; }
        public int CashIn_10 { get; set; }
        public int CashIn_20 { get; set; }
        public int CashIn_50 { get; set; }
        public int CashIn_100 { get; set; }
    }
}
