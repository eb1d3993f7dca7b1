/*
 * Checks device, cashier-PC, payment-station and collector downloads against the shared test
 * database. Devices points the device sample at a chosen area. Area first downloads the rate and
 * the area the devices need, since devices are refused before their area exists. Each test uses
 * its own area code, but all of them touch devices D01 and D02 and their DevSetting bindings.
 */
using MySqlConnector;
using PMS.Common;
using Xunit;
using static DownUpServiceLib.Tests.TestDb;

namespace DownUpServiceLib.Tests
{
    [Collection("db")]
    public class DeviceAndCashierTests
    {
        private static string Devices(string area)
        {
            return Sample("DevConnDevInfo").Replace("\"A01\"", "\"" + area + "\"");
        }

        private static void Area(string area)
        {
            Run("T_PAK_RateInfoList1", Sample("T_PAK_RateInfoList1"));
            Run("T_PAK_ParkingArea", Sample("T_PAK_ParkingArea").Replace("\"A01\"", "\"" + area + "\""));
        }

        [Fact]
        public void DevConnDevInfo_RefusedBeforeItsAreaThenSavedWithCardLedLimitsAndCashierPc()
        {
            // Refused while area A41 is missing, and nothing is stored.
            Assert.False(Run("DevConnDevInfo", Devices("A41")));
            Assert.Null(Value("SELECT id FROM DevConnDevInfo WHERE cdDevAdr='A41'"));
            Area("A41");
            Assert.True(Run("DevConnDevInfo", Devices("A41")));
            // Expected: two device rows for the area, the card limit for D01, cashier PC C01 named
            // with a prefix, and both devices bound to it.
            Assert.Equal("2", Value("SELECT COUNT(*) FROM DevConnDevInfo WHERE cdDevAdr='A41'"));
            Assert.Equal("1", Value("SELECT NumCard FROM DevLimitInfo WHERE DevAdr='D01'"));
            Assert.Equal("收银C01", Value("SELECT pcName FROM PcInfo WHERE pcAdr='C01'"));
            Assert.Equal("2", Value("SELECT COUNT(*) FROM DevSetting WHERE pcAdr='C01' AND devAdr IN ('D01','D02')"));
        }

        [Fact]
        public void DevConnDevInfo_ControlCardAndLedReplacedNotDoubled()
        {
            Area("A42");
            Run("DevConnDevInfo", Devices("A42"));
            string first = Value("SELECT CardAddress FROM ControlCard WHERE addStr2='D01'");
            Assert.True(Run("DevConnDevInfo", Devices("A42").Replace("\"SoundVolume\":\"9\"", "\"SoundVolume\":\"5\"")));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM ControlCard WHERE addStr2='D01'"));
            Assert.Equal("5", Value("SELECT SoundVolume FROM ControlCard WHERE addStr2='D01'"));
            // One control card remains, with the new volume and a new CardAddress. GROUP_CONCAT
            // equalling that single address shows D01 has exactly one LED, now on that card.
            Assert.NotEqual(first, Value("SELECT CardAddress FROM ControlCard WHERE addStr2='D01'"));
            Assert.Equal(Value("SELECT CardAddress FROM ControlCard WHERE addStr2='D01'"), Value("SELECT GROUP_CONCAT(cardAdr) FROM LEDInfo WHERE name='D01'"));
            Assert.True(Run("DevConnDevInfo", Devices("A42").Replace("\"SoundVolume\":\"9\"", "\"SoundVolume\":\"\"")));
            // An empty volume is stored as 9, not left at the previous 5.
            Assert.Equal("9", Value("SELECT GROUP_CONCAT(SoundVolume) FROM ControlCard WHERE addStr2='D01'"));
        }

        [Fact]
        public void DevConnDevInfo_WithoutClientPcRemovesTheBindings()
        {
            Area("A43");
            Run("DevConnDevInfo", Devices("A43"));
            // An empty ClientPC removes the bindings of both devices.
            Assert.True(Run("DevConnDevInfo", Devices("A43").Replace("\"ClientPC\":\"C01\"", "\"ClientPC\":\"\"")));
            Assert.Equal("0", Value("SELECT COUNT(*) FROM DevSetting WHERE devAdr IN ('D01','D02')"));
        }

        [Fact]
        public void PayStation_ManualPcBoundToItsDevicesAndPayStationSaved()
        {
            // Clears bindings left by earlier tests, which would otherwise be counted below.
            Sql("DELETE FROM DevSetting");
            Assert.True(Run("PayStation", Sample("PayStation")));
            Assert.Equal("1", Value("SELECT videoModel FROM PcInfo WHERE pcAdr='C02'"));
            // The manual PC C02 is bound to both devices listed for the station.
            Assert.Equal("D01,D02", Value("SELECT GROUP_CONCAT(devAdr ORDER BY devAdr) FROM DevSetting WHERE pcAdr='C02'"));
            Assert.Equal("自助缴费机", Value("SELECT Name FROM PayStation WHERE PayStationID='PS01'"));
            Assert.True(Run("PayStation", Sample("PayStation").Replace("\"IsCenter\":\"0\"", "\"IsCenter\":\"\"")));
        }

        [Fact]
        public void PayStation_DeviceAlreadyBoundIsRebound()
        {
            // D01 starts bound to C09; afterwards it is bound to C02 alone.
            Sql("DELETE FROM DevSetting; INSERT INTO DevSetting (devAdr, pcAdr, status) VALUES ('D01','C09',1)");
            Assert.True(Run("PayStation", Sample("PayStation")));
            Assert.Equal("C02", Value("SELECT GROUP_CONCAT(pcAdr) FROM DevSetting WHERE devAdr='D01'"));
        }

        [Fact]
        public void Collector_AccountsWaitForButtonsMenusRolesThenGetTheDefaultRoleAndAreRemovedOnStatus0()
        {
            // The account is refused with buttons alone, then with buttons and menus, and accepted
            // only once roles are also loaded. It then gets the default role, whose permission is
            // the Default ParkPmt.
            Assert.False(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector")));
            Assert.True(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector_FuncID")));
            Assert.False(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector")));
            Assert.True(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector_WebID")));
            Assert.False(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector")));
            Assert.True(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector_RoleID")));
            Assert.True(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector")));
            Assert.Equal(Value("SELECT id FROM EmpRole WHERE name='默认职位'"), Value("SELECT uRole_id FROM Employments WHERE uCode='cashier01'"));
            Assert.Equal(Value("SELECT id FROM ParkPmt WHERE name='Default'"), Value("SELECT pmt_id FROM EmpRole WHERE name='默认职位'"));
            // A collector_status of 0 deletes the account.
            Assert.True(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector").Replace("\"collector_status\":\"1\"", "\"collector_status\":\"0\"")));
            Assert.Null(Value("SELECT id FROM Employments WHERE uCode='cashier01'"));
        }

        [Fact]
        public void Collector_DatabaseUnreachableIsReported()
        {
            // Points the process-wide connection string at a database that does not exist and
            // expects false rather than an exception. The finally block restores it so later tests
            // in the collection still reach pms_test.
            string connection = MyVar.ConnectionString;
            MyVar.ConnectionString = new MySqlConnectionStringBuilder(connection) { Database = "pms_missing" }.ConnectionString;
            try
            {
                Assert.False(Run("Catc_t_pos_collector", Sample("Catc_t_pos_collector")));
            }
            finally
            {
                MyVar.ConnectionString = connection;
            }
        }
    }
}
