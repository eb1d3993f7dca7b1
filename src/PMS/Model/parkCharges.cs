/*
 * Plain data types for charging in progress: the car shown at an exit lane, in/out records for
 * temporary and monthly cars, coupon bindings with their discount records and time windows,
 * long-term coupon bindings, and temporary car payment records. Records are linked by string keys
 * such as serialNum, trans_serialNum and T_PAK_DiscountInfoID, and the classes carry no logic.
 */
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
        /// <summary>
        /// Every time field is a non-nullable DateTime, so an unset outTm, payTm or deadline reads
        /// as DateTime.MinValue rather than null. Code must test for that value.
        /// </summary>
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
        public int rateId { get; set; }
        public int leaveTm { get; set; }
        /// <summary>
        /// Amounts are decimal, like those in AddMonToTmpDealTemp, so they move between the two
        /// types without casts.
        /// </summary>
        public decimal shouldPay { get; set; }
        public decimal ptickets { get; set; }
        public string payPcAdr { get; set; }
        public string cashierCode { get; set; }
    }

    /// <summary>
    /// 月租车进出记录（dealTag 0 为在场，payTag 0 且有 deadline 为待缴费）
    /// </summary>
    public class MonCdInOutInfoTemp
    {
        /// <summary>
        /// Unlike the temporary record, this type has no int id and no amount fields, so serialNum
        /// is the only per-visit key besides cdId.
        /// </summary>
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
        /// <summary>
        /// Holds entry fields only, with no out time, out device or dealTag, so this type cannot
        /// record a car leaving.
        /// </summary>
        public string cdId { get; set; }
        public string serialNum { get; set; }
        public DateTime inTm { get; set; }
        public string inDevAdr { get; set; }
        public string inUserCode { get; set; }
        public string inPic { get; set; }
        public string inCarNo { get; set; }
    }

    /// <summary>
    /// 优惠券绑定（trans_serialNum 为交易流水号，status 0 绑定、1 解绑）
    /// </summary>
    public class T_Trade_CouponInfo
    {
        public string serialNum { get; set; }
        public string trans_serialNum { get; set; }
        public string parkId { get; set; }
        public string car_no { get; set; }
        /// <summary>
        /// Amount, discount and time each exist twice, once as coupon_ and once as actual_coupon_.
        /// The type does not derive one from the other, so the code applying a coupon must set
        /// both.
        /// </summary>
        public decimal coupon_amount { get; set; }
        public decimal coupon_discount { get; set; }
        public int coupon_time { get; set; }
        public int status { get; set; }
        /// <summary>
        /// use_time and RelieveTm are strings, not DateTime, so comparisons on them are textual
        /// unless the values are parsed first.
        /// </summary>
        public string use_time { get; set; }
        public string addmonId { get; set; }
        public decimal actual_coupon_amount { get; set; }
        public decimal actual_coupon_discount { get; set; }
        public int actual_coupon_time { get; set; }
        public string coupon_rateId { get; set; }
        /// <summary>
        /// DiscountType, DisTimeType and CanUseTmForFree are ints, and the type accepts any integer
        /// for them.
        /// </summary>
        public int DiscountType { get; set; }
        public int DisTimeType { get; set; }
        public int CanUseTmForFree { get; set; }
        public string MerchantName { get; set; }
        public string DiscountTypeName { get; set; }
        public string EmploymentsName { get; set; }
        public string RelieveTm { get; set; }
    }

    /// <summary>
    /// 优惠券与优惠基本信息的关联
    /// </summary>
    public class T_Trade_CouponInfo_BscInfo
    {
        /// <summary>
        /// A link row with no uniqueness rule, so one serialNum can appear with several discount
        /// ids and one discount id with several serialNums.
        /// </summary>
        public string serialNum { get; set; }
        public string T_PAK_DiscountInfoID { get; set; }
    }

    /// <summary>
    /// 优惠基本信息
    /// </summary>
    public class T_PAK_DiscountInfo
    {
        public string SerialNum { get; set; }
        /// <summary>
        /// Validity bounds are DateTime here, while T_PAK_DiscountType_TimePoint and the long-term
        /// binding keep their times as strings.
        /// </summary>
        public DateTime ValidityStartTm { get; set; }
        public DateTime ValidityEndTm { get; set; }
        public string merchant_id { get; set; }
        public string T_PAK_DiscountInfoID { get; set; }
        public string Remark { get; set; }
        public string TypeID { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public int DealTag { get; set; }
        public string Code { get; set; }
        public string AddMsg1 { get; set; }
        public string AddMsg2 { get; set; }
        public string AddMsg3 { get; set; }
        public DateTime MTime { get; set; }
        public string ParkId { get; set; }
    }

    /// <summary>
    /// 优惠类型的时间段
    /// </summary>
    public class T_PAK_DiscountType_TimePoint
    {
        public string T_PAK_DiscountTypeID { get; set; }
        /// <summary>
        /// Start and end points are kept as text, and a discount type may have several rows, one
        /// per time window.
        /// </summary>
        public string S_TimePoint { get; set; }
        public string E_TimePoint { get; set; }
        public string ParkId { get; set; }
    }

    /// <summary>
    /// 长期优惠券绑定（Status 0 绑定、1 解绑）
    /// </summary>
    public class T_Trade_CouponInfo_LTFreeInfo
    {
        public string LTFreeID { get; set; }
        public string ParkId { get; set; }
        public string Car_no { get; set; }
        public string Merchant { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// StartTm, EndTm and CTm are strings, so range checks need parsing first.
        /// </summary>
        public string StartTm { get; set; }
        public string EndTm { get; set; }
        public string DiscountTypeID { get; set; }
        public string EmploymentsId { get; set; }
        public string CTm { get; set; }
        public string MerchantName { get; set; }
        public string DiscountTypeName { get; set; }
        public string EmploymentsName { get; set; }
        public string RelieveTm { get; set; }
    }

    /// <summary>
    /// 临时车缴费记录（AddMsg3 为缴费时间，为空即未缴）
    /// </summary>
    public class AddMonToTmpDealTemp
    {
        public int id { get; set; }
        public string serialNum { get; set; }
        /// <summary>
        /// addMon, addMonReal, ptickets and AddMonChange are independent decimals, and the type
        /// computes no balance between them.
        /// </summary>
        public decimal addMon { get; set; }
        public decimal addMonReal { get; set; }
        public decimal ptickets { get; set; }
        public int addMonTm { get; set; }
        public string AddMsg1 { get; set; }
        /// <summary>
        /// Being a string, an unpaid record may hold either null or an empty string, so checks
        /// should use string.IsNullOrEmpty.
        /// </summary>
        public string AddMsg3 { get; set; }
        public string Remark { get; set; }
        public string addMonUserCode { get; set; }
        public decimal AddMonChange { get; set; }
        public string ParkId { get; set; }
    }
}
