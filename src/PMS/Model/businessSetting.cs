using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 一级费率
    /// </summary>
    public class RateInfoList1
    {
        public string name { get; set; }
        public float promotion { get; set; }
        public int freeTm { get; set; }
        public float fstDayMon { get; set; }
        public float thenDayMon { get; set; }
        public float maxMon { get; set; }
        public int isMaxMon { get; set; }
        public int isForBuss { get; set; }
        public int isMutiTm { get; set; }
        public string RateOneID { get; set; }
        public int Status { get; set; }
        public int calWithFirstPeriod { get; set; }
        public int freeTimeCalType { get; set; }
        public string timePoint { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 二级费率（时段）
    /// </summary>
    public class RateInfoList2
    {
        public int id { get; set; }
        public int rate1_id { get; set; }
        public string RateOneID { get; set; }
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
        public decimal Discount { get; set; }
        public int Status { get; set; }
        public string ParkID { get; set; }
    }
}
