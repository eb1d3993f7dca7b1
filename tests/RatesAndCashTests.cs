/*
 * Checks downloads of level-1 and level-2 rates, rest days and payment-station cash counts, with
 * JSON built inline rather than read from sample files. Most tests resend changed JSON to show a
 * second download updates the same row, and a malformed field gives false.
 */
using Xunit;
using static DownUpServiceLib.Tests.TestDb;

namespace DownUpServiceLib.Tests
{
    [Collection("db")]
    public class RatesAndCashTests
    {
        /// <summary>
        /// FREE sits unquoted, so it becomes a JSON number. "ID" is matched with its quotes, so the
        /// key RateOneID, which also contains ID, is left intact.
        /// </summary>
        private const string Rate1 = """{"name":"标准","promotion":1,"freeTm":FREE,"fstDayMon":5,"thenDayMon":3,"maxMon":30,"isMaxMon":1,"isForBuss":0,"isMutiTm":0,"RateOneID":"ID","Status":1,"calWithFirstPeriod":"true","freeTimeCalType":0,"timePoint":"","ParkID":"P01"}""";

        private static string Rates(string id, int freeTm)
        {
            // Example: Rates("A2", 30) yields "freeTm":30 and "RateOneID":"A2".
            return Rate1.Replace("\"ID\"", "\"" + id + "\"").Replace("FREE", freeTm.ToString());
        }

        [Fact]
        public void RateInfoList1_SavesEachRate()
        {
            Assert.True(Run("T_PAK_RateInfoList1", "[" + Rates("A1", 15) + "," + Rates("A2", 30) + "]"));
            Assert.Equal("2", Value("SELECT COUNT(*) FROM RateInfoList1 WHERE RateOneID IN ('A1','A2')"));
            Assert.Equal("30", Value("SELECT freeTm FROM RateInfoList1 WHERE RateOneID='A2'"));
        }

        [Fact]
        public void RateInfoList1_SecondDownloadUpdatesTheRow()
        {
            Assert.True(Run("T_PAK_RateInfoList1", "[" + Rates("B1", 15) + "]"));
            // The same id resent: one row with the new free time.
            Assert.True(Run("T_PAK_RateInfoList1", "[" + Rates("B1", 20) + "]"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM RateInfoList1 WHERE RateOneID='B1'"));
            Assert.Equal("20", Value("SELECT freeTm FROM RateInfoList1 WHERE RateOneID='B1'"));
        }

        [Fact]
        public void RateInfoList1_RowWithoutFreeTmGivesFalse()
        {
            // Removes the exact text "freeTm":15, that Rates produced; a rate missing freeTm must
            // fail and leave no row.
            Assert.False(Run("T_PAK_RateInfoList1", "[" + Rates("C1", 15).Replace("\"freeTm\":15,", "") + "]"));
            Assert.Null(Value("SELECT id FROM RateInfoList1 WHERE RateOneID='C1'"));
        }

        [Fact]
        public void RateInfoList2_TiesPeriodToItsLevel1Rate()
        {
            Run("T_PAK_RateInfoList1", "[" + Rates("D1", 15) + "]");
            string period = """{"baseMon":2,"baseTm":60,"addMon":1,"addTm":30,"bgnTm":"08:00","overTm":"20:00","RateOneID":"D1","isMaxMon":0,"maxMon":0,"Status":1,"addTwoTm":0,"addTwoMon":0,"freeTime":10}""";
            // The period refers to level-1 rate D1, downloaded first, and its rate1_id must equal
            // D1's local id.
            Assert.True(Run("T_PAK_RateInfoList2", "[" + period + "]"));
            Assert.True(Run("T_PAK_RateInfoList2", "[" + period.Replace("\"baseMon\":2", "\"baseMon\":4") + "]"));
            Assert.Equal(Value("SELECT id FROM RateInfoList1 WHERE RateOneID='D1'"), Value("SELECT rate1_id FROM RateInfoList2 WHERE RateOneID='D1'"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM RateInfoList2 WHERE RateOneID='D1'"));
            Assert.Equal("4", Value("SELECT baseMon FROM RateInfoList2 WHERE RateOneID='D1'"));
        }

        [Fact]
        public void RestDayInfo_AddedFirstThenUpdated()
        {
            string rest = """[{"Monday":0,"Tuesday":0,"Wednesday":0,"Thursday":0,"Friday":0,"Saturday":1,"Sunday":1,"RestDayID":"RD1","ParkID":"P07"}]""";
            Assert.True(Run("T_PAK_RestDayInfo", rest));
            Assert.True(Run("T_PAK_RestDayInfo", rest.Replace("\"Friday\":0", "\"Friday\":1")));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM RestDayInfo WHERE ParkID='P07'"));
            Assert.Equal("1", Value("SELECT Friday FROM RestDayInfo WHERE ParkID='P07'"));
            // An empty day flag is refused.
            Assert.False(Run("T_PAK_RestDayInfo", rest.Replace("\"Friday\":0", "\"Friday\":\"\"")));
        }

        [Fact]
        public void PaystationNowChangecash_ReplacesTheLiveCounts()
        {
            string cash = """[{"PayStationID":"PS1","CashOut_1":1,"CashOut_5":2,"CashOut_10":3,"CashOut_20":4,"CashOut_50":5,"CoinOut_5":6,"CoinOut_1":7}]""";
            Assert.True(Run("paystation_now_changecash", cash));
            // The live change counts are replaced: one row holding the new coin count.
            Assert.True(Run("paystation_now_changecash", cash.Replace("\"CoinOut_1\":7", "\"CoinOut_1\":9")));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM paystation_now_changecash WHERE PayStationID='PS1'"));
            Assert.Equal("9", Value("SELECT CoinOut_1 FROM paystation_now_changecash WHERE PayStationID='PS1'"));
        }

        [Fact]
        public void PaystationNowReceivecash_SavesTheLiveCounts()
        {
            Assert.True(Run("Paystation_now_receivecash", """[{"PayStationID":"PS2","CoinIn_1":1,"CoinIn_5":2,"CashIn_1":3,"CashIn_5":4,"CashIn_10":5,"CashIn_20":6,"CashIn_50":7,"CashIn_100":8}]"""));
            Assert.Equal("8", Value("SELECT CashIn_100 FROM paystation_now_receivecash WHERE PayStationID='PS2'"));
        }
    }
}
