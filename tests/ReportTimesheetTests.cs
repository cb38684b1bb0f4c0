/*
 * Integration tests of the timesheet, payroll and classification reports, all reading one
 * calculated working day. xUnit builds a new instance for each test, so the constructor creates a
 * fresh company, branch, time category, working rule and employee every time. It then posts the
 * two clockings through InsertClockingDataBulk, re-posts the 17:00 clocking with its id and a new
 * time, and runs the calculation. Filter assembles the clsEmployeeEAL that every DAL call uses,
 * and each test takes a copy and changes only the fields it needs.
 */
using System;
using System.Data;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    /// <summary>An employee of a company and branch of its own under a new weekly working rule, clocked
    /// 3 Mar 2026 08:00-16:30 (the out moved by hand from 17:00) and calculated; the reports read it back.</summary>
    public class ReportTimesheetTests
    {
        readonly clsEmployeeDAL dal = new clsEmployeeDAL();
        /// <summary>
        /// Monday 2 Mar 2026 starts the weekly period; the clockings fall on Tuesday 3 Mar.
        /// </summary>
        static readonly DateTime Period = new DateTime(2026, 3, 2);
        /// <summary>
        /// The ids are kept as decimals because they are assigned directly to the filter's id
        /// fields.
        /// </summary>
        readonly decimal rule, employee, company, branch, category;
        /// <summary>
        /// Ten hex digits of a GUID: "R" is put in front of it for the codes, and it is used bare
        /// as the clocking number.
        /// </summary>
        readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);

        public ReportTimesheetTests()
        {
            company = Convert.ToDecimal(Sql.Execute("INSERT INTO Company (CompanyCode, CompanyName) VALUES ('R" + code + "', 'Rep'); SELECT LAST_INSERT_ID()"));
            branch = Convert.ToDecimal(Sql.Execute("INSERT INTO Branch (BranchCode, BranchName) VALUES ('R" + code + "', 'North " + code + "'); SELECT LAST_INSERT_ID()"));
            category = Convert.ToDecimal(Sql.Execute("INSERT INTO TimeCategory (CategoryCode, CategoryName, PayElementNumber) VALUES ('R" + code + "', 'Normal', '101'); SELECT LAST_INSERT_ID()"));
            // The rule's normal-rate category is the one with pay element 101, which the payroll
            // check later reads back.
            rule = Convert.ToDecimal(Sql.Execute("INSERT INTO WorkingRules (WorkingRuleName, PayrollPeriodTypeID, NormalRateTimeCategoryIDref) VALUES ('Weekly', 1, "
                + category + "); SELECT LAST_INSERT_ID()"));
            employee = Convert.ToDecimal(Sql.Execute("INSERT INTO Employee (EmployeeCode, ClockingNumber, FirstName, LastName, CompanyIdRef, BranchIdRef) VALUES ('R"
                + code + "', '" + code + "', 'Ann', 'Lee', " + company + ", " + branch + "); SELECT LAST_INSERT_ID()"));
            // The assignment starts on 1 Mar, before the period, so the rule covers the whole week
            // being reported.
            Sql.Execute("INSERT INTO EmployeeWorkingRules (EmployeeIDref, WorkingRuleIDref, StartDate) VALUES (" + employee + ", " + rule + ", '2026-03-01')");

            // This first table has only a ClockingDateTime column, and both rows are stored as new
            // clockings for the filter's employee.
            DataTable rows = new DataTable();
            rows.Columns.Add("ClockingDateTime", typeof(DateTime));
            rows.Rows.Add(new DateTime(2026, 3, 3, 8, 0, 0));
            rows.Rows.Add(new DateTime(2026, 3, 3, 17, 0, 0));
            dal.InsertClockingDataBulk(Filter(rows));
            // Finds the id of the 17:00 clocking by its hour, so it can be posted again with a new
            // time.
            string late = Sql.Execute("SELECT ActualClockingID FROM ActualClockings WHERE EmployeeIDref = " + employee + " AND HOUR(ClockingDateTime) = 17").ToString();
            rows = new DataTable();
            rows.Columns.Add("ActualClockingID");
            rows.Columns.Add("ClockingDateTime", typeof(DateTime));
            // Posting the existing id with 16:30 changes that clocking; the manually adjusted
            // report later shows 17:00 as the original.
            rows.Rows.Add(late, new DateTime(2026, 3, 3, 16, 30, 0));
            dal.InsertClockingDataBulk(Filter(rows));
            // The calculation runs after both posts, so it sees 08:00-16:30.
            dal.CalculateClockingData(Filter(null));
        }

        clsEmployeeEAL Filter(DataTable clockings)
        {
            // The text filters are given empty strings, and the week runs from Period to Period +
            // 6, which is Sunday 8 Mar.
            return new clsEmployeeEAL { EmployeeId = employee, WorkingRuleIDref = rule, WorkingRulePeriodDate = Period, CompanyIdRef = company,
                CalculationStartDate = "2026-03-02", ClockingDate = new DateTime(2026, 3, 3), ClockingNumber = "", dtClockingData = clockings,
                FromDate = Period, ToDate = Period.AddDays(6), EmployeeSearchString = "", CategoriesList = "", ClassificationTypeName = "" };
        }

        [Fact]
        public void PeriodAndDateRangeReportsGiveTheCalculatedDay()
        {
            DataRow total = dal.SelectTimesheetSummaryReport(Filter(null), 0, false).Rows[0];
            // 08:00 to 16:30 is 510 minutes, which is 8.5 paid hours.
            Assert.Equal(510, Convert.ToInt32(total["WorkedMinutes"]));
            Assert.Equal(8.5m, Convert.ToDecimal(total["PaidHours"]));

            clsEmployeeEAL sorted = Filter(null);
            sorted.SortBy = 1;
            DataTable days = dal.SelectEmployeeTimesheetSummaryReport(sorted, 0);
            // The day's Clockings column reads as "08:00 16:30", and it is joined with the paid
            // minutes into one string so that a single comparison checks both.
            Assert.Equal("08:00 16:30 510", days.Rows[0]["Clockings"] + " " + days.Rows[0]["TotalPaidMinutes"]);

            DataTable range = dal.SelectTimesheetReport(Filter(null), 0);
            Assert.Equal(new DateTime(2026, 3, 3), range.Rows[0]["ShiftDate"]);
            clsEmployeeEAL later = Filter(null);
            later.FromDate = Period.AddDays(7);
            later.ToDate = DateTime.MinValue;   // open end
            // A range that starts the week after the period contains no calculated day, so no rows
            // come back.
            Assert.Equal(0, dal.SelectTimesheetReport(later, 0).Rows.Count);

            DataRow adjusted = dal.SelectTimesheetReport_ManuallyAdjustedClockings(Filter(null), 0).Rows[1];   // after the 08:00 added by hand
            Assert.Equal(new DateTime(2026, 3, 3, 17, 0, 0), adjusted["OriginalClockingDateTime"]);
            Assert.Equal(new DateTime(2026, 3, 3, 16, 30, 0), adjusted["ClockingDateTime"]);

            DataSet payroll = dal.SelectSagePayrollDetails(1, 10, "", "", 0, Filter(null));
            // Tables[0] holds the payroll rows; the rule's pay element and the hours written with
            // two decimals are compared as one string.
            Assert.Equal("101 8.50", payroll.Tables[0].Rows[0]["PayElementNumber"] + " " + payroll.Tables[0].Rows[0]["Hours"]);
            clsEmployeeEAL other = Filter(null);
            other.CategoriesList = "0";
            // A category list of "0" matches none of the categories, so the count in Tables[1] is
            // zero.
            Assert.Equal(0, Convert.ToInt32(dal.SelectSagePayrollDetails(1, 10, "", "", 0, other).Tables[1].Rows[0]["TotalRecords"]));
        }

        [Fact]
        public void ClassificationReportFiltersAndGroupsByTheChosenValue()
        {
            // With type 1 and this company, the first row of the drop-down list is the test's own
            // branch, both by name and by id.
            DataTable branches = dal.FillDropDownBasedOnClassificationType(1, (int)company);
            Assert.Equal("North " + code, branches.Rows[0]["ClassificationName"]);
            Assert.Equal(branch, Convert.ToDecimal(branches.Rows[0]["ClassificationId"]));

            clsEmployeeEAL byBranch = Filter(null);
            byBranch.GroupBy = 1;
            // Group 1 together with the branch's name limits the rows to that value; a name no
            // branch has gives none, and null gives the same number of rows as the match.
            byBranch.ClassificationTypeName = "North " + code;
            DataTable rows = dal.SelectEmployeeTimesheetWithClassification(byBranch, 0);
            Assert.Equal("North " + code, rows.Rows[0]["Classification"]);

            byBranch.ClassificationTypeName = "South";
            Assert.Equal(0, dal.SelectEmployeeTimesheetWithClassification(byBranch, 0).Rows.Count);
            byBranch.ClassificationTypeName = null;   // none chosen
            Assert.Equal(rows.Rows.Count, dal.SelectEmployeeTimesheetWithClassification(byBranch, 0).Rows.Count);

            // The timesheet summary by company classification, the company filter set as well.
            clsEmployeeEAL ofCompany = Filter(null);
            ofCompany.PageIndex = 1;
            ofCompany.PageRecord = 10;
            ofCompany.SortExpression = ofCompany.SortDirection = "";
            // SelectTimesheetSummary needs the paging and sort fields set; it returns one row for
            // this employee.
            Assert.Equal(1, dal.SelectTimesheetSummary(ofCompany, 0, false, 1, company).Tables[0].Rows.Count);
        }
    }
}
