/*
 * Tests the employee data layer against a live database: insert and read back, search, edit,
 * paging, export, termination, delete, file import and the licensed employee limit. Every employee
 * gets a fresh random code, so tests don't see each other's rows. xUnit builds a new instance for
 * each test, so the licence field and Dispose run once per test. The licence allows a million
 * employees, so only the last test, which adds a second licence row, reaches the limit.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    /// <summary>Each test runs under a licence row of its own (removed afterwards): none is seeded.</summary>
    public class EmployeeTests : IDisposable
    {
        readonly clsEmployeeDAL dal = new clsEmployeeDAL();
        /// <summary>
        /// The inserted row's id is kept so that Dispose deletes exactly this row and leaves any
        /// other licence rows alone.
        /// </summary>
        readonly object licence = Sql.Execute("INSERT INTO LicenseInfo (NoOfEmployee) VALUES ('1000000'); SELECT LAST_INSERT_ID()");

        public void Dispose()
        {
            Sql.Execute("DELETE FROM LicenseInfo WHERE LicenseInfoID = " + licence);
        }

        static string NewCode()
        {
            // "T" plus eight hex digits of a new GUID, unique across runs. NewEmployee strips the
            // "T" to make the clocking number.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        static clsEmployeeEAL NewEmployee(string code)
        {
            // The detail tables start empty with no columns, so Insert is given no leave, rule,
            // pattern or device rows unless a test adds them.
            return new clsEmployeeEAL
            {
                EmployeeCode = code, ClockingNumber = code.Substring(1), FirstName = "Ann", LastName = "Lee", EmployeeStatus = "Active",
                StartDate = new DateTime(2026, 1, 5), ResignedDate = DateTime.MinValue, UserName = "", Password = "",
                CreatedDate = DateTime.Now, ModifiedDate = DateTime.Now,
                dtLeaveEntitlementDetails = new DataTable(), dtWorkingRuleDetails = new DataTable(),
                dtAppliedPatternDetails = new DataTable(), dtEmployeeDeviceConfig = new DataTable()
            };
        }

        /// <summary>Adds an employee working under a new working rule from 5 Jan 2026; returns the rule.</summary>
        decimal AddWithWorkingRule(clsEmployeeEAL employee)
        {
            decimal rule = Convert.ToDecimal(Sql.Execute("INSERT INTO WorkingRules (WorkingRuleName) VALUES ('Rule'); SELECT LAST_INSERT_ID()"));
            // The columns are added to this employee's own table. A second call on the same
            // employee would throw, since DataColumnCollection rejects a duplicate column name.
            employee.dtWorkingRuleDetails.Columns.Add("WorkingRuleIDref", typeof(decimal));
            employee.dtWorkingRuleDetails.Columns.Add("StartDate", typeof(DateTime));
            employee.dtWorkingRuleDetails.Rows.Add(rule, new DateTime(2026, 1, 5));
            employee.EmployeeId = dal.Insert(employee);
            return rule;
        }

        [Fact]
        public void AddedEmployeeIsReadBackWithItsWorkingRule()
        {
            clsEmployeeEAL employee = NewEmployee(NewCode());
            decimal rule = AddWithWorkingRule(employee);

            // Table 0 holds the employee and table 2 its working rules.
            DataSet saved = dal.Select(employee.EmployeeId);

            Assert.True(employee.EmployeeId > 0);
            Assert.Equal(employee.EmployeeCode, new clsEmployeeEAL(saved.Tables[0]).EmployeeCode);
            Assert.Equal(rule, Convert.ToDecimal(saved.Tables[2].Rows[0]["WorkingRuleIDref"]));
        }

        [Fact]
        public void EmployeeIsFoundByClockingNumberAndUnderItsWorkingRuleFromItsStartDate()
        {
            clsEmployeeEAL employee = NewEmployee(NewCode());
            decimal rule = AddWithWorkingRule(employee);
            // The shift date falls after the rule's start date, so the employee is expected under
            // the rule.
            clsEmployeeEAL filter = new clsEmployeeEAL { ClockingNumber = employee.ClockingNumber, WorkingRuleIDref = rule, ShiftDate = new DateTime(2026, 2, 1) };

            Assert.Equal(employee.EmployeeId, Convert.ToDecimal(dal.SelectCustomRecords(filter, 0).Rows.Cast<DataRow>().Single()["EmployeeId"]));
            Assert.Single(dal.SelectCustomRecordsByWorkingRuleAndDate(filter, 0).Rows);
            // The shift date now falls before the rule starts, so no employee is expected.
            filter.ShiftDate = new DateTime(2025, 12, 1);
            Assert.Empty(dal.SelectCustomRecordsByWorkingRuleAndDate(filter, 0).Rows);
        }

        [Fact]
        public void EditedEmployeeKeepsTheNewValues()
        {
            clsEmployeeEAL employee = NewEmployee(NewCode());
            employee.EmployeeId = dal.Insert(employee);
            employee.FirstName = "Anna";
            employee.Email = "anna@example.org";

            // Update is expected to return the employee's id.
            Assert.Equal(employee.EmployeeId, dal.Update(employee));
            clsEmployeeEAL saved = new clsEmployeeEAL(dal.SelectById(employee.EmployeeId, 0));
            Assert.Equal("Anna", saved.FirstName);
            Assert.Equal("anna@example.org", saved.Email);
        }

        [Fact]
        public void PageHoldsTheRequestedSliceAndTheTotal()
        {
            string prefix = NewCode();
            foreach (string n in new[] { "1", "2", "3" })
                dal.Insert(NewEmployee(prefix + n));

            // Page number and size are both 2, sorted by code descending. Page 1 holds codes
            // ending 3 and 2, so page 2 holds only the one ending 1. The total still counts all
            // three employees that match the prefix.
            DataSet page = dal.SelectCustomPagingData(2, 2, "EmployeeCode", "DESC", new clsEmployeeEAL { EmployeeCode = prefix }, 0);

            Assert.Equal(prefix + "1", page.Tables[0].Rows.Cast<DataRow>().Single()["EmployeeCode"]);
            Assert.Equal(3L, Convert.ToInt64(page.Tables[1].Rows[0]["TotalRecords"]));
        }

        [Fact]
        public void ExportNamesTheEmployeesCompany()
        {
            string code = NewCode();
            clsEmployeeEAL employee = NewEmployee(code);
            // The company's name is the code plus " Ltd", which the export is expected to show in
            // its Company column.
            employee.CompanyIdRef = new clsCompanyDAL().Insert(new clsCompanyEAL { CompanyCode = code, CompanyName = code + " Ltd", Comments = "", DepartmentIdList = "" });
            dal.Insert(employee);

            DataRow row = dal.SelectEmployeeExportData(new clsEmployeeEAL { EmployeeCode = code }, 0).Tables[0].Rows.Cast<DataRow>().Single();

            Assert.Equal(code + " Ltd", row["Company"]);
            Assert.Equal("Active", row["EmployeeStatus"]);
        }

        [Fact]
        public void TerminatedEmployeeLeavesTheActiveList()
        {
            clsEmployeeEAL employee = NewEmployee(NewCode());
            employee.EmployeeId = dal.Insert(employee);

            // Terminate is expected to return 1, remove the employee from the active list and set
            // its status to "Terminated".
            Assert.Equal(1m, dal.TerminateEmployee(employee));
            Assert.DoesNotContain(dal.SelectAllActive(0).Tables[0].Rows.Cast<DataRow>(), r => Convert.ToDecimal(r["EmployeeId"]) == employee.EmployeeId);
            Assert.Equal("Terminated", new clsEmployeeEAL(dal.SelectById(employee.EmployeeId, 0)).EmployeeStatus);
        }

        [Fact]
        public void EmployeeIsDeletedUnlessItHasClockings()
        {
            clsEmployeeEAL free = NewEmployee(NewCode()), used = NewEmployee(NewCode());
            free.EmployeeId = dal.Insert(free);
            used.EmployeeId = dal.Insert(used);
            // A single clocking row is enough to make the used employee undeletable.
            // DeleteEmployee reports this as a message, and an empty string means success.
            Sql.Execute("INSERT INTO ActualClockings (ActualClockingID, EmployeeIDref, ClockingDateTime) VALUES (UUID(), " + used.EmployeeId + ", '2026-03-02 08:00')");

            Assert.Equal("", dal.DeleteEmployee(free));
            Assert.Empty(dal.Select(free.EmployeeId).Tables[0].Rows);
            Assert.Equal("Employee is already in use so you can not delete this Employee.", dal.DeleteEmployee(used));
        }

        [Fact]
        public void ImportAddsGoodRowsAndReturnsTheRowWithABadDate()
        {
            string good = NewCode(), bad = NewCode();
            DataTable file = new DataTable();
            foreach (string column in new[] { "EmployeeCode", "FirstName", "LastName", "StartDate" })
                file.Columns.Add(column);
            // "05/01/2026" is expected to be read day first, giving the fifth of January checked
            // below.
            file.Rows.Add(good, "Ann", "Lee", "05/01/2026");
            file.Rows.Add(bad, "Bob", "Ray", "not a date");

            // Only the rejected rows come back, each with an ErrorMessage. The good row is
            // inserted, and the bad one is not.
            DataRow rejected = dal.ImportEmployeeListFile(file, "", "1", 0).Tables[0].Rows.Cast<DataRow>().Single();

            Assert.Equal(bad, rejected["EmployeeCode"]);
            Assert.Equal("Invalid start date", rejected["ErrorMessage"]);
            Assert.Equal(new DateTime(2026, 1, 5), new clsEmployeeEAL(dal.SelectCustomRecords(new clsEmployeeEAL { EmployeeCode = good }, 0)).StartDate);
            Assert.Empty(dal.SelectCustomRecords(new clsEmployeeEAL { EmployeeCode = bad }, 0).Rows);
        }

        [Fact]
        public void EmployeeLimitRefusesOnceTheLicensedNumberIsActive()
        {
            // Under the per-test licence of a million, no limit message is expected.
            Assert.Equal("", dal.ValidateEmployeeLimit());
            // The new licence row is sized to exactly the current active count, so the test
            // expects one more employee to be refused. Validation then gives a message, and Insert
            // returns -1.
            object full = Sql.Execute("INSERT INTO LicenseInfo (NoOfEmployee) SELECT COUNT(*) FROM Employee WHERE EmployeeStatus = 'Active'; SELECT LAST_INSERT_ID()");
            try
            {
                Assert.NotEqual("", dal.ValidateEmployeeLimit());
                Assert.Equal(-1m, dal.Insert(NewEmployee(NewCode())));
            }
            finally
            {
                // The finally block removes the row even when an assertion fails, so the limit
                // doesn't leak into other tests.
                Sql.Execute("DELETE FROM LicenseInfo WHERE LicenseInfoID = " + full);
            }
        }
    }
}
