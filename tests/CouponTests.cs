using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using DownUpServiceLib.Stubs;
using Xunit;
using static DownUpServiceLib.Tests.TestDb;

namespace DownUpServiceLib.Tests
{
    [Collection("db")]
    public class CouponTests
    {
        /// <summary>
        /// Shared by all tests and never emptied, so Got can match any earlier message. Each test
        /// uses its own plate.
        /// </summary>
        private static readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

        /// <summary>
        /// Runs once per process. Binding a port already in use throws from listener.Start, outside
        /// the listener's catch.
        /// </summary>
        static CouponTests()
        {
            Program.Listen(10003, (port, msg) => Received.Enqueue(port + " " + msg));
            Program.Listen(30001, (port, msg) => Received.Enqueue(port + " " + msg));
        }

        /// <summary>
        /// 车道程序写入的数据：一小时前从 D77（区域 A77，费率 5 元）进场、现位于出口 D78 的车，出口已要求缴费，D78 绑定收银端 C78
        /// </summary>
        private static void AtExit(string table, string plateColumn, string serialNum, string plate)
        {
            // INSERT IGNORE keeps the first rows across calls. REPLACE makes D78 show the plate of
            // the latest call. With free time 0 and 5 for the first day, the hour-old stay costs
            // 5.
            Sql("INSERT IGNORE INTO RateInfoList1 (RateOneID, freeTm, fstDayMon, thenDayMon) VALUES ('R7700', 0, 5, 3);"
                + "INSERT IGNORE INTO AreaKd1 (ParkingAreaID, nml_rateId) VALUES ('A77', '1R7700');"
                + "INSERT IGNORE INTO DevConnDevInfo (devAdr, cdDevAdr) VALUES ('D77', 'A77');"
                + "INSERT IGNORE INTO PcInfo (pcAdr, devCom, videoModel) VALUES ('C78', '127.0.0.1', 1);"
                + "INSERT IGNORE INTO DevSetting (devAdr, pcAdr) VALUES ('D78', 'C78');"
                + "REPLACE INTO PressInfo (devAdr, carNum) VALUES ('D78', '" + plate + "');"
                + "INSERT INTO " + table + " (" + plateColumn + ", serialNum, inTm, inDevAdr, inCarNo, outDevAdr) VALUES ('" + plate + "', '" + serialNum + "', NOW() - INTERVAL 1 HOUR, 'D77', '" + plate + "', 'D78');"
                + "INSERT INTO AddMonToTmpDealTemp (serialNum, addMon) VALUES ('" + serialNum + "', 5);");
        }

        private static string Coupon(string serialNum, string amount)
        {
            // Coupon serial becomes "CP" + serialNum, e.g. CPS71.
            return Sample("T_Trade_CouponInfo").Replace("S200", serialNum).Replace("CP001", "CP" + serialNum).Replace("\"coupon_amount\":\"5\"", "\"coupon_amount\":\"" + amount + "\"");
        }

        private static bool Got(string text)
        {
            // Listeners receive on background threads, so this polls up to 50 × 100 ms, about 5 s.
            for (int i = 0; i < 50 && !Received.Any(m => m.Contains(text)); i++)
            {
                Thread.Sleep(100);
            }
            return Received.Any(m => m.Contains(text));
        }

        [Fact]
        public void CouponCoveringTheFee_SavedAndTheCarAtTheExitLeavesPaid()
        {
            AtExit("TmpCdInOutInfoTemp", "cd_id", "S71", "粤B71000");
            Assert.True(Run("T_Trade_CouponInfo", Coupon("S71", "5")));
            Assert.Equal("S71", Value("SELECT trans_serialNum FROM T_Trade_CouponInfo WHERE serialNum='CPS71'"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM T_Trade_CouponInfo_BscInfo b JOIN T_PAK_DiscountInfo d ON d.T_PAK_DiscountInfoID=b.T_PAK_DiscountInfoID JOIN T_PAK_DiscountType_TimePoint t ON t.T_PAK_DiscountTypeID=d.TypeID WHERE b.serialNum='CPS71'"));
            Assert.Equal("6 1 服务器", Value("SELECT CONCAT_WS(' ',payTag,dealTag,payPcAdr) FROM TmpCdInOutInfoTemp WHERE serialNum='S71'"));
            // 60 matches the one hour since entry.
            Assert.Equal("5.00 60", Value("SELECT CONCAT_WS(' ',ptickets,addMonTm) FROM AddMonToTmpDealTemp WHERE serialNum='S71' AND AddMsg3<>''"));
            Assert.True(Got("10003 <Msg=Req;Type=ManualTrigger;PCAddress=5001;DevAddress=D78;"));
            Assert.True(Got("30001 <Msg=Req;Type=ClearText;PCAddress=5001;DevAddress=D78;Plate=粤B71000;"));
        }

        [Fact]
        public void CouponNotCoveringTheFee_LeavesTheRecordOpen()
        {
            AtExit("TmpCdInOutInfoTemp", "cd_id", "S72", "粤B72000");
            // A coupon of 2 against a fee of 5 leaves payTag and dealTag at 0.
            Assert.True(Run("T_Trade_CouponInfo", Coupon("S72", "2")));
            Assert.Equal("0 0", Value("SELECT CONCAT_WS(' ',payTag,dealTag) FROM TmpCdInOutInfoTemp WHERE serialNum='S72'"));
        }

        [Fact]
        public void AnotherCarShownAtTheExit_SkipsOnlyThatCar()
        {
            AtExit("TmpCdInOutInfoTemp", "cd_id", "S73", "粤B73000");
            AtExit("TmpCdInOutInfoTemp", "cd_id", "S76", "粤B76000");
            string first = Coupon("S73", "5");
            string row = first.Substring(first.IndexOf("{\"serialNum\""), first.IndexOf("}]") - first.IndexOf("{\"serialNum\"") + 1);
            // S73's coupon comes first, but the later AtExit replaced D78's plate with S76's. Only
            // S73 must be skipped.
            Assert.True(Run("T_Trade_CouponInfo", Coupon("S76", "5").Replace("\"coupons\":[", "\"coupons\":[" + row + ",")));
            Assert.Equal("0 1", Value("SELECT CONCAT_WS(' ',(SELECT dealTag FROM TmpCdInOutInfoTemp WHERE serialNum='S73'),(SELECT dealTag FROM TmpCdInOutInfoTemp WHERE serialNum='S76'))"));
        }

        [Fact]
        public void MonthlyCarLeavesPaid_AndTheAccountsOtherCarIsChargedOnlyUntilThen()
        {
            AtExit("MonCdInOutInfoTemp", "cdId", "YZS74", "粤B74000");
            Sql("INSERT INTO MonCdKdInfo (MonKdID, RateId) SELECT 'K74', id FROM RateInfoList1 WHERE RateOneID='R7700';"
                + "INSERT INTO MonCdBscInfo (cdId, orderId, st_tm, ov_tm, Status, kd_id) SELECT '粤B74000', 'O74', CURDATE(), CURDATE() + INTERVAL 30 DAY, 0, id FROM MonCdKdInfo WHERE MonKdID='K74';"
                + "INSERT INTO MonCdOtherPlate (cdId, othercdId) VALUES ('O74', '粤B74111'), ('O74', '粤B74222');"
                + "INSERT INTO MonCdInOutInfoTemp (cdId, serialNum, inTm, deadline, payTag) VALUES ('粤B74111', 'YZS74B', NOW() - INTERVAL 2 HOUR, CURDATE() + INTERVAL 1 DAY, 0), ('粤B74222', 'YZS74C', NOW() - INTERVAL 90 MINUTE, CURDATE() + INTERVAL 1 DAY, 0)");
            Assert.True(Run("T_Trade_CouponInfo", Coupon("YZS74", "5")));
            Assert.Equal("6 1", Value("SELECT CONCAT_WS(' ',payTag,dealTag) FROM MonCdInOutInfoTemp WHERE serialNum='YZS74'"));
            // Only YZS74B's deadline moves to YZS74's exit time. YZS74C keeps tomorrow.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM MonCdInOutInfoTemp b JOIN MonCdInOutInfoTemp a ON a.serialNum='YZS74' WHERE b.serialNum='YZS74B' AND b.deadline=a.outTm"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM MonCdInOutInfoTemp WHERE serialNum='YZS74C' AND deadline=CURDATE() + INTERVAL 1 DAY"));
        }

        [Fact]
        public void MonthlyCarWhoseKindIsMissing_StillLeavesPaid()
        {
            AtExit("MonCdInOutInfoTemp", "cdId", "YZS79", "粤B79000");
            // kd_id 9999 names no kind.
            Sql("INSERT INTO MonCdBscInfo (cdId, orderId, st_tm, ov_tm, Status, kd_id) VALUES ('粤B79000', 'O79', CURDATE(), CURDATE() + INTERVAL 30 DAY, 0, 9999)");
            Assert.True(Run("T_Trade_CouponInfo", Coupon("YZS79", "5")));
            Assert.Equal("6 1", Value("SELECT CONCAT_WS(' ',payTag,dealTag) FROM MonCdInOutInfoTemp WHERE serialNum='YZS79'"));
        }

        [Fact]
        public void LongTermCouponsAsTheOnlyTable_SavedAndUnbound()
        {
            string lt = Sample("T_Trade_CouponInfo");
            // Keeps only the "longterm" table by cutting the sample from that key and adding the
            // opening brace.
            lt = "{" + lt.Substring(lt.IndexOf("\"longterm\"")).Replace("LT01", "LT75");
            Assert.True(Run("T_Trade_CouponInfo", lt));
            Assert.True(Run("T_Trade_CouponInfo", lt.Replace("\"status\":\"0\"", "\"status\":\"1\"")));
            Assert.Equal("粤B20001 1", Value("SELECT CONCAT_WS(' ',Car_no,Status) FROM T_Trade_CouponInfo_LTFreeInfo WHERE LTFreeID='LT75'"));
            // A 60-character plate must make the download fail.
            Assert.False(Run("T_Trade_CouponInfo", lt.Replace("LT75", "LT76").Replace("粤B20001", new string('B', 60))));
        }
    }
}
