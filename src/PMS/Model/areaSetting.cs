/*
 * Plain data types describing parking areas: an area with its rate ids, capacity, time window and
 * LED limits; sub-areas carrying an int areaKd1_id; and per-area space counts keyed by
 * ParkingAreaID. They hold no logic.
 */
using System;

namespace PMS.Model.areaSetting
{
    /// <summary>
    /// 区域
    /// </summary>
    public class AreaKd1
    {
        public string name { get; set; }
        /// <summary>
        /// Separate rate ids are kept for normal, feteDay and restDay use. All are strings, and
        /// nothing here checks that they match any rate record.
        /// </summary>
        public string nml_rateId { get; set; }
        public string feteDay_rateId { get; set; }
        public string restDay_rateId { get; set; }
        public int MaxTempCarNum { get; set; }
        /// <summary>
        /// StartTm and EndTm are nullable, so an area may have no time window at all. Readers must
        /// check HasValue before use.
        /// </summary>
        public DateTime? StartTm { get; set; }
        public DateTime? EndTm { get; set; }
        public string ParkingAreaID { get; set; }
        public int WarnTime { get; set; }
        /// <summary>
        /// IsFulll, Status and IsShowLEDSpaces are ints rather than bools, so the type accepts any
        /// integer, not only 0 and 1.
        /// </summary>
        public int IsFulll { get; set; }
        public int Status { get; set; }
        public int IsShowLEDSpaces { get; set; }
        public int TimeOutPayType { get; set; }
        public string FreeCarRule { get; set; }
        public int UsableSpace { get; set; }
        /// <summary>
        /// maxCarNumLED and minCarNumLED are independent ints, and nothing in the type keeps min at
        /// or below max.
        /// </summary>
        public int maxCarNumLED { get; set; }
        public int minCarNumLED { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 区域分区（子区域）
    /// </summary>
    public class AreaKd2
    {
        public int areaKd1_id { get; set; }
        public string name { get; set; }
        public int curCarNum { get; set; }
        public int maxCarNum { get; set; }
        public int freeTm { get; set; }
        public int leaveTm { get; set; }
        public int isIn { get; set; }
        public int is_valid { get; set; }
    }

    /// <summary>
    /// 区域车位
    /// </summary>
    public class ParkingSpace
    {
        public string ParkingAreaID { get; set; }
        public string extend { get; set; }
        public string extend1 { get; set; }
        public int totalNum { get; set; }
        public int oilNum { get; set; }
        public int oilUseNum { get; set; }
        public int totalUseNum { get; set; }
        public int status { get; set; }
    }
}
