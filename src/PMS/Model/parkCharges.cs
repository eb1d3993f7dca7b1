using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 出口车道当前显示的车辆（车道程序写入）
    /// </summary>
    public class PressInfo
    {
        public string devAdr { get; set; }
        public string carNum { get; set; }
    }

    /// <summary>
    /// 临时车进出记录（dealTag 0 为在场）
    /// </summary>
    public class TmpCdInOutInfoTemp
    {
        public int id { get; set; }
        public string cd_id { get; set; }
        public string serialNum { get; set; }
        public DateTime inTm { get; set; }
        public string inPic { get; set; }
        public string inUserCode { get; set; }
        public string inDevAdr { get; set; }
        public string inCarNo { get; set; }
        public DateTime outTm { get; set; }
        public DateTime payTm { get; set; }
        public DateTime deadline { get; set; }
        public string outDevAdr { get; set; }
        public int dealTag { get; set; }
        public int payTag { get; set; }
        public string remarks { get; set; }
        public string parkId { get; set; }
    }

    /// <summary>
    /// 月租车进出记录（dealTag 0 为在场，payTag 0 且有 deadline 为待缴费）
    /// </summary>
    public class MonCdInOutInfoTemp
    {
        public string cdId { get; set; }
        public string serialNum { get; set; }
        public DateTime inTm { get; set; }
        public string inPic { get; set; }
        public string inUserCode { get; set; }
        public string inDevAdr { get; set; }
        public string inCarNo { get; set; }
        public DateTime outTm { get; set; }
        public DateTime payTm { get; set; }
        public DateTime deadline { get; set; }
        public string outDevAdr { get; set; }
        public int dealTag { get; set; }
        public int payTag { get; set; }
        public string remarks { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 月租车内嵌区域进出记录
    /// </summary>
    public class MonCdInOutInAreaInfoTemp
    {
        public string cdId { get; set; }
        public string serialNum { get; set; }
        public DateTime inTm { get; set; }
        public string inDevAdr { get; set; }
        public string inUserCode { get; set; }
        public string inPic { get; set; }
        public string inCarNo { get; set; }
    }
}
