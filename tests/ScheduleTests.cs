/*
 * Integration tests of shift schedules and schedule patterns through clsShiftSchedulesDAL and
 * clsSchedulePatternsDAL. The constructor runs before each test and creates a working rule and an
 * employee under a fresh code, with the rule assigned from 1 Jan 2026. SaveShift posts one shift
 * with its break, target and employee-day tables. SavePattern captures the employee's Monday and
 * Tuesday as a pattern, and Apply builds the request that lays such a pattern on 9-14 Mar. The
 * tests cover reading a shift back, the planner views with publishing, guarded deletion, pattern
 * searches, applying and the conflict that follows, copying and removing days, approval lookups,
 * and deleting an applied pattern.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    /// <summary>Each test works on an employee and a working rule of its own (so its shifts are its own).</summary>
    public class ScheduleTests
    {
        /// <summary>
        /// Monday 2 Mar 2026; every date in these tests is counted from it.
        /// </summary>
        static readonly DateTime Monday = new DateTime(2026, 3, 2);
        readonly clsShiftSchedulesDAL shifts = new clsShiftSchedulesDAL();
        readonly clsSchedulePatternsDAL patterns = new clsSchedulePatternsDAL();
        readonly string code = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly decimal rule, employee;

        public ScheduleTests()
        {
            rule = Convert.ToDecimal(Sql.Execute("INSERT INTO WorkingRules (WorkingRuleName) VALUES ('" + code + "'); SELECT LAST_INSERT_ID()"));
            employee = NewEmployee(code);
            // The assignment start of 1 Jan lies before every date the tests use.
            Sql.Execute("INSERT INTO EmployeeWorkingRules (EmployeeIDref, WorkingRuleIDref, StartDate) VALUES (" + employee + ", " + rule + ", '2026-01-01')");
        }

        /// <summary>
        /// Static, so a test can create a second employee; it gets only a code and names, with no
        /// working rule assignment.
        /// </summary>
        static decimal NewEmployee(string employeeCode)
        {
            return Convert.ToDecimal(Sql.Execute("INSERT INTO Employee (EmployeeCode, FirstName, LastName) VALUES ('" + employeeCode + "', 'Sam', 'Shift'); SELECT LAST_INSERT_ID()"));
        }

        /// <summary>
        /// A column's type comes from its name: names ending in "Date" become DateTime and all
        /// others decimal, so ("EmployeeIDref", "ShiftDate") gives decimal and DateTime.
        /// </summary>
        static DataTable Table(params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, column.EndsWith("Date") ? typeof(DateTime) : typeof(decimal));
            return table;
        }

        /// <summary>Saves the rule's 09:00-17:00 shift (a 30-minute break, a 60-minute daily target) for the employee on the day.</summary>
        decimal SaveShift(decimal employeeId, DateTime day)
        {
            DataTable breaks = Table("BreakNo", "BreakMinutes"), targets = Table("TargetNo", "TargetMinutes"), employees = Table("EmployeeIDref", "ShiftDate");
            breaks.Rows.Add(1, 30);
            targets.Rows.Add(1, 60);
            employees.Rows.Add(employeeId, day);
            clsShiftSchedulesEAL shift = new clsShiftSchedulesEAL
            {
                WorkingRuleIDref = rule, StartTime = day.AddHours(9), EndTime = day.AddHours(17), NoOfBreaks = 1, IsMainShift = true,
                DisplayColor = "#336699", CreatedDate = DateTime.Now, DailyOverTimeTargetsTable = targets, dtShiftScheduleBreaks = breaks, EmployeeList = employees
            };
            // The save returns a table whose first row carries the shift's id.
            return Convert.ToDecimal(shifts.SaveShift(shift).Rows[0]["ShiftScheduleID"]);
        }

        clsShiftSchedulesEAL Filter()
        {
            // Covers Monday to Sunday of the first week, limited to this rule and to employees
            // matching the code; it asks for page 1 of 10, sorted by code.
            return new clsShiftSchedulesEAL { StartTime = Monday, EndTime = Monday.AddDays(6), PageIndex = 1, PageRecord = 10, SortExpression = "EmployeeCode",
                SortDirection = "ASC", WorkingRulesList = rule.ToString(), EmployeeStatus = "", EmployeeSearchString = code };
        }

        /// <summary>A two-day pattern saved from the employee's week: the shift on day 0, day 1 off.</summary>
        decimal SavePattern(out decimal shift)
        {
            // The pattern spans Monday to Tuesday, and only Monday has a shift.
            shift = SaveShift(employee, Monday);
            return shifts.SavePattern(new clsSchedulePatternsEAL { EmployeeIDref = employee, PatternStartDate = Monday, PatternEndDate = Monday.AddDays(1), PatternName = code, IsActive = true });
        }

        clsSchedulePatternsEAL Apply(decimal pattern, decimal toEmployee)
        {
            // The target range runs from Monday 9 Mar to Saturday 14 Mar (Monday + 12), so the
            // two-day pattern repeats three times, with shifts on the 9th, 11th and 13th.
            return new clsSchedulePatternsEAL { SchedulePatternID = pattern, EmployeeIDref = toEmployee, PatternStartDate = Monday.AddDays(7),
                PatternEndDate = Monday.AddDays(12), WorkingRuleIDref = rule, IsActive = true, CreatedDate = DateTime.Now };
        }

        [Fact]
        public void SavedShiftIsReadBackWithItsBreakTargetAndEmployeeDays()
        {
            decimal id = SaveShift(employee, Monday);
            decimal again = SaveShift(employee, Monday.AddDays(1));

            // The second save has the same rule and times, so it returns the same id and adds only
            // Tuesday to that shift's employee days; Tables[3] then has two rows, while Tables[1]
            // and Tables[2] hold the break and the target.
            DataSet saved = shifts.SelectShiftScheduleDetailsById(id);

            Assert.Equal(id, again);
            Assert.Equal("#336699", saved.Tables[0].Rows[0]["DisplayColor"]);
            Assert.Equal(9, Convert.ToDateTime(saved.Tables[0].Rows[0]["StartTime"]).Hour);
            Assert.Equal(30, Convert.ToInt32(saved.Tables[1].Rows[0]["BreakMinutes"]));
            Assert.Equal(60, Convert.ToInt32(saved.Tables[2].Rows[0]["TargetMinutes"]));
            Assert.Equal(2, saved.Tables[3].Rows.Count);
        }

        [Fact]
        public void PlannerShowsTheShiftDayAndOnlyThePublishedRotaReachesThePortalExport()
        {
            SaveShift(employee, Monday);

            // In the planner sets, Tables[0] lists employees and Tables[2] holds the shift days.
            DataSet plan = shifts.SelectShiftScheduleDetails_SchedulePlan(Filter(), 0);
            DataSet managerPlan = shifts.SelectShiftScheduleDetails(Filter(), 0);
            DataTable export = shifts.SchedulePlanner_ExportToExcel(Filter(), 0).Tables[0];
            clsShiftSchedulesEAL mine = Filter();
            mine.EmployeeIDref = employee;
            // The portal count is taken before publishing; reading it after
            // EmployeeSchedulePlanner_PublishRota shows that only the published rota reaches the
            // portal.
            int portalBefore = shifts.SchedulePlanner_ExportToExcel_ForEmployeePortal(mine, 0).Tables[0].Rows.Count;
            DataTable published = shifts.EmployeeSchedulePlanner_PublishRota(mine, (int)employee);

            Assert.Equal(code, plan.Tables[0].Rows[0]["EmployeeCode"]);
            Assert.Equal(Monday.AddHours(17), Convert.ToDateTime(plan.Tables[2].Rows[0]["EndTime"]));
            Assert.Equal(employee, Convert.ToDecimal(managerPlan.Tables[2].Rows[0]["EmployeeIDref"]));
            Assert.Equal(1, export.Rows.Count);
            Assert.Equal(0, portalBefore);
            Assert.Equal(1, Convert.ToInt32(published.Rows[0]["PublishedShifts"]));
            Assert.Equal(1, shifts.SchedulePlanner_ExportToExcel_ForEmployeePortal(mine, 0).Tables[0].Rows.Count);
            Assert.Equal(1, shifts.SelectShiftScheduleDetails_SchedulePlan_ForEmployeePortal(mine, 0).Tables[2].Rows.Count);
        }

        [Fact]
        public void ShiftUsedByAPatternIsNotDeletedAndAFreeOneIs()
        {
            SavePattern(out decimal used);
            // A 22:00-06:00 overnight shift with empty tables and no pattern using it, so Delete
            // is expected to succeed for this one only.
            decimal other = Convert.ToDecimal(shifts.SaveShift(new clsShiftSchedulesEAL
            {
                WorkingRuleIDref = rule, StartTime = Monday.AddHours(22), EndTime = Monday.AddDays(1).AddHours(6), CreatedDate = DateTime.Now,
                DailyOverTimeTargetsTable = new DataTable(), dtShiftScheduleBreaks = new DataTable(), EmployeeList = new DataTable()
            }).Rows[0]["ShiftScheduleID"]);

            Assert.False(shifts.Delete(used));
            Assert.True(shifts.Delete(other));
            Assert.Equal(0, shifts.SelectShiftScheduleDetailsById(other).Tables[0].Rows.Count);
        }

        [Fact]
        public void SavedPatternIsFoundByNameAndInItsEmployeesPages()
        {
            decimal pattern = SavePattern(out decimal shift);

            // Searching by the pattern's name finds it, and NoOfDays is 2 because Monday to
            // Tuesday is counted inclusively.
            DataRow found = patterns.SelectCustomRecords(new clsSchedulePatternsEAL { PatternName = code }).Rows[0];
            // Tables[1] of the employee's page carries TotalRecords, which is 1 for the one saved
            // pattern.
            DataSet page = patterns.ScheduledPatternSelectByEmployeeIDAndDateRange_PagingData(1, 10, "PatternName", "ASC", employee, Monday, Monday.AddDays(6));
            // Other tests' patterns can lie in the same range, so up to 1000 rows are fetched and
            // the id is searched for with Select.
            DataSet all = patterns.SchedulePatternSelectByDateRange_PagingData(1, 1000, "PatternStartDate", "DESC", Monday, Monday);

            Assert.Equal(pattern, Convert.ToDecimal(found["SchedulePatternID"]));
            Assert.Equal(2, Convert.ToInt32(found["NoOfDays"]));
            Assert.Equal(1, Convert.ToInt32(page.Tables[1].Rows[0]["TotalRecords"]));
            Assert.NotEmpty(all.Tables[0].Select("SchedulePatternID = " + pattern));
        }

        [Fact]
        public void AppliedPatternLaysItsDaysOnTheEmployeeAndThenConflicts()
        {
            decimal pattern = SavePattern(out decimal shift);
            decimal other = NewEmployee(code + "b");
            clsSchedulePatternsEAL apply = Apply(pattern, other);
            // A 45-minute target on Monday + 9 (11 Mar), which is one of the applied shift days;
            // the final SQL count checks that it was stored against that day.
            apply.dtShiftDayWiseOvertimeTargets = Table("ShiftDate", "TargetMinutes");
            apply.dtShiftDayWiseOvertimeTargets.Rows.Add(Monday.AddDays(9), 45);
            // The range is validated before applying, while it is still free; afterwards the same
            // call returns false and ApplyPatternValidation gives 3.
            bool validBefore = shifts.ValidateAppliedPattern(other, apply.PatternStartDate, apply.PatternEndDate, pattern);

            decimal applied = shifts.ApplyPattern(apply);

            DataTable days = patterns.GetAllEffectiveDaysBySchedule(apply).Tables[0];
            // The expected time is 09:00 to 17:00, which is 8 hours or 480 minutes.
            DataTable expected = patterns.GetShiftExpectedTime(other, apply.PatternStartDate, apply.PatternEndDate, (int)shift, (int)pattern);
            DataSet page = patterns.AppliedPatternsSelectByEmployeeIDAndDateRange_PagingData(1, 10, "AppliedFromDate", "ASC", other, Monday, Monday.AddDays(30));
            Assert.True(validBefore);
            Assert.True(applied > 0);
            Assert.Equal(new[] { 9, 11, 13 }, new[] { 0, 1, 2 }.Select(i => Convert.ToDateTime(days.Rows[i]["ShiftDate"]).Day));
            Assert.Equal(3, days.Rows.Count);
            Assert.Equal(480, Convert.ToInt32(expected.Rows[0]["ExpectedMinutes"]));
            Assert.Equal(applied, Convert.ToDecimal(page.Tables[0].Rows[0]["AppliedPatternID"]));
            Assert.False(shifts.ValidateAppliedPattern(other, apply.PatternStartDate, apply.PatternEndDate, pattern));
            Assert.Equal(3, patterns.ApplyPatternValidation(apply));
            Assert.Equal(1L, Sql.Execute("SELECT COUNT(*) FROM ShiftDayWiseOvertimeTargets t JOIN EmployeeShiftSchedules e ON e.EmployeeShiftScheduleID = t.EmployeeShiftScheduleIDref"
                + " WHERE e.AppliedPatternIDref = " + applied + " AND e.ShiftDate = '2026-03-11' AND t.TargetMinutes = 45"));
        }

        [Fact]
        public void CopiedShiftsLandFromThePasteDateAndARemovedDayIsLeftOut()
        {
            decimal shift = SaveShift(employee, Monday);
            decimal other = NewEmployee(code + "b");
            // Copies the employee's Monday-Tuesday onto the other employee from 9 Mar to 12 Mar,
            // so the Monday shift lands on the 9th and the 11th.
            clsSchedulePatternsEAL copy = new clsSchedulePatternsEAL
            {
                CopiedFromEmployeeIdRef = employee, CopiedStartDate = Monday, CopiedEndDate = Monday.AddDays(1), EmployeeIDref = other,
                PatternStartDate = Monday.AddDays(7), PatternEndDate = Monday.AddDays(10), ShiftScheduleIDref = shift, CreatedDate = DateTime.Now
            };

            // The preview is read before copying, and its first paste date is 9 Mar.
            DataTable preview = patterns.GetEffectiveDaysAndShiftForCopyPattern(copy).Tables[0];
            Assert.True(shifts.CopyPattern(copy) > 0);
            // Moving only the start to 11 Mar makes the removal cover 11-12 Mar, which takes away
            // the 11th and leaves the 9th as the one remaining day.
            copy.PatternStartDate = Monday.AddDays(9);
            Assert.True(shifts.RemoveAppliedPattern(copy) > 0);

            DataTable days = patterns.GetEffectiveDaysByShiftScheduleID(new clsSchedulePatternsEAL { ShiftScheduleIDref = shift, EmployeeIDref = other,
                PatternStartDate = Monday }).Tables[0];
            Assert.Equal(Monday.AddDays(7), Convert.ToDateTime(preview.Rows[0]["PasteDate"]));
            Assert.Equal(Monday.AddDays(7), Convert.ToDateTime(days.Rows[0]["ShiftDate"]));
            Assert.Equal(1, days.Rows.Count);
        }

        [Fact]
        public void ApprovedTimesheetAndWorkingRuleAreFoundInTheirRange()
        {
            // An approved timesheet for the week of 2-8 Mar.
            Sql.Execute("INSERT INTO EmployeeTimeSheet (EmployeeIDref, WorkingRuleIDref, PeriodStartDate, PeriodEndDate, IsApproved) VALUES ("
                + employee + ", " + rule + ", '2026-03-02', '2026-03-08', 1)");

            // Thursday 5 Mar with an open end falls in the approved week, but the following week
            // does not; the rule lookup from Monday with an open end finds the test's rule.
            Assert.True(shifts.IsTimesheetApproved(employee, Monday.AddDays(3), DateTime.MinValue));
            Assert.False(shifts.IsTimesheetApproved(employee, Monday.AddDays(7), Monday.AddDays(13)));
            Assert.Equal(rule, Convert.ToDecimal(shifts.SelectWorkingRuleListByDateRangeAndEmployeeId(employee, Monday, DateTime.MinValue).Rows[0]["WorkingRuleIDref"]));
        }

        [Fact]
        public void AppliedPatternListedIsDeletedWithItsDaysAndTheSavedPatternStays()
        {
            decimal pattern = SavePattern(out decimal shift);
            // The pattern is applied back onto the same employee for 9-14 Mar, while the pattern's
            // own Monday day remains.
            shifts.ApplyPattern(Apply(pattern, employee));
            clsWorkingRuleEAL applications = new clsWorkingRuleEAL { SchedulePatternID = pattern };
            // clsWorkingRuleDAL lists the pattern's applications by SchedulePatternID, and the
            // first of them gives the id to delete.
            object applied = new clsWorkingRuleDAL().SelectByCriteriaPattern(applications).Rows[0]["AppliedPatternID"];

            // After the delete, the application is gone and the shift has only its original Monday
            // row in Tables[3], because the applied days were removed while the saved pattern
            // remains.
            Assert.True(patterns.DeleteAppliedPatternData(applied.ToString()));
            Assert.Empty(new clsWorkingRuleDAL().SelectByCriteriaPattern(applications).Rows);
            Assert.Single(shifts.SelectShiftScheduleDetailsById(shift).Tables[3].Rows);
            Assert.Equal(1, patterns.SelectCustomRecords(new clsSchedulePatternsEAL { SchedulePatternID = pattern }).Rows.Count);
        }
    }
}
