/*
 * Checks special-rate, holiday, park-data, area, park, plate-colour and secondary-rate downloads.
 * Several tests first run a download that must fail because a row it refers to is missing, then
 * load that row and rerun. This shows refused rows are not stored and can arrive later. Codes such
 * as A71 and R7001 keep each test's rows apart in the shared database.
 */
using Xunit;
using static DownUpServiceLib.Tests.TestDb;

namespace DownUpServiceLib.Tests
{
    [Collection("db")]
    public class ParkAndAreaTests
    {
        [Fact]
        public void SpecialRates_StepsTiedToTheirLevel1SpecialRate()
        {
            Assert.True(Run("SpecialRateInfoOne", Sample("SpecialRateInfoOne")));
            Assert.True(Run("SpecialRateOneConnInfo", Sample("SpecialRateOneConnInfo")));
            Assert.True(Run("SpecialRateOneConnInfo", Sample("SpecialRateOneConnInfo")));
            // After two identical runs, exactly two steps join S2001 through father_id.
            Assert.Equal("2", Value("SELECT COUNT(*) FROM SpecialRateOneConnInfo c JOIN SpecialRateInfoOne s ON s.id=c.father_id WHERE s.RateOneID='S2001'"));
        }

        [Fact]
        public void FeteDayInfo_AddedOnStatus1RemovedOnStatus0()
        {
            Assert.True(Run("T_PAK_FeteDayInfo", Sample("T_PAK_FeteDayInfo")));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM FeteDayInfo WHERE theDay='2027-01-01' AND ParkID='P01'"));
            // Status 0 must leave no row for that day in any park.
            Assert.True(Run("T_PAK_FeteDayInfo", Sample("T_PAK_FeteDayInfo").Replace("\"Status\":1", "\"Status\":0")));
            Assert.Equal("0", Value("SELECT COUNT(*) FROM FeteDayInfo WHERE theDay='2027-01-01'"));
        }

        [Fact]
        public void ParkDataOperate_Type1ClearsMonthlyCardsAndUntypedRowIsSkipped()
        {
            Sql("INSERT INTO MonCdBscInfo (cdId, orderId) VALUES ('粤B00001','O1')");
            // A row with only a record_id has no type: it is skipped, the run still succeeds and
            // the card stays.
            Assert.True(Run("T_PAK_ParkDataOperate", """[{"record_id":"C002"}]"""));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM MonCdBscInfo WHERE orderId='O1'"));
            Assert.True(Run("T_PAK_ParkDataOperate", Sample("T_PAK_ParkDataOperate")));
            // The sample operation empties MonCdBscInfo entirely.
            Assert.Equal("0", Value("SELECT COUNT(*) FROM MonCdBscInfo"));
        }

        [Fact]
        public void ParkingArea_RefusedBeforeItsRateSavedAfterWithSubAreaAndSpaces()
        {
            // The area names its rate as 1R7001 while the rate list carries R7001; with that rate
            // absent, the area is refused and not stored.
            string area = Sample("T_PAK_ParkingArea").Replace("1R1001", "1R7001").Replace("\"A01\"", "\"A71\"");
            Assert.False(Run("T_PAK_ParkingArea", area));
            Assert.Null(Value("SELECT id FROM AreaKd1 WHERE ParkingAreaID='A71'"));
            Run("T_PAK_RateInfoList1", Sample("T_PAK_RateInfoList1").Replace("R1001", "R7001"));
            Assert.True(Run("T_PAK_ParkingArea", area));
            // Resent with 130 spaces: still one area row, and both its sub-area limit and its
            // space total take the new value.
            Assert.True(Run("T_PAK_ParkingArea", area.Replace("\"TotalSpace\":\"120\"", "\"TotalSpace\":\"130\"")));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM AreaKd1 WHERE ParkingAreaID='A71'"));
            Assert.Equal("130", Value("SELECT k2.maxCarNum FROM AreaKd2 k2 JOIN AreaKd1 k1 ON k1.id=k2.areaKd1_id WHERE k1.ParkingAreaID='A71'"));
            Assert.Equal("130", Value("SELECT s.totalNum FROM ParkingSpace s JOIN AreaKd1 k1 ON k1.id=s.areaId WHERE k1.ParkingAreaID='A71'"));
        }

        [Fact]
        public void SpecialRateArea_SavedOnceTheSpecialRateIsThere()
        {
            // The reference 2S7002 resolves against special rate S7002, so this area waits for
            // that special rate.
            string area = Sample("T_PAK_ParkingArea").Replace("\"1R1001\"", "\"2S7002\"").Replace("\"A01\"", "\"A72\"");
            Assert.False(Run("T_PAK_ParkingArea", area));
            Run("SpecialRateInfoOne", Sample("SpecialRateInfoOne").Replace("S2001", "S7002"));
            Assert.True(Run("T_PAK_ParkingArea", area));
        }

        [Fact]
        public void Parkinglot_UpdatesTheLocalParkAndSavesItsSettings()
        {
            Assert.True(Run("T_PAK_Parkinglot", Sample("T_PAK_Parkinglot")));
            Assert.True(Run("T_PAK_Parkinglot", Sample("T_PAK_Parkinglot").Replace("示例停车场", "新名称")));
            // The second run renames the park; Park still holds a single row.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM Park"));
            Assert.Equal("新名称", Value("SELECT name FROM Park WHERE PMSID='P01'"));
            Assert.Equal("C01", Value("SELECT CompanyID FROM park_company WHERE PMSID='P01'"));
            Assert.Contains("\"park_code\":\"PC01\"", Value("SELECT other FROM park_other WHERE ParkID='P01'"));
            Assert.Equal("5005", Value("SELECT listenPort FROM LedDevInfo WHERE ParkID='P01'"));
            // The park download also writes PcInfo 5001, whose readCdDev ends in port 10003.
            Assert.Equal("127.0.0.1:10003", Value("SELECT readCdDev FROM PcInfo WHERE pcAdr='5001'"));
            Assert.Contains("\"TagName_wechat\":\"A001001\"", Value("SELECT wechat FROM park_payconfig WHERE ParkID='P01'"));
        }

        [Fact]
        public void Parkinglot_OfAnotherParkIsRefusedAndChangesNothing()
        {
            // A park other than P01 is refused, and the single summed count shows none of the four
            // tables took any of its data.
            Assert.False(Run("T_PAK_Parkinglot", Sample("T_PAK_Parkinglot").Replace("\"P01\"", "\"P02\"").Replace("示例停车场", "其他停车场")));
            Assert.Equal("0", Value("SELECT (SELECT COUNT(*) FROM Park WHERE name='其他停车场') + (SELECT COUNT(*) FROM park_other WHERE ParkID='P02')"
                + " + (SELECT COUNT(*) FROM LedDevInfo WHERE ParkID='P02') + (SELECT COUNT(*) FROM park_payconfig WHERE ParkID='P02')"));
        }

        [Fact]
        public void RatePlateColor_SavedAndUpdatedByColour()
        {
            Assert.True(Run("T_PAK_RatePlateColor", Sample("T_PAK_RatePlateColor")));
            Assert.True(Run("T_PAK_RatePlateColor", Sample("T_PAK_RatePlateColor").Replace("\"Status\":1", "\"Status\":0")));
            // The same colour resent with Status 0 updates that row, and only one color row
            // exists.
            Assert.Equal("0", Value("SELECT Status FROM RatePlateColor WHERE kind='color' AND plateColor='黄'"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM RatePlateColor WHERE kind='color'"));
            // A text Status is refused.
            Assert.False(Run("T_PAK_RatePlateColor", Sample("T_PAK_RatePlateColor").Replace("\"Status\":1", "\"Status\":\"有效\"")));
        }

        [Fact]
        public void RateToSecRate_SavesTheBinding()
        {
            Assert.True(Run("T_PAK_Rate_ToSecRate", Sample("T_PAK_Rate_ToSecRate")));
            // The binding is kept as raw JSON, keyed by RateOneID and SecID joined by an
            // underscore.
            Assert.Contains("\"SecRateID\":\"SEC1\"", Value("SELECT RowJson FROM T_PAK_Rate_ToSecRate WHERE RateOneID_SecID='R1001_SEC1'"));
        }
    }
}
