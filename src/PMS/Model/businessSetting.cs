/*
 * Plain data types for charging rules: top-level rates with time-period child entries, special
 * rates with stepped child entries, weekday and holiday settings, and monthly and group package
 * types with their customer records. Children refer to parents through fields such as RateOneID,
 * rate1_id or father_id. Most types carry ParkID, and none of them holds logic.
 */
using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 一级费率
    /// </summary>
    public class RateInfoList1
    {
        public string name { get; set; }
        /// <summary>
        /// Rate amounts here are float, so values such as 0.1 are stored only approximately. Moving
        /// them into the decimal amounts used in FeteDayInfo or MonCdKdInfo needs an explicit cast.
        /// </summary>
        public float promotion { get; set; }
        public int freeTm { get; set; }
        public float fstDayMon { get; set; }
        public float thenDayMon { get; set; }
        public float maxMon { get; set; }
        /// <summary>
        /// isMaxMon is an int flag stored beside maxMon. The type does not tie them together, so
        /// maxMon keeps its value whatever the flag holds.
        /// </summary>
        public int isMaxMon { get; set; }
        public int isForBuss { get; set; }
        public int isMutiTm { get; set; }
        public string RateOneID { get; set; }
        public int Status { get; set; }
        public int calWithFirstPeriod { get; set; }
        public int freeTimeCalType { get; set; }
        /// <summary>
        /// timePoint is raw text, and its format is left to the code that reads it.
        /// </summary>
        public string timePoint { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 二级费率（时段）
    /// </summary>
    public class RateInfoList2
    {
        public int id { get; set; }
        /// <summary>
        /// Holds both an int rate1_id and a string RateOneID for the parent. RateInfoList1 exposes
        /// only the string RateOneID, so that string is the key the two types share.
        /// </summary>
        public int rate1_id { get; set; }
        public string RateOneID { get; set; }
        /// <summary>
        /// bgnTm and overTm are strings, not DateTime or TimeSpan, so period bounds must be parsed
        /// before they can be compared.
        /// </summary>
        public string bgnTm { get; set; }
        public string overTm { get; set; }
        public float baseMon { get; set; }
        public int baseTm { get; set; }
        public float addMon { get; set; }
        public int addTm { get; set; }
        public int isMaxMon { get; set; }
        public float maxMon { get; set; }
        public int Status { get; set; }
        public int addTwoTm { get; set; }
        public float addTwoMon { get; set; }
        public int freeTime { get; set; }
    }

    /// <summary>
    /// 双休日设置
    /// </summary>
    public class RestDayInfo
    {
        /// <summary>
        /// Uses seven separate int fields, one per weekday, with no indexer. A lookup by DayOfWeek
        /// has to map each value to its property by hand.
        /// </summary>
        public int Monday { get; set; }
        public int Tuesday { get; set; }
        public int Wednesday { get; set; }
        public int Thursday { get; set; }
        public int Friday { get; set; }
        public int Saturday { get; set; }
        public int Sunday { get; set; }
        public string RestID { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 月租（群组）限制时段
    /// </summary>
    public class MonCdLimitTmInfo
    {
        public int kd_id { get; set; }
        /// <summary>
        /// The per-weekday values are strings here, unlike the int weekdays of RestDayInfo.
        /// IsFreeHolidays is also text rather than a flag.
        /// </summary>
        public string Monday { get; set; }
        public string Tuesday { get; set; }
        public string Wednesday { get; set; }
        public string Thursday { get; set; }
        public string Friday { get; set; }
        public string Saturday { get; set; }
        public string Sunday { get; set; }
        public string LimDay { get; set; }
        public string MonKdID { get; set; }
        public string IsFreeHolidays { get; set; }
        public string RuleId { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 一级特殊费率
    /// </summary>
    public class SpecialRateInfoOne
    {
        public string name { get; set; }
        public int freeTm { get; set; }
        public float fstDayMon { get; set; }
        public float thenDayMon { get; set; }
        public int isForBuss { get; set; }
        public float promotion { get; set; }
        public string RateOneID { get; set; }
        public int Status { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 二级特殊费率（阶梯），father_id 为所属一级特殊费率
    /// </summary>
    public class SpecialRateOneConnInfo
    {
        public int id { get; set; }
        /// <summary>
        /// SpecialRateInfoOne has no int id property, so father_id cannot be matched against it
        /// within these types. The string RateOneId is the shared key, with different casing from
        /// RateOneID elsewhere.
        /// </summary>
        public int father_id { get; set; }
        public float perMon { get; set; }
        public int perOrder { get; set; }
        public int perTm { get; set; }
        public string RateOneId { get; set; }
    }

    /// <summary>
    /// 节假日
    /// </summary>
    public class FeteDayInfo
    {
        public string name { get; set; }
        public string theDay { get; set; }
        /// <summary>
        /// Discount is decimal, unlike the float rate amounts above.
        /// </summary>
        public decimal Discount { get; set; }
        public int Status { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 月租类型（月租包）
    /// </summary>
    public class MonCdKdInfo
    {
        public string name { get; set; }
        public int psbkSta { get; set; }
        public float shouldPay { get; set; }
        public int months { get; set; }
        public int IntervalTm { get; set; }
        public int feteDaySta { get; set; }
        public int restDaySta { get; set; }
        public string MonKdID { get; set; }
        public int Status { get; set; }
        public int PaytmType { get; set; }
        public string RateId { get; set; }
        public int ClearTag { get; set; }
        /// <summary>
        /// Nullable here, whereas MonCdBscInfo's st_tm and ov_tm are plain DateTime and read as
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime? st_tm { get; set; }
        public DateTime? ov_tm { get; set; }
        public int Spaces { get; set; }
        /// <summary>
        /// These money fields are decimal, but MonCdBscInfo pairs a decimal LeftMon with a float
        /// allAddMon, so copying values between the types needs explicit casts.
        /// </summary>
        public decimal AlarmMon { get; set; }
        public decimal LeftMon { get; set; }
        public decimal AllAddMon { get; set; }
        public string ParkID { get; set; }
        public string LEDShow { get; set; }
        public string LEDVoice { get; set; }
    }

    /// <summary>
    /// 月租客户（月卡），每个订单一条
    /// </summary>
    public class MonCdBscInfo
    {
        public string cdId { get; set; }
        public string orderId { get; set; }
        public DateTime st_tm { get; set; }
        public DateTime ov_tm { get; set; }
        public string outStatus { get; set; }
        public string inStatus { get; set; }
        public int Spaces { get; set; }
        public int Status { get; set; }
        public string MonKdID { get; set; }
        /// <summary>
        /// Holds both an int kd_id and the string MonKdID. MonCdKdInfo exposes only MonKdID, so
        /// that string is the one link the two types share.
        /// </summary>
        public int kd_id { get; set; }
        public decimal LeftMon { get; set; }
        public float allAddMon { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 群组类型
    /// </summary>
    public class TmpCdKdInfo
    {
        public string name { get; set; }
        public int deposit { get; set; }
        public string cloud_rateId { get; set; }
        public int rateId { get; set; }
        public string MonKdID { get; set; }
        public int settle_tag { get; set; }
        public int Status { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 群组客户
    /// </summary>
    public class TmpCdBscInfo
    {
        public int kd_id { get; set; }
        public string cdId { get; set; }
        public string cdCode { get; set; }
        /// <summary>
        /// Kept as strings, unlike the DateTime st_tm and ov_tm of MonCdBscInfo, so date checks
        /// require parsing first.
        /// </summary>
        public string st_tm { get; set; }
        public string ov_tm { get; set; }
        public string MonKdID { get; set; }
        public int Status { get; set; }
        public int cdTag { get; set; }
        public int IsOpen { get; set; }
        public string ParkID { get; set; }
    }
}
