/*
 * Feeds monthly-package, monthly-card and group downloads through TestDb.Run as sample JSON edited
 * by string replacement, then reads the stored rows back with Value. Package builds a monthly kind
 * and card valid from today for 30 days, and CarInside first puts a temporary car in the park. The
 * database is shared and never reset between tests, so each test uses its own kind codes, plates
 * and serial numbers.
 */
using System;
using Xunit;
using static DownUpServiceLib.Tests.TestDb;

namespace DownUpServiceLib.Tests
{
    [Collection("db")]
    public class CardTests
    {
        private static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>
        /// 月租包样例：类型 kind，车牌 plate 的卡从今天起 30 天，余额 leftMon，状态 status
        /// </summary>
        private static string Package(string kind, string plate, string leftMon, string status = "0")
        {
            // Every K01 and every occurrence of the sample plate are replaced. The leftMon and
            // Status patterns match only a leftMon of "0" and the Status directly followed by
            // MonKdID, so other Status fields in the sample keep their value. Example:
            // Package("K53", plate, "100", "1") gives balance 100 and Status 1.
            return Sample("MonCdKdInfo").Replace("K01", kind).Replace("粤B12345", plate).Replace("2026-01-01", Today)
                .Replace("2099-12-31", DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"))
                .Replace("\"leftMon\":\"0\"", "\"leftMon\":\"" + leftMon + "\"").Replace("\"Status\":\"0\",\"MonKdID\"", "\"Status\":\"" + status + "\",\"MonKdID\"");
        }

        private static void CarInside(string plate, string serialNum)
        {
            // Entered two days before NOW(), so the car is already inside when a card made by
            // Package starts today.
            Sql("INSERT INTO TmpCdInOutInfoTemp (cd_id, serialNum, inTm, inDevAdr, inCarNo, parkId) VALUES ('" + plate + "','" + serialNum + "', NOW() - INTERVAL 2 DAY, 'D01', '" + plate + "', 'P01')");
        }

        [Fact]
        public void MonCdKdInfo_SavesKindLimitsAreasRulesAndReplacesAreaLinks()
        {
            Assert.True(Run("MonCdKdInfo", Sample("MonCdKdInfo")));
            // Resent with area A02: the lone A02 result shows the A01 link was replaced rather
            // than kept beside it.
            Assert.True(Run("MonCdKdInfo", Sample("MonCdKdInfo").Replace("\"areaId\":\"A01\"", "\"areaId\":\"A02\"")));
            Assert.Equal("A02", Value("SELECT GROUP_CONCAT(areaId) FROM MonKdToArea WHERE packageId='K01'"));
            // Limits of the kind itself have an empty RuleId, while those of area rule AR1 carry
            // its id.
            Assert.Equal("00:00-23:59", Value("SELECT l.Monday FROM MonCdLimitTmInfo l JOIN MonCdKdInfo k ON k.id=l.kd_id WHERE k.MonKdID='K01' AND l.RuleId=''"));
            Assert.Equal("20:00-23:59", Value("SELECT Monday FROM MonCdLimitTmInfo WHERE RuleId='AR1'"));
            Assert.Equal("AR1", Value("SELECT GROUP_CONCAT(RuleId) FROM MonToAreaRule WHERE packageId='K01'"));
            // A rule naming another package, K58, is prepended; the run still succeeds but stores
            // nothing for K58.
            Assert.True(Run("MonCdKdInfo", Sample("MonCdKdInfo").Replace("\"kindRules\":[", "\"kindRules\":[{\"packageId\":\"K58\",\"RuleId\":\"AR1\"},")));
            Assert.Null(Value("SELECT id FROM MonToAreaRule WHERE packageId='K58'"));
        }

        [Fact]
        public void MonCdKdInfo_KindWithoutTimeLimitsIsRefused()
        {
            // Only the MonKdID followed by Status is renamed, so K59 arrives without time limits
            // and must be refused with no row written.
            Assert.False(Run("MonCdKdInfo", Sample("MonCdKdInfo").Replace("\"MonKdID\":\"K01\",\"Status\"", "\"MonKdID\":\"K59\",\"Status\"")));
            Assert.Null(Value("SELECT id FROM MonCdKdInfo WHERE MonKdID='K59'"));
        }

        [Fact]
        public void MonCdBscInfoNew_CardRefusedBeforeItsKindThenSavedWithOtherPlate()
        {
            // A card sent before its kind is skipped without failing the run: true, yet no row.
            Assert.True(Run("MonCdBscInfoNew", Package("K52", "粤B52000", "0")));
            Assert.Null(Value("SELECT id FROM MonCdBscInfo WHERE cdId='粤B52000'"));
            Run("MonCdKdInfo", Package("K52", "粤B52000", "0"));
            Assert.True(Run("MonCdBscInfoNew", Package("K52", "粤B52000", "0")));
            Assert.Equal(Value("SELECT id FROM MonCdKdInfo WHERE MonKdID='K52'"), Value("SELECT kd_id FROM MonCdBscInfo WHERE cdId='粤B52000'"));
            Assert.Equal("粤B54321", Value("SELECT othercdId FROM MonCdOtherPlate WHERE cdId='O1001'"));
        }

        [Fact]
        public void MonCdBscInfoNew_MalformedCardIsSkippedAndTheNextSaved()
        {
            Run("MonCdKdInfo", Package("K57", "粤B57000", "0"));
            string json = Package("K57", "粤B57000", "0");
            // Cuts the first card object from {"cdId" through the } that sits before the ],
            // newline and space preceding "plates", so it relies on that exact layout. Example: a
            // start of 100 and that brace at 180 give length 81, ending on the brace.
            string card = json.Substring(json.IndexOf("{\"cdId\""), json.IndexOf("}],\n \"plates\"") - json.IndexOf("{\"cdId\"") + 1);
            // Prepends a copy with another plate and its dates blanked; only that copy should be
            // skipped.
            Assert.True(Run("MonCdBscInfoNew", json.Replace("\"cards\":[", "\"cards\":[" + card.Replace("粤B57000", "粤B57999").Replace(Today, "") + ",")));
            Assert.NotNull(Value("SELECT id FROM MonCdBscInfo WHERE cdId='粤B57000'"));
            Assert.Null(Value("SELECT id FROM MonCdBscInfo WHERE cdId='粤B57999'"));
        }

        [Fact]
        public void MonCdBscInfoNew_TempCarTurnedMonthlyByNewCardAndBackWhenTheCardIsRemoved()
        {
            Run("MonCdKdInfo", Package("K53", "粤B53000", "100"));
            CarInside("粤B53000", "S53");
            // The temp record closes with dealTag 1 and a temp-to-monthly remark. A monthly one
            // opens with serial YZS plus the temp serial, here YZS53, and keeps entry device D01.
            Assert.True(Run("MonCdBscInfoNew", Package("K53", "粤B53000", "100")));
            Assert.Equal("1 临时转月租", Value("SELECT CONCAT(dealTag,' ',remarks) FROM TmpCdInOutInfoTemp WHERE serialNum='S53'"));
            Assert.Equal("0 D01", Value("SELECT CONCAT(dealTag,' ',inDevAdr) FROM MonCdInOutInfoTemp WHERE serialNum='YZS53' AND cdId='粤B53000'"));
            // Status 1 reverses it: the monthly record closes and a temp one opens with serial TP
            // plus that serial, TPYZS53.
            Assert.True(Run("MonCdBscInfoNew", Package("K53", "粤B53000", "100", "1")));
            Assert.Equal("1 月租转临时", Value("SELECT CONCAT(dealTag,' ',remarks) FROM MonCdInOutInfoTemp WHERE serialNum='YZS53'"));
            Assert.Equal("0 粤B53000", Value("SELECT CONCAT(dealTag,' ',cd_id) FROM TmpCdInOutInfoTemp WHERE serialNum='TPYZS53'"));
        }

        [Fact]
        public void MonCdBscInfoNew_CardStartingAfterEntryWithoutBalanceAwaitsPaymentUntilItStarts()
        {
            Run("MonCdKdInfo", Package("K54", "粤B54000", "0"));
            CarInside("粤B54000", "S54");
            Assert.True(Run("MonCdBscInfoNew", Package("K54", "粤B54000", "0")));
            // Without balance, the earlier inTm is kept, payTag is 0 and the deadline is today,
            // when the card starts.
            Assert.Equal("0 " + Today, Value("SELECT CONCAT(payTag,' ',DATE(deadline)) FROM MonCdInOutInfoTemp WHERE serialNum='YZS54' AND inTm < CURDATE()"));
        }

        [Fact]
        public void MonCdBscInfoNew_PaidCarWhoseCardStartsLaterAwaitsPaymentFromThePaidUntilTime()
        {
            Run("MonCdKdInfo", Package("K56", "粤B56000", "0"));
            Sql("INSERT INTO TmpCdInOutInfoTemp (cd_id, serialNum, inTm, inDevAdr, inCarNo, parkId, payTag, deadline) VALUES"
                + " ('粤B56000', 'S56', CURDATE() - INTERVAL 1 DAY + INTERVAL 11 HOUR, 'D01', '粤B56000', 'P01', 1, CURDATE() - INTERVAL 1 DAY + INTERVAL '13:15' HOUR_MINUTE)");
            Assert.True(Run("MonCdBscInfoNew", Package("K56", "粤B56000", "0")));
            // The car was paid until 13:15 yesterday, so the unpaid span runs from that time to
            // today, the card's start.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM MonCdInOutInfoTemp WHERE serialNum='YZS56' AND inTm=CURDATE() - INTERVAL 1 DAY + INTERVAL '13:15' HOUR_MINUTE AND deadline=CURDATE() AND payTag=0"));
        }

        [Fact]
        public void MonCdBscInfoNew_ExpiredEarlierCardOfCarInsideAwaitsPaymentFromTheDayAfter()
        {
            Run("MonCdKdInfo", Package("K55", "粤B55000", "0"));
            Sql("INSERT INTO MonCdBscInfo (cdId, orderId, st_tm, ov_tm, Status) VALUES ('粤B55000','OLD', CURDATE() - INTERVAL 40 DAY, CURDATE() - INTERVAL 5 DAY, 0);"
                + "INSERT INTO MonCdInOutInfoTemp (cdId, serialNum, inTm) VALUES ('粤B55000','YZS55', NOW() - INTERVAL 10 DAY)");
            Assert.True(Run("MonCdBscInfoNew", Package("K55", "粤B55000", "0")));
            // The older card ended five days ago, so charging resumes the next day, CURDATE() - 4,
            // and runs to today, unpaid.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM MonCdInOutInfoTemp WHERE serialNum='YZS55' AND DATE(inTm)=CURDATE() - INTERVAL 4 DAY AND DATE(deadline)=CURDATE() AND payTag=0"));
        }

        [Fact]
        public void GroupKindAndCards_SavedWithLimitsAreaLinksAndOtherPlates()
        {
            Assert.True(Run("TmpCdKdInfo", Sample("TmpCdKdInfo")));
            // The group sample carries both kind and cards, so it feeds both processors; the
            // second card run checks a repeat download.
            Assert.True(Run("TmpCdBscInfo", Sample("TmpCdKdInfo")));
            Assert.True(Run("TmpCdBscInfo", Sample("TmpCdKdInfo")));
            Assert.Equal(Value("SELECT id FROM TmpCdKdInfo WHERE MonKdID='G01'"), Value("SELECT kd_id FROM TmpCdBscInfo WHERE cdId='GC001'"));
            Assert.Equal("00:00-23:59", Value("SELECT Monday FROM MonCdLimitTmInfo WHERE MonKdID='G01'"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM MonCdToDevInfo WHERE cdId='GC001' AND areaId='A01' AND isCharge=1"));
            Assert.Equal("粤B11111", Value("SELECT othercdId FROM MonCdOtherPlate WHERE cdId='GC001'"));
            // Every Status "0" becomes "x"; the run must fail and GC002 must stay unsaved.
            Assert.False(Run("TmpCdBscInfo", Sample("TmpCdKdInfo").Replace("GC001", "GC002").Replace("\"Status\":\"0\"", "\"Status\":\"x\"")));
            Assert.Null(Value("SELECT id FROM TmpCdBscInfo WHERE cdId='GC002'"));
        }
    }
}
