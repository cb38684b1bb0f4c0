using System;
using System.IO;
using TAWindowsService;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        [Fact]
        public void FaceScannerClockingsAreImportedAndUnknownNumbersRejected()
        {
            string number = new Random().Next(100000, 999999).ToString();
            Sql.Execute("INSERT INTO Employee (EmployeeCode, FirstName, LastName, ClockingNumber) VALUES ('E" + number + "', 'Ann', 'Lee', '" + number + "')");
            decimal configId = Convert.ToDecimal(Sql.Execute("INSERT INTO ClockingDeviceConfiguration (ClockingDeviceIDref, DeviceID, IPAddress, PortNumber) VALUES (2, 1, '127.0.0.2', '5005'); SELECT LAST_INSERT_ID()"));
            string devices = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices");
            Directory.CreateDirectory(devices);
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExecutionLog"));
            File.WriteAllLines(Path.Combine(devices, "127.0.0.2.txt"), new[] { number + ",2026-03-02 08:00:00", number + ",2026-03-02 16:30:00", "99999999,2026-03-02 09:00:00" });

            string key = "LastPingDateTime_for_" + configId;
            if (!clsCommon.CheckAppSettingKeyExist(key))
                clsCommon.AddAppSettingKey(key, "");
            DateTime polled = DateTime.Now;
            clsCommon.ReadClockingDeviceData(2, 1, "127.0.0.2", "", "5005", new DateTime(2026, 3, 1), configId, polled, "");

            Assert.Equal(2L, Sql.Execute("SELECT COUNT(*) FROM ActualClockings a JOIN Employee e ON e.EmployeeId = a.EmployeeIDref WHERE e.ClockingNumber = '" + number + "'"));
            Assert.Equal(1L, Sql.Execute("SELECT COUNT(*) FROM InvalidClockings WHERE ClockingDeviceConfigurationIDref = " + configId));
            Assert.Equal(polled.ToString("yyyy-MM-dd HH:mm:ss"), clsCommon.GetAppSettingKey(key));
        }
    
        static string NewEmployee()
        {
            string number = new Random().Next(100000, 999999).ToString();
            return Sql.Execute("INSERT INTO Employee (EmployeeCode, FirstName, LastName, ClockingNumber) VALUES ('E" + number + "', 'Ann', 'Lee', '" + number + "'); SELECT LAST_INSERT_ID()").ToString();
        }

        [Fact]
        public void LeaveEntitlementOpensTheCurrentPeriodWithWhatIsCarriedOver()
        {
            string id = NewEmployee();
            string leave = Sql.Execute("INSERT INTO EmployeeLeaves (EmployeeIDref, StartDate, Entitlement, EntitlementUnit, CarryForward, PeriodMonths) VALUES (" + id + ", CURDATE() - INTERVAL 13 MONTH, 20, 'D', 5, 12); SELECT LAST_INSERT_ID()").ToString();
            Sql.Execute("INSERT INTO EmployeeLeaveEntitlementPeriods (EmployeeLeaveIDref, EmployeeIDref, PeriodStartDate, PeriodEndDate, Entitlement, CarriedForward) VALUES (" + leave + ", " + id + ", CURDATE() - INTERVAL 13 MONTH, CURDATE() - INTERVAL 1 MONTH - INTERVAL 1 DAY, 20, 0)");

            new DAL.clsEmployeeDAL().GenerateEmployeeLeaveEntitlement();
            new DAL.clsEmployeeDAL().GenerateEmployeeLeaveEntitlement();

            Assert.Equal("20.0000,5.0000", Sql.Execute("SELECT GROUP_CONCAT(Entitlement, ',', CarriedForward) FROM EmployeeLeaveEntitlementPeriods WHERE EmployeeLeaveIDref = " + leave + " AND PeriodStartDate = CURDATE() - INTERVAL 1 MONTH"));
        }
    }
}
