/*
 * Checks the in/out push processor and the list download. Push wraps one changed record in the
 * payload with empty deleted and entries arrays. Its AddMessage2 is a pipe-separated message whose
 * layout depends on PushType. Tests then edit the JSON to add records or drop ParkID, and read the
 * affected rows back.
 */
using System;
using Xunit;
using static DownUpServiceLib.Tests.TestDb;

namespace DownUpServiceLib.Tests
{
    [Collection("db")]
    public class TransactionAndListTests
    {
        private static string Push(string serialNum, string type, string message, string park = "P01")
        {
            return "{\"deleted\":[],\"changed\":[{\"PushKey\":\"" + serialNum + "\",\"PushType\":\"" + type + "\",\"AddMessage2\":\"" + message + "\",\"ParkID\":\"" + park + "\"}],\"entries\":[]}";
        }

        [Theory]
        [InlineData("S61", "TmpCdInOutInfoTemp", "cd_id")]
        [InlineData("YZS62", "MonCdInOutInfoTemp", "cdId")]
        public void AllCdInOutInfo_EachPushTypeOnItsTable(string serialNum, string table, string plate)
        {
            // Both cases send identical pushes and differ only in the serial, so the YZS prefix is
            // what sends the record to the monthly table and its cdId column.
            string record = " FROM " + table + " WHERE serialNum='" + serialNum + "'";
            // Type 10 adds a record from six parts: plate, entry time, picture, an empty part, the
            // plate again and the device.
            Assert.True(Run("AllCdInOutInfo", Push(serialNum, "10", "粤B61000|2026-12-10 08:00:00|in.jpg||粤B61000|D01")));
            Assert.Equal("粤B61000 2026-12-10 08:00:00 D01 0", Value("SELECT CONCAT_WS(' '," + plate + ",inTm,inDevAdr,dealTag)" + record));
            Assert.True(Run("AllCdInOutInfo", Push(serialNum, "6", "粤B61999|new.jpg")));
            Assert.Equal("粤B61999 new.jpg", Value("SELECT CONCAT_WS(' '," + plate + ",inPic)" + record));
            // Type 8 sets dealTag 1, type 9 returns it to 0, and type 7 deletes the record.
            Assert.True(Run("AllCdInOutInfo", Push(serialNum, "8", "")));
            Assert.Equal("1", Value("SELECT dealTag" + record));
            Assert.True(Run("AllCdInOutInfo", Push(serialNum, "9", "")));
            Assert.Equal("0", Value("SELECT dealTag" + record));
            Assert.True(Run("AllCdInOutInfo", Push(serialNum, "7", "")));
            Assert.Null(Value("SELECT id" + record));
        }

        [Fact]
        public void AllCdInOutInfo_PlateChangedToAValidMonthlyCardTurnsTheRecordMonthly()
        {
            Sql("INSERT INTO MonCdBscInfo (cdId, orderId, st_tm, ov_tm, Status, ParkID) VALUES ('粤B63000','O63', CURDATE(), CURDATE() + INTERVAL 30 DAY, 0, 'P01')");
            Run("AllCdInOutInfo", Push("S63", "10", "粤B63999|2026-12-10 08:00:00|in.jpg||粤B63999|D01"));
            // Changing the plate to one with a valid card closes the temp record with a
            // temp-to-monthly remark. It then opens YZS63 with the card plate and the original
            // entry time.
            Assert.True(Run("AllCdInOutInfo", Push("S63", "6", "粤B63000")));
            Assert.Equal("1 临时转月租", Value("SELECT CONCAT(dealTag,' ',remarks) FROM TmpCdInOutInfoTemp WHERE serialNum='S63'"));
            Assert.Equal("粤B63000 2026-12-10 08:00:00", Value("SELECT CONCAT_WS(' ',cdId,inTm) FROM MonCdInOutInfoTemp WHERE serialNum='YZS63' AND dealTag=0"));
        }

        [Fact]
        public void AllCdInOutInfo_SyncedEntriesKeepTheirOwnPark()
        {
            string json = Push("S64", "10", "粤B64000|2026-12-10 08:00:00|a.jpg||粤B64000|D01").Replace("}]", "},{\"PushKey\":\"S65\",\"PushType\":\"10\",\"AddMessage2\":\"粤B65000|2026-12-10 09:00:00|b.jpg||粤B65000|D02\",\"ParkID\":\"P02\"}]");
            // Two records in one push, each keeping its own ParkID.
            Assert.True(Run("AllCdInOutInfo", json));
            Assert.Equal("P01,P02", Value("SELECT GROUP_CONCAT(parkId ORDER BY serialNum) FROM TmpCdInOutInfoTemp WHERE serialNum IN ('S64','S65')"));
        }

        [Fact]
        public void AllCdInOutInfo_EntryWithTooFewPartsOrABadTimeIsNotAddedAndAFailedTableIsReported()
        {
            // With three parts only, the record is skipped and the run still succeeds.
            Assert.True(Run("AllCdInOutInfo", Push("S66", "10", "粤B66000|2026-12-10 08:00:00|a.jpg")));
            Assert.Null(Value("SELECT id FROM TmpCdInOutInfoTemp WHERE serialNum='S66'"));
            string json = Push("S68", "10", "粤B68000|昨天|a.jpg||粤B68000|D01").Replace("}]", "},{\"PushKey\":\"S69\",\"PushType\":\"10\",\"AddMessage2\":\"粤B69000|2026-12-10 09:00:00|b.jpg||粤B69000|D01\",\"ParkID\":\"P01\"}]");
            // An entry field that is not a time skips S68 only; S69 in the same push is added.
            Assert.True(Run("AllCdInOutInfo", json));
            Assert.Equal("S69", Value("SELECT GROUP_CONCAT(serialNum) FROM TmpCdInOutInfoTemp WHERE serialNum IN ('S68','S69')"));
            // Without ParkID the run returns false.
            Assert.False(Run("AllCdInOutInfo", Push("S67", "10", "粤B67000|2026-12-10 08:00:00|a.jpg||粤B67000|D01").Replace(",\"ParkID\":\"P01\"", "")));
        }

        [Fact]
        public void BlackListInfo_SavesEveryListAndRemovesOnTheirFlags()
        {
            // One sample fills five lists: blacklist, ETC, special-car rate by plate colour, road
            // special vehicles and coupon plates.
            string lists = Sample("BlackListInfo");
            Assert.True(Run("BlackListInfo", lists));
            Assert.Equal("1", Value("SELECT Status FROM CarkitBlackList WHERE CarkitNo='粤B66666' AND SpecialClass='1'"));
            Assert.Equal("1", Value("SELECT Status FROM ETCList WHERE CarNo='粤B66667'"));
            Assert.Equal("1R1002", Value("SELECT CommRateID FROM RatePlateColor WHERE kind='SpecialCar' AND plateColor='3'"));
            Assert.NotNull(Value("SELECT id FROM road_within_special_vehicle WHERE plate_number='粤B66668'"));
            Assert.NotNull(Value("SELECT id FROM T_Trade_CouponInfo_Plate WHERE car_no='粤B66669'"));
            // Flips the Status of the last blacklist entry before the etc list, every del_flag
            // from 0 to 1 and every lowercase status from 0 to 1. The blacklist, road-vehicle and
            // coupon rows must then be gone.
            Assert.True(Run("BlackListInfo", lists.Replace("\"Status\":\"1\",\"ParkID\":\"P01\"}],\n \"etc\"", "\"Status\":\"0\",\"ParkID\":\"P01\"}],\n \"etc\"").Replace("\"del_flag\":\"0\"", "\"del_flag\":\"1\"").Replace("\"status\":\"0\"", "\"status\":\"1\"")));
            Assert.Null(Value("SELECT id FROM CarkitBlackList WHERE CarkitNo='粤B66666'"));
            Assert.Null(Value("SELECT id FROM road_within_special_vehicle WHERE plate_number='粤B66668'"));
            Assert.Null(Value("SELECT id FROM T_Trade_CouponInfo_Plate WHERE car_no='粤B66669'"));
        }

        [Fact]
        public void BlackListInfo_OlderBlackListByCarkitNoAndExtend1()
        {
            // Older layout with a lists array: Extend1 becomes blackType for the plate in that
            // area, and Status 0 deletes the row.
            Assert.True(Run("BlackListInfo", """{"lists":[{"CarkitNo":"粤B67000","Status":"1","Extend1":"2","ParkingAreaID":"A01"}]}"""));
            Assert.Equal("2", Value("SELECT blackType FROM AllCdInfo WHERE plate='粤B67000' AND areaId='A01'"));
            Assert.True(Run("BlackListInfo", """{"lists":[{"CarkitNo":"粤B67000","Status":"0","Extend1":"2","ParkingAreaID":"A01"}]}"""));
            Assert.Null(Value("SELECT id FROM AllCdInfo WHERE plate='粤B67000'"));
        }
    }
}
