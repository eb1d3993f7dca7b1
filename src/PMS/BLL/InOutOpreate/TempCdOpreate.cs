// 替身（stand-in）：车道计费引擎的简化版，只做优惠券下载离场判断所需的计算，不是完整的收费规则。
using System;
using PMS.Common.DBUtility;

namespace PMS.BLL.InOutOpreate
{
    /// <summary>
    /// 临时车计费（替身）
    /// </summary>
    public static class TempCdOpreate
    {
        /// <summary>
        /// 计算在出口的车辆的费用与优惠：按一级费率（记录的 rateId，否则入口设备 cdDevAdr 所指区域的 nml_rateId），
        /// freeTm 分钟内免费，否则首个 24 小时 fstDayMon，之后每个 24 小时 thenDayMon；
        /// useticket 为绑定该交易（status 0）的优惠券金额合计。
        /// 有未缴的缴费记录（出口已要求缴费）时 devadr 为其id、返回1，否则返回0
        /// </summary>
        public static int SearchPayOpreate(string outDevAdr, Model.parkCharges.TmpCdInOutInfoTemp record, ref string devadr, ref DateTime inTm, ref DateTime outTm, ref decimal amount, ref int duration, ref string useticket, ref Model.hardwareSetting.PayStation payStation)
        {
            inTm = record.inTm;
            outTm = DateTime.Now;
            // Duration is the time from the recorded entry time to now, truncated to whole
            // minutes.
            duration = (int)(outTm - inTm).TotalMinutes;
            // A record with its own rateId uses that rate. Otherwise the rate is reached through
            // the entry device: the device's cdDevAdr is matched to AreaKd1.ParkingAreaID, and
            // that area's nml_rateId, minus its first character, must equal
            // RateInfoList1.RateOneID.
            string rateSql = record.rateId > 0 ? "SELECT * FROM RateInfoList1 WHERE id=@rateId"
                : "SELECT r.* FROM RateInfoList1 r JOIN AreaKd1 a ON r.RateOneID=SUBSTRING(a.nml_rateId, 2) JOIN DevConnDevInfo d ON d.cdDevAdr=a.ParkingAreaID WHERE d.devAdr=@inDevAdr";
            Model.businessSetting.RateInfoList1 rate = DbHelperMySQL.GetModel<Model.businessSetting.RateInfoList1>(rateSql, record);
            amount = 0;
            // If no rate is found, or the stay is not longer than freeTm minutes, amount stays 0.
            if (rate != null && duration > rate.freeTm)
            {
                // Minutes are rounded up to whole days. For example, 1500 minutes gives
                // (1500+1439)/1440 = 2 days, so the charge is fstDayMon + 1 × thenDayMon. Exactly
                // 1440 minutes gives 1 day.
                int days = (duration + 1439) / 1440;
                amount = (decimal)rate.fstDayMon + (days - 1) * (decimal)rate.thenDayMon;
            }
            // IFNULL turns an empty sum into 0, so useticket is "0" when no unused coupon is bound
            // to the serial number.
            useticket = Convert.ToString(DbHelperMySQL.GetSingle("SELECT IFNULL(SUM(coupon_amount),0) FROM T_Trade_CouponInfo WHERE trans_serialNum=@serialNum AND status=0", record));
            payStation = DbHelperMySQL.GetModel<Model.hardwareSetting.PayStation>("SELECT * FROM PayStation WHERE PayStationID=@outDevAdr", new { outDevAdr });
            // Only the newest payment record for this serial number whose AddMsg3 is null or empty
            // counts as unpaid.
            object payId = DbHelperMySQL.GetSingle("SELECT id FROM AddMonToTmpDealTemp WHERE serialNum=@serialNum AND IFNULL(AddMsg3,'')='' ORDER BY id DESC LIMIT 1", record);
            // devadr is written only in the unpaid case and otherwise keeps the caller's value.
            if (payId != null)
            {
                devadr = payId.ToString();
                return 1;
            }
            return 0;
        }
    }
}
