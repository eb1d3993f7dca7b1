// 替身（stand-in）：月租车出场后的车位覆盖校验的简化版，只做下述一步。
using System;
using PMS.Common.DBUtility;

namespace PMS.BLL.Payment
{
    /// <summary>
    /// 缴费公共处理（替身）
    /// </summary>
    public class PaymentBase
    {
        /// <summary>
        /// 月租车车位覆盖校验参数
        /// </summary>
        public class CheckMoreThanSpaces
        {
            public string devAdr { get; set; }
            public string orderId { get; set; }
            public int PaytmType { get; set; }
            public int dealTag { get; set; }
            public string strplateno { get; set; }
            public DateTime outTm { get; set; }
            public businessSetting.MonCdBscInfoBusiness monCdBscInfo { get; set; }
            public string parkId { get; set; }
        }

        /// <summary>
        /// 月租账户（订单 orderId）的车辆 strplateno 于 outTm 离场，空出一个车位：
        /// 该账户另一辆仍在场且待缴费（payTag 0）的车（入场最早的一辆），按临停只计费至 outTm（deadline 改为 outTm）
        /// </summary>
        public static void CheckMoreThanSpaces_Monthly(CheckMoreThanSpaces c)
        {
            // Shortens at most one stay. Candidates are unprocessed, unpaid records of the order's
            // plates (cards under orderId plus MonCdOtherPlate rows whose cdId is the orderId),
            // excluding the leaving plate, whose deadline is after outTm. Of these, the earliest
            // inTm (then lowest id) gets deadline outTm. Example: cars entered at 08:00 and 09:00
            // and both are unpaid; only the 08:00 record changes. That row then no longer matches,
            // so a repeat call moves on to the next car.
            DbHelperMySQL.ExecuteSql("UPDATE MonCdInOutInfoTemp SET deadline=@outTm WHERE dealTag=0 AND payTag=0 AND deadline>@outTm AND cdId<>@strplateno"
                + " AND cdId IN (SELECT cdId FROM MonCdBscInfo WHERE orderId=@orderId UNION SELECT othercdId FROM MonCdOtherPlate WHERE cdId=@orderId) ORDER BY inTm, id LIMIT 1",
                new { c.outTm, strplateno = c.strplateno ?? "", orderId = c.orderId ?? "" });
        }
    }
}
