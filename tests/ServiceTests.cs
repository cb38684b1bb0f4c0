/*
 * Tests of the clsCommon routines of TAWindowsService that read clocking devices and CSV folders,
 * set a device's clock and copy face templates, together with the DAL's leave entitlement
 * generation and clocking file import. Each device is read and written by clsCommon as the text
 * file Devices/<ip>.txt beside the running program, so a test writes those lines first and checks
 * the database or the file afterwards. Each device read needs a LastPingDateTime_for_<config id>
 * app setting to exist beforehand, and the tests check that the read updates it. Employees get
 * random six-digit clocking numbers, and a test finds its rows through them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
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
            // The third line carries 99999999, an eight-digit number that none of the six-digit
            // test employees can have, so it is expected to go to InvalidClockings.
            File.WriteAllLines(Path.Combine(devices, "127.0.0.2.txt"), new[] { number + ",2026-03-02 08:00:00", number + ",2026-03-02 16:30:00", "99999999,2026-03-02 09:00:00" });

            string key = "LastPingDateTime_for_" + configId;
            // The setting is created empty if it is missing; after the read it holds the poll time
            // in yyyy-MM-dd HH:mm:ss form.
            if (!clsCommon.CheckAppSettingKeyExist(key))
                clsCommon.AddAppSettingKey(key, "");
            DateTime polled = DateTime.Now;
            // Clockings are read from 1 Mar 2026 onwards, which covers both 2 Mar lines.
            clsCommon.ReadClockingDeviceData(2, 1, "127.0.0.2", "", "5005", new DateTime(2026, 3, 1), configId, polled, "");

            Assert.Equal(2L, Sql.Execute("SELECT COUNT(*) FROM ActualClockings a JOIN Employee e ON e.EmployeeId = a.EmployeeIDref WHERE e.ClockingNumber = '" + number + "'"));
            Assert.Equal(1L, Sql.Execute("SELECT COUNT(*) FROM InvalidClockings WHERE ClockingDeviceConfigurationIDref = " + configId));
            Assert.Equal(polled.ToString("yyyy-MM-dd HH:mm:ss"), clsCommon.GetAppSettingKey(key));
        }
    
        static string NewEmployee()
        {
            string number = new Random().Next(100000, 999999).ToString();
            // The new EmployeeId is returned as a string because the callers join it into SQL
            // text.
            return Sql.Execute("INSERT INTO Employee (EmployeeCode, FirstName, LastName, ClockingNumber) VALUES ('E" + number + "', 'Ann', 'Lee', '" + number + "'); SELECT LAST_INSERT_ID()").ToString();
        }

        [Fact]
        public void LeaveEntitlementOpensTheCurrentPeriodWithWhatIsCarriedOver()
        {
            string id = NewEmployee();
            // A 20-day entitlement that started 13 months ago, with 12-month periods and a
            // carry-forward of 5.
            string leave = Sql.Execute("INSERT INTO EmployeeLeaves (EmployeeIDref, StartDate, Entitlement, EntitlementUnit, CarryForward, PeriodMonths) VALUES (" + id + ", CURDATE() - INTERVAL 13 MONTH, 20, 'D', 5, 12); SELECT LAST_INSERT_ID()").ToString();
            // The first period ends on the day before the current period begins, and none of its
            // 20 days were booked.
            Sql.Execute("INSERT INTO EmployeeLeaveEntitlementPeriods (EmployeeLeaveIDref, EmployeeIDref, PeriodStartDate, PeriodEndDate, Entitlement, CarriedForward) VALUES (" + leave + ", " + id + ", CURDATE() - INTERVAL 13 MONTH, CURDATE() - INTERVAL 1 MONTH - INTERVAL 1 DAY, 20, 0)");

            new DAL.clsEmployeeDAL().GenerateEmployeeLeaveEntitlement();
            // The generation runs twice, and the GROUP_CONCAT expects exactly one pair; a second
            // period row for the same start would add another pair.
            new DAL.clsEmployeeDAL().GenerateEmployeeLeaveEntitlement();

            Assert.Equal("20.0000,5.0000", Sql.Execute("SELECT GROUP_CONCAT(Entitlement, ',', CarriedForward) FROM EmployeeLeaveEntitlementPeriods WHERE EmployeeLeaveIDref = " + leave + " AND PeriodStartDate = CURDATE() - INTERVAL 1 MONTH"));
        }

        static string Number(string employeeId)
        {
            return Sql.Execute("SELECT ClockingNumber FROM Employee WHERE EmployeeId = " + employeeId).ToString();
        }

        // A folder beside the running program (and the ExecutionLog folder the service logs to).
        static string Folder(string name)
        {
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExecutionLog"));
            // Creating a folder that already exists has no effect, so the full path is returned
            // either way.
            return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)).FullName;
        }

        static string Device(string ip, params string[] lines)
        {
            string file = Path.Combine(Folder("Devices"), ip + ".txt");
            // With no lines an empty file is written, which is how the copy target starts.
            File.WriteAllLines(file, lines);
            return file;
        }

        static decimal Terminal(int kind, string ip, string folder)
        {
            // The folder goes into FilePath, where folder-based terminals read from.
            return Convert.ToDecimal(Sql.Execute("INSERT INTO ClockingDeviceConfiguration (ClockingDeviceIDref, DeviceID, IPAddress, PortNumber, FilePath) VALUES (" + kind + ", 1, '" + ip + "', '5005', '" + folder + "'); SELECT LAST_INSERT_ID()"));
        }

        [Fact]
        public void CsvTerminalStoresTheGoodLinesSkipsAnImpossibleDateAndMovesTheFile()
        {
            // The folder is named after the employee's clocking number, so each test reads only
            // its own CSV file.
            string id = NewEmployee(), number = Number(id), folder = Folder("Csv" + number);
            // The date field is day/month/year; 45/13/2026 has no such day or month, while the
            // other two lines are valid.
            File.WriteAllLines(Path.Combine(folder, "day.csv"), new[] { "T1,IN," + number + ",x,23/12/2026,08:00:00", "T1,OUT," + number + ",x,23/12/2026,12:15:00", "T1,IN," + number + ",x,45/13/2026,09:00:00" });
            decimal configId = Terminal(5, "", folder);
            string key = "LastPingDateTime_for_" + configId;
            // The setting is set or created as empty, so a key left over from an earlier run does
            // not carry a previous ping time into this read.
            if (clsCommon.CheckAppSettingKeyExist(key))
                clsCommon.SetAppSettingKey(key, "");
            else
                clsCommon.AddAppSettingKey(key, "");

            clsCommon.ReadClockingDeviceData(5, 1, "", "", "", new DateTime(2000, 1, 1), configId, DateTime.Now, folder);

            // Only the two valid lines are stored; the source file is moved out of the folder into
            // its CSVFiles subfolder.
            Assert.Equal("2026-12-23 08:00:00,2026-12-23 12:15:00", Sql.Execute("SELECT GROUP_CONCAT(ClockingDateTime ORDER BY ClockingDateTime) FROM ActualClockings WHERE EmployeeIDref = " + id));
            Assert.Empty(Directory.GetFiles(folder));
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "CSVFiles")));
            Assert.NotEmpty(clsCommon.GetAppSettingKey(key));
        }

        [Fact]
        public void HourlyClockSettingSetsTheFaceScannersTime()
        {
            // The device file starts with a time in 2000, so any update is easy to see.
            string file = Device("127.0.0.122", "time=2000-01-01 00:00:00");

            clsCommon.SetFaceClockingDeviceTime(1, "127.0.0.122", "", "5005");

            // Substring(5) skips the "time=" prefix before the stamp is parsed.
            DateTime set = DateTime.ParseExact(File.ReadAllText(file).Trim().Substring(5), "yyyy-MM-dd HH:mm:ss", null);
            Assert.InRange(set, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void FaceTemplateCopyReachesTheTargetForUsersEnrolledThereAndMarksTheRowSent()
        {
            string enrolled = NewEmployee(), other = Number(NewEmployee());
            Device("127.0.0.123", "employee id=\"" + Number(enrolled) + "\" name=\"Ann\" face_data=\"F1\"", "employee id=\"" + other + "\" name=\"Bob\" face_data=\"F2\"");
            string target = Device("127.0.0.124");
            decimal from = Terminal(2, "127.0.0.123", ""), to = Terminal(2, "127.0.0.124", "");
            // Only the first employee is given access to the target device; the second has none.
            Sql.Execute("INSERT INTO EmployeeDeviceConfiguration (EmployeeIDref, ClockingDeviceConfigIDref) VALUES (" + enrolled + ", " + to + ")");
            DAL.clsClockingDeviceTemplateManagementDAL queue = new DAL.clsClockingDeviceTemplateManagementDAL();
            queue.Insert(new EAL.clsClockingDeviceTemplateManagementEAL { FromMachineID = from, ToMachineID = to.ToString(), CreatedDate = DateTime.Now });

            // tmrSendUserTemplate's work for the row: the source's users matched to employees by clocking number,
            // each sent to the target when enrolled there, then the row marked sent.
            DataTable employees = new DAL.clsEmployeeDAL().SelectAll().Tables[0];
            // The users are read from the source device's file, with id, name, password,
            // authority, card, calid, check type and face data columns.
            DataTable users = clsCommon.FetchEmployeefromDevice(1, "127.0.0.123", "", "5005", employees);
            // A user is sent only when their id equals an employee's clocking number and
            // SelectEmployeeByDeviceAccess returns 1 for the target, so the second employee's user
            // is skipped.
            foreach (DataRow e in employees.Rows)
                foreach (DataRow u in users.Rows)
                    if (e["ClockingNumber"].ToString() == u["id"].ToString() && new DAL.clsEmployeeDAL().SelectEmployeeByDeviceAccess(new EAL.clsEmployeeEAL { EmployeeIDref = Convert.ToDecimal(e["EmployeeId"]), ClockingDeviceConfigIDref = to }) == 1)
                        clsCommon.SendEmployeeDetailsto_otherDevice(1, "127.0.0.124", "", "5005", Convert.ToInt32(u["id"]), u["name"].ToString(), u["password"].ToString(), u["authority"].ToString(), u["card_num"].ToString(), u["calid"].ToString(), u["check_type"].ToString(), u["face_data"].ToString());
            // The queue row is marked sent only after the loop.
            queue.UpdateIsSent(new EAL.clsClockingDeviceTemplateManagementEAL { FromMachineID = from, ToMachineID = to.ToString() });

            string sent = File.ReadAllText(target);
            Assert.Contains("id=\"" + Number(enrolled) + "\" name=\"Ann\"", sent);
            Assert.Contains("face_data=\"F1\"", sent);
            Assert.DoesNotContain(other, sent);
            Assert.Equal(1, Convert.ToInt32(Sql.Execute("SELECT IsSent FROM ClockingDeviceTemplateManagement WHERE FromMachineID = " + from)));
        }

        [Fact]
        public void ImportStoresTheGoodRowsAndRejectsOnlyTheImpossibleDate()
        {
            string id = NewEmployee(), number = Number(id);
            DataTable file = new DataTable();
            foreach (string column in new[] { "RowIndex", "OriginalClockingID", "ClockingNumber", "ClockingDateTime" })
                file.Columns.Add(column);
            // Rows 1 and 3 use yyyy-MM-dd and dd/MM/yyyy forms for the same 6 Apr; row 2 asks for
            // 31 Feb, which does not exist.
            file.Rows.Add(1, Guid.NewGuid().ToString("B"), number, "2026-04-06 08:00:00");
            file.Rows.Add(2, Guid.NewGuid().ToString("B"), number, "31/02/2026 09:00");
            file.Rows.Add(3, Guid.NewGuid().ToString("B"), number, "06/04/2026 17:00");

            // The import returns only the rejected rows, and Single requires exactly one of them.
            DataRow rejected = new DAL.clsClockingDataStatusDAL().ImportDataFile(file, "").Rows.Cast<DataRow>().Single();

            Assert.Equal("Invalid clocking date", rejected["ErrorMessage"]);
            Assert.Equal("2026-04-06 08:00:00,2026-04-06 17:00:00", Sql.Execute("SELECT GROUP_CONCAT(ClockingDateTime ORDER BY ClockingDateTime) FROM ActualClockings WHERE EmployeeIDref = " + id));
            // The run's status row, joined through the rejected clocking, records 3 total, 2 valid
            // and 1 invalid.
            Assert.Equal("3/2/1", Sql.Execute("SELECT CONCAT_WS('/', TotalRecords, ValidRecords, InvalidRecords) FROM ClockingDataStatus s JOIN InvalidClockings i ON i.ClockingDataStatusIDref = s.ClockingDataStatusID WHERE i.OriginalClockingID = '" + rejected["OriginalClockingID"] + "'"));
        }
    }
}
