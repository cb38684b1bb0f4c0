/*
 * Integration tests that write rows straight into the database with Sql.Execute and then check
 * what the clsEmployeeDAL report queries return for them. Each test creates its own company and
 * employee under a fresh random code, so filtering by that code or company id picks out only its
 * rows from the shared database. The first test books leave and reads it back through the leave
 * report, the leave summary and the summary's sub-report. The second test records a shift and a
 * single clocking and runs the clocking calculation before it reads the employee, error and
 * warning reports.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class ReportLeaveTests
    {
        /// <summary>
        /// Read once when the class is first used, so every date the tests write and every date
        /// they filter on agree, even if a run crosses midnight.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// "R" plus the first 8 hex digits of a new GUID gives a nine-character code that differs
        /// on each call, so it can be used to find a test's own rows.
        /// </summary>
        static string NewCode() { return "R" + Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>
        /// The insert and SELECT LAST_INSERT_ID() go in one call, so the id read back is the one
        /// that insert just made; the scalar result is then converted to int.
        /// </summary>
        static int Id(string sql) { return Convert.ToInt32(Sql.Execute(sql + "; SELECT LAST_INSERT_ID()")); }

        /// <summary>
        /// Builds a quoted SQL date literal with the time dropped, e.g. 2 Mar 2026 14:30 becomes
        /// '2026-03-02'.
        /// </summary>
        static string D(DateTime d) { return "'" + d.ToString("yyyy-MM-dd") + "'"; }

        // An employee of a new company, as code and id.
        static int AddEmployee(string code, out int company)
        {
            // The company is inserted first because the employee row needs its id, and the out
            // parameter hands that id back for company filters.
            company = Id("INSERT INTO Company (CompanyCode, CompanyName) VALUES ('" + code + "', 'Co " + code + "')");
            return Id("INSERT INTO Employee (EmployeeCode, FirstName, LastName, EmployeeStatus, CompanyIdRef, ClockingNumber) VALUES ('"
                + code + "', 'Rep', 'Ort', 'Active', " + company + ", '" + code + "')");
        }

        [Fact]
        public void LeaveReportAndSummaryShowBookedDays()
        {
            string code = NewCode();
            int company, emp = AddEmployee(code, out company);
            int absence = Id("INSERT INTO AbsenceCode (AbsenceCode, Description, IsAllowleaveType) VALUES ('" + code + "', 'Holiday', 1)");
            // Ten days of entitlement ('D') from today, so after the 1.5 booked days the summary
            // should show 10 - 1.5 = 8.5 remaining.
            int leave = Id("INSERT INTO EmployeeLeaves (EmployeeIDref, AbsenceCodeIDref, StartDate, Entitlement, EntitlementUnit) VALUES ("
                + emp + ", " + absence + ", " + D(Today) + ", 10, 'D')");
            int header = Id("INSERT INTO AbsenceBookingHeader (AbsenceCodeIDref, FromDate, ToDate, IsFullDay) VALUES (" + absence + ", " + D(Today) + ", " + D(Today.AddDays(1)) + ", 1)");
            // Two booking rows under one header: today as a full day and tomorrow as a half day,
            // so 1 + 0.5 = 1.5 days, the figure both the report and the summary expect.
            Sql.Execute("INSERT INTO AbsenceBookings (AbsenceBookingHeaderIDref, EmployeeIdref, AbsenceCodeIDref, AbsenceDate, IsFullDay, IsHalfDay) VALUES ("
                + header + ", " + emp + ", " + absence + ", " + D(Today) + ", 1, 0), (" + header + ", " + emp + ", " + absence + ", " + D(Today.AddDays(1)) + ", 0, 1)");
            clsEmployeeDAL dal = new clsEmployeeDAL();

            // The absence code list is a single id turned into a string, and the window from today
            // to a week on covers both booked days.
            DataTable report = dal.SelectLeaveReport(new clsEmployeeEAL { EmployeeSearchString = code, CompanyIdRef = company, AbsenceCodeList = absence.ToString(),
                FromDate = Today, ToDate = Today.AddDays(7) }, 0);
            Assert.Equal(1.5m, Convert.ToDecimal(report.Rows.Cast<DataRow>().Single()["Days"]));
            // A window that starts the day after tomorrow leaves out both bookings, so the same
            // employee code returns no rows.
            Assert.Empty(dal.SelectLeaveReport(new clsEmployeeEAL { EmployeeSearchString = code, FromDate = Today.AddDays(2), ToDate = Today.AddDays(7) }, 0).Rows);

            // Filtering by employee id alone, Single requires the new employee to have exactly one
            // leave entitlement row.
            DataRow summary = dal.SelectLeaveSummaryReport(new clsEmployeeEAL { EmployeeId = emp }, false, 0).Rows.Cast<DataRow>().Single();
            Assert.Equal(leave, Convert.ToInt32(summary["EmployeeLeaveID"]));
            Assert.Equal(1.5m, Convert.ToDecimal(summary["Taken"]));
            Assert.Equal(8.5m, Convert.ToDecimal(summary["Remaining"]));
            // The sub-report for the entitlement returns one row per booked day, two here.
            Assert.Equal(2, dal.SelectLeaveSummarySubReport(new clsEmployeeEAL { EmployeeLeaveID = leave }, false, 0).Rows.Count);
        }

        [Fact]
        public void EmployeeErrorAndWarningReportsFilterByCompanyAndDates()
        {
            string code = NewCode();
            int company, emp = AddEmployee(code, out company);
            // One batch inserts a shift, links it to the employee for today through
            // LAST_INSERT_ID(), and adds one clocking at today plus 555 minutes, which is 09:15.
            Sql.Execute("INSERT INTO ShiftSchedules (StartTime, EndTime) VALUES ('2026-03-02 09:00', '2026-03-02 17:00'); INSERT INTO EmployeeShiftSchedules (ShiftScheduleIDref, EmployeeIDref, ShiftDate) VALUES (LAST_INSERT_ID(), "
                + emp + ", " + D(Today) + "); INSERT INTO ActualClockings (ActualClockingID, EmployeeIDref, ClockingDateTime) VALUES (UUID(), " + emp + ", '" + Today.AddMinutes(555).ToString("yyyy-MM-dd HH:mm") + "')");
            clsEmployeeDAL dal = new clsEmployeeDAL();
            // The calculation start date is passed as a yyyy-MM-dd string and not as a DateTime.
            dal.CalculateClockingData(new clsEmployeeEAL { EmployeeId = emp, CalculationStartDate = Today.ToString("yyyy-MM-dd") });   // late 15 minutes, forgotten clocking

            // Company, status "Active" and the code together match only this employee; the same
            // company with status "Terminated" matches nothing, because the employee was inserted
            // as Active.
            DataRow employee = dal.SelectForReport(0, "", company, 0, "Active", code).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(code, employee["EmployeeCode"]);
            Assert.Empty(dal.SelectForReport(0, "", company, 0, "Terminated", "").Tables[0].Rows);

            // Today's calculated day produces exactly one error row within the company, and it
            // belongs to this employee.
            DataTable errors = dal.SelectErrorReport(0, Today, Today, company, 0).Tables[0];
            Assert.Equal(emp, Convert.ToInt32(errors.Rows.Cast<DataRow>().Single()["EmployeeIDref"]));
            // A range that starts tomorrow, with DateTime.MinValue as the end, leaves out today's
            // error.
            Assert.Empty(dal.SelectErrorReport(0, Today.AddDays(1), DateTime.MinValue, company, 0).Tables[0].Rows);

            // With the type list "2,3" the LATE warning is returned, and with "1" and company 0 no
            // row comes back, so the list decides which warnings are included.
            DataRow warning = dal.SelectEmployeeWarning(0, code, Today, Today, "2,3", company, 0).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("LATE", warning["WarningCode"]);
            Assert.Empty(dal.SelectEmployeeWarning(0, code, Today, Today, "1", 0, 0).Tables[0].Rows);
        }
    }
}
