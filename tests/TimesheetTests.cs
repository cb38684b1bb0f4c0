/*
 * Drives the employee DAL through a timesheet's life: clockings are saved in batches, calculated
 * against rosters, breaks, lateness and overtime targets, then read back per day. They are also
 * summarised by role and category, approved and unapproved. xUnit builds a new instance for each
 * test, so the constructor gives every test its own weekly rule and employee, and results never
 * mix with other tests' rows. Save feeds a one-column DataTable of clock times to a bulk insert.
 * CalculateClockingData then turns those clockings into per-day timesheet rows, and only after
 * that do the Select methods return them.
 */
using System;
using System.Data;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    /// <summary>Each test works on an employee of its own under a new weekly working rule (periods from Monday 2 Mar 2026).</summary>
    public class TimesheetTests
    {
        readonly clsEmployeeDAL dal = new clsEmployeeDAL();
        /// <summary>
        /// Every filter uses this date as the period start. The constructor starts the employee's
        /// rule one day earlier, so the rule already applies on this date.
        /// </summary>
        static readonly DateTime Period = new DateTime(2026, 3, 2);
        readonly decimal rule, employee;

        public TimesheetTests()
        {
            // The 10 hex characters serve as the clocking number and, with a "T" prefix, as the
            // employee code, so both are unique per test.
            string code = Guid.NewGuid().ToString("N").Substring(0, 10);
            // Execute runs the insert and LAST_INSERT_ID on the same connection, which is what
            // makes the returned value the new row's id.
            rule = Convert.ToDecimal(Sql.Execute("INSERT INTO WorkingRules (WorkingRuleName, PayrollPeriodTypeID) VALUES ('Weekly', 1); SELECT LAST_INSERT_ID()"));
            employee = Convert.ToDecimal(Sql.Execute("INSERT INTO Employee (EmployeeCode, ClockingNumber, FirstName, LastName) VALUES ('T" + code + "', '" + code
                + "', 'Ann', 'Lee'); SELECT LAST_INSERT_ID()"));
            Sql.Execute("INSERT INTO EmployeeWorkingRules (EmployeeIDref, WorkingRuleIDref, StartDate) VALUES (" + employee + ", " + rule + ", '2026-03-01')");
        }

        /// <summary>
        /// Every DAL call below gets this same filter: this employee and rule, the period starting
        /// at Period, page 1 of 10 rows, no sorting, and a calculation start string equal to
        /// Period's date.
        /// </summary>
        clsEmployeeEAL Filter()
        {
            return new clsEmployeeEAL { EmployeeId = employee, WorkingRuleIDref = rule, WorkingRulePeriodDate = Period, PageIndex = 1, PageRecord = 10,
                SortExpression = "", SortDirection = "", CalculationStartDate = "2026-03-02" };
        }

        /// <summary>
        /// The column type is taken from the first time, so a test can pass either "HH:mm" strings
        /// or full DateTime values, but at least one time is needed. The return value is the number
        /// of clockings actually inserted.
        /// </summary>
        int Save(DateTime day, bool quickAdd, params object[] times)
        {
            clsEmployeeEAL batch = Filter();
            batch.ClockingDate = day;
            batch.ClockingNumber = "";
            batch.dtClockingData = new DataTable();
            batch.dtClockingData.Columns.Add("ClockingDateTime", times[0].GetType());
            foreach (object at in times)
                batch.dtClockingData.Rows.Add(at);
            // The quick-add path skips a time already clocked that day, and the first test relies
            // on this.
            return quickAdd ? dal.InsertClockingDataBulkQuickAdd(batch) : dal.InsertClockingDataBulk(batch);
        }

        /// <summary>Clockings on 3 Mar 08:00-16:30 and 4 Mar 09:00 (odd: forgotten), calculated.</summary>
        void ClockAndCalculate()
        {
            // 08:00 to 16:30 is 510 minutes. The next day's single clocking is left without a
            // partner, so that day counts as an error.
            Save(new DateTime(2026, 3, 3), false, new DateTime(2026, 3, 3, 8, 0, 0), new DateTime(2026, 3, 3, 16, 30, 0));
            Save(new DateTime(2026, 3, 4), true, "09:00");
            dal.CalculateClockingData(Filter());
        }

        [Fact]
        public void SavedClockingsGetTheirInOutTypeFromTheDefaultCalculation()
        {
            // Three saves on one day: two new times, then a repeat of 08:00 that inserts nothing,
            // then 12:00 that adds one.
            Assert.Equal(2, Save(new DateTime(2026, 3, 3), false, "08:00", "16:30"));
            Assert.Equal(0, Save(new DateTime(2026, 3, 3), true, "08:00"));   // already clocked: skipped
            Assert.Equal(1, Save(new DateTime(2026, 3, 3), true, "12:00"));

            dal.UpdteActualClockings(employee, new DateTime(2026, 3, 3));

            clsEmployeeEAL day = new clsEmployeeEAL { EmployeeId = employee, ClockingDate = new DateTime(2026, 3, 3) };
            DataTable clockings = dal.SelectClockingData(day);
            Assert.Equal("I O I", clockings.Rows[0]["ClockingType"] + " " + clockings.Rows[1]["ClockingType"] + " " + clockings.Rows[2]["ClockingType"]);
            Assert.Equal(new DateTime(2026, 3, 3, 12, 0, 0), clockings.Rows[1]["ClockingDateTime"]);
        }

        [Fact]
        public void CalculatedTimesheetIsReadBackSummarisedAndApproved()
        {
            ClockAndCalculate();

            DataSet days = dal.SelectClockingDataWithEmployee(Filter(), 0);
            // Two calculated days give a TotalRecords of 2 in table 1. Row 0 is the complete day
            // and row 1 the forgotten one.
            Assert.Equal(2, Convert.ToInt32(days.Tables[1].Rows[0]["TotalRecords"]));
            Assert.Equal("08:00 16:30", days.Tables[0].Rows[0]["Clockings"]);
            Assert.Equal(1, Convert.ToInt32(days.Tables[0].Rows[1]["IsForgotten"]));

            DataRow sheet = dal.SelectTimesheetSummary(Filter(), 0, false, 0, 0).Tables[0].Rows[0];
            // All 510 worked minutes come from the one complete day. The odd day adds none and
            // counts as the single error day.
            Assert.Equal(510, Convert.ToInt32(sheet["WorkedMinutes"]));
            Assert.Equal(1, Convert.ToInt32(sheet["ErrorDays"]));
            Assert.Equal(1, Convert.ToInt32(dal.SelectDashboardSummaryData(employee, rule, Period, 0).Rows[0]["UnapprovedTimesheets"]));

            // Approval by timesheet id passes DateTime.MinValue and rule 0. The next test approves
            // a whole period instead, with id 0.
            DataTable approved = dal.ApproveUnApproveEmployeeTimesheet(Convert.ToDecimal(sheet["EmployeeTimeSheetID"]), true, DateTime.MinValue, 0);

            Assert.True(Convert.ToBoolean(approved.Rows[0]["IsApproved"]));
            // Once the sheet is approved, the summary called with this flag set to true returns no
            // rows.
            Assert.Equal(0, dal.SelectTimesheetSummary(Filter(), 0, true, 0, 0).Tables[0].Rows.Count);
            Assert.Equal(0, Convert.ToInt32(dal.SelectDashboardSummaryData(employee, rule, Period, 3, -1, 0).Rows[0]["Employees"]));   // other department
            Assert.Equal(1, Convert.ToInt32(dal.SelectDashboardSummaryData(employee, rule, Period, 0).Rows[0]["ApprovedTimesheets"]));
        }

        [Fact]
        public void ClockingInAnApprovedTimesheetIsNotDeleted()
        {
            ClockAndCalculate();
            // The id of the forgotten day's single clocking, which the delete below targets.
            string clocking = dal.SelectClockingData(new clsEmployeeEAL { EmployeeId = employee, ClockingDate = new DateTime(2026, 3, 4) }).Rows[0]["ActualClockingID"].ToString();
            dal.ApproveUnApproveEmployeeTimesheet(0, true, Period, rule);   // the whole period

            // The clocking lies in an approved period, so DeleteClockingData returns false. After
            // the period is unapproved, the same call succeeds.
            Assert.False(dal.DeleteClockingData(clocking));

            dal.ApproveUnApproveEmployeeTimesheet(0, false, Period, rule);
            Assert.True(dal.DeleteClockingData(clocking));
        }

        [Fact]
        public void SummariesGiveRoleAndCategoryHoursAndTheRosteredShifts()
        {
            decimal category = Convert.ToDecimal(Sql.Execute("INSERT INTO TimeCategory (CategoryCode, CategoryName) VALUES (UUID(), 'Normal'); SELECT LAST_INSERT_ID()"));
            decimal role = Convert.ToDecimal(Sql.Execute("INSERT INTO Role (RoleCode, RoleName) VALUES (UUID(), 'Till'); SELECT LAST_INSERT_ID()"));
            // The three statements run as one batch, so LAST_INSERT_ID in the last insert refers
            // to the shift just created. That shift carries the role and is rostered to this
            // employee on the complete day.
            Sql.Execute("UPDATE WorkingRules SET NormalRateTimeCategoryIDref = " + category + " WHERE WorkingRuleID = " + rule
                + "; INSERT INTO ShiftSchedules (WorkingRuleIDref, StartTime, EndTime, Role) VALUES (" + rule + ", '2026-03-03 08:00', '2026-03-03 16:00', " + role
                + "); INSERT INTO EmployeeShiftSchedules (ShiftScheduleIDref, EmployeeIDref, ShiftDate) VALUES (LAST_INSERT_ID(), " + employee + ", '2026-03-03')");
            ClockAndCalculate();

            // No break rule is set up here, so all 510 worked minutes are paid.
            Assert.Equal(510, Convert.ToInt32(dal.SelectSummary(Filter(), false).Rows[0]["PaidMinutes"]));
            DataTable roles = dal.RoleHours_SelectSummary(Filter(), false);
            // 510 minutes worked in the role are 8.50 hours.
            Assert.Equal("Till 8.50", roles.Rows[1]["RoleName"] + " " + roles.Rows[1]["Hours"]);   // no role on the forgotten day first
            clsEmployeeEAL range = Filter();
            range.FromDate = Period;
            range.ToDate = Period.AddDays(6);
            // The report covers the seven days from Period and gives 8.5 hours in the rule's
            // normal category.
            Assert.Equal(8.5m, Convert.ToDecimal(dal.SelectCategorywiseHours(range, 0).Tables[0].Rows[0]["Hours"]));
            Assert.Equal(role, Convert.ToDecimal(dal.SelectScheduleInfo(range).Rows[0]["Role"]));
        }

        /// <summary>The employee works the shift from start to end (next day when the end is earlier) on each day.</summary>
        void Roster(string start, string end, params int[] days)
        {
            string shift = Sql.Execute("INSERT INTO ShiftSchedules (WorkingRuleIDref, StartTime, EndTime) VALUES (" + rule + ", '2026-03-02 " + start + "', '2026-03-02 "
                + end + "'); SELECT LAST_INSERT_ID()").ToString();
            // The day number is appended as one digit, so this helper can only roster days 1 to 9
            // of the month.
            foreach (int day in days)
                Sql.Execute("INSERT INTO EmployeeShiftSchedules (ShiftScheduleIDref, EmployeeIDref, ShiftDate) VALUES (" + shift + ", " + employee + ", '2026-03-0" + day + "')");
        }

        [Fact]
        public void RotaDaysAreCalculatedWithTheWorkingRulesBreakLateAndEarlyOut()
        {
            // Arrivals more than 5 minutes after the shift start count as late, and 30 minutes of
            // break fall due after 360 worked minutes.
            Sql.Execute("UPDATE WorkingRules SET LateAfterMinutes = 5 WHERE WorkingRuleID = " + rule
                + "; INSERT INTO WorkingRuleBreaks (WorkingRuleIDref, AfterWorkedMinutes, BreakMinutes) VALUES (" + rule + ", 360, 30)");
            // Days 2 to 4 get a 09:00-17:00 shift, and day 5 gets a night shift ending the next
            // morning.
            Roster("09:00", "17:00", 2, 3, 4);
            Roster("22:00", "06:00", 5);
            // The four days are 07:00-15:00, which leaves two hours before the shift end,
            // 08:55-18:00, which is early and long, 09:20-17:00, which is late, and 22:00-06:00,
            // which spans midnight.
            Save(Period, false, "07:00", "15:00");
            Save(Period.AddDays(1), false, "08:55", "18:00");
            Save(Period.AddDays(2), false, "09:20", "17:00");
            Save(Period.AddDays(3), false, new DateTime(2026, 3, 5, 22, 0, 0), new DateTime(2026, 3, 6, 6, 0, 0));

            // An empty Result means the calculation reported nothing wrong.
            Assert.Equal("", dal.CalculateClockingData(Filter()).Rows[0]["Result"]);

            string days = "";
            DataTable rows = dal.SelectClockingDataWithEmployee(Filter(), 0).Tables[0];
            foreach (DataRow day in rows.Rows)
                days += string.Format("{0:dd} {1}/{2} late {3} early {4}; ", day["ShiftDate"], day["WorkedMinutes"], day["PaidMinutes"], day["LateMinutes"], day["EarlyOutMinutes"]);
            // Every day has over 360 worked minutes, so 30 are taken off: 480-30=450, 545-30=515,
            // 460-30=430. Leaving at 15:00 against a 17:00 end is 120 minutes early. 09:20 is past
            // the 5-minute allowance, so all 20 minutes count as late, while 08:55 is not late at
            // all. The night shift's 480 minutes fall on the day it started.
            Assert.Equal("02 480/450 late 0 early 120; 03 545/515 late 0 early 0; 04 460/430 late 20 early 0; 05 480/450 late 0 early 0; ", days);
            Assert.Equal("22:00 06:00", rows.Rows[3]["Clockings"]);   // the night shift's own clockings
        }

        [Fact]
        public void SplitShiftsGapIsNeitherAClockedBreakNorTheRulesBreak()
        {
            Sql.Execute("INSERT INTO WorkingRuleBreaks (WorkingRuleIDref, AfterWorkedMinutes, BreakMinutes) VALUES (" + rule + ", 360, 30); "
                + "INSERT INTO ShiftSchedules (WorkingRuleIDref, StartTime, EndTime, IsSplitShift, StartTime2, EndTime2) VALUES (" + rule
                + ", '2026-03-02 09:00', '2026-03-02 13:00', 1, '2026-03-02 17:00', '2026-03-02 21:00'); "
                + "INSERT INTO EmployeeShiftSchedules (ShiftScheduleIDref, EmployeeIDref, ShiftDate) VALUES (LAST_INSERT_ID(), " + employee + ", '2026-03-02')");
            // The four clockings match the split shift's two halves: 240 + 240 = 480 worked
            // minutes.
            Save(Period, false, "09:00", "13:00", "17:00", "21:00");

            dal.CalculateClockingData(Filter());

            DataRow day = dal.SelectClockingDataWithEmployee(Filter(), 0).Tables[0].Rows[0];
            // The four-hour gap between the halves is not counted as break. Only the rule's 30
            // minutes after 360 are taken, leaving 450 paid and no break overrun.
            Assert.Equal("30 450 False", day["BreakMinutes"] + " " + day["PaidMinutes"] + " " + day["IsBreakExceeded"]);
        }

        [Fact]
        public void MinutesBeyondTheDayAndPeriodTargetsGoToTheOvertimeCategory()
        {
            // Three categories are created with unique codes. The rule's normal rate points at the
            // first, and every target points at the second.
            string normal = Sql.Execute("INSERT INTO TimeCategory (CategoryCode, CategoryName) VALUES (CONCAT('N', UUID()), 'NORM'); SELECT LAST_INSERT_ID()").ToString();
            string overtime = Sql.Execute("INSERT INTO TimeCategory (CategoryCode, CategoryName) VALUES (CONCAT('O', UUID()), 'OT15'); SELECT LAST_INSERT_ID()").ToString();
            // The weekday target rows come from the values 2 to 6 of the seq_2_to_6 sequence
            // table, each with 480 minutes. The period target is 2400 minutes.
            Sql.Execute("UPDATE WorkingRules SET StartDate = '2026-03-02', NormalRateTimeCategoryIDref = " + normal + " WHERE WorkingRuleID = " + rule
                + "; INSERT INTO WorkingRuleOverTimeTargetsWeekday (WorkingRuleIDref, WeekDay, TargetMinutes, TimeCategoryIDref) SELECT " + rule + ", seq, 480, " + overtime
                + " FROM seq_2_to_6; INSERT INTO WorkingRuleOverTimeTargets (WorkingRuleIDref, TargetMinutes, TimeCategoryIDref) VALUES (" + rule + ", 2400, " + overtime + ")");
            Save(Period, false, "08:00", "17:00");   // a day 60 minutes over its target
            // Days 7 to 11 are the following week's five weekdays at 480 minutes each, exactly the
            // 2400 target.
            for (int day = 7; day < 12; day++)
                Save(Period.AddDays(day), false, "08:00", "16:00");
            string night = Sql.Execute("INSERT INTO TimeCategory (CategoryCode, CategoryName) VALUES (CONCAT('P', UUID()), 'NGT'); SELECT LAST_INSERT_ID()").ToString();
            // The 22:00-06:00 band is added before the calculation, so it applies to the Saturday
            // clocking below.
            Sql.Execute("INSERT INTO WorkingRuleOverTimeTargetTimebands (WorkingRuleIDref, FromTime, ToTime, TimeCategoryIDref) VALUES (" + rule + ", '22:00', '06:00', " + night + ")");
            Save(Period.AddDays(12), false, "04:00", "08:00");   // Saturday: 120 minutes in Friday's night band; no day target, 120 minutes over the week's

            dal.CalculateClockingData(Filter());
            // Marking the second week's Monday as manually adjusted checks that a second
            // calculation keeps that day and still reports no error.
            Sql.Execute("UPDATE EmployeeTimeSheetDetails SET IsManuallyAdjusted = 1 WHERE EmployeeIDref = " + employee + " AND ShiftDate = '2026-03-09'");
            Assert.Equal("", dal.CalculateClockingData(Filter()).Rows[0]["Result"]);   // the kept Monday still counts toward the week's target

            clsEmployeeEAL range = Filter();
            range.FromDate = Period;
            range.ToDate = Period.AddDays(13);
            DataTable hours = dal.SelectCategorywiseHours(range, 0).Tables[0];
            // In the first week, Monday's 540 minutes split into 480 normal and 60 overtime. The
            // second week's 2400 minutes are all normal. Saturday's 240 minutes give 120 night
            // minutes (04:00-06:00) and 120 overtime. Normal is 2880 minutes = 48.00 h, overtime
            // 180 = 3.00 h, night 120 = 2.00 h.
            Assert.Equal("NORM 48.00 OT15 3.00 NGT 2.00", hours.Rows[0]["CategoryName"] + " " + hours.Rows[0]["Hours"] + " " + hours.Rows[1]["CategoryName"] + " "
                + hours.Rows[1]["Hours"] + " " + hours.Rows[2]["CategoryName"] + " " + hours.Rows[2]["Hours"]);
        }

        [Fact]
        public void RosteredDayWithoutClockingsIsAbsentWithItsWarning()
        {
            Sql.Execute("INSERT INTO WorkingRuleBreaks (WorkingRuleIDref, BreakMinutes) VALUES (" + rule + ", 30)");   // due from the first minute
            Roster("09:00", "17:00", 2);

            // The rostered day gets a calculated row even though it has no clockings.
            dal.CalculateClockingData(Filter());

            DataRow day = dal.SelectClockingDataWithEmployee(Filter(), 0).Tables[0].Rows[0];
            // The absence covers the whole 480-minute shift. With nothing worked, no break is
            // taken and nothing is paid.
            Assert.Equal("True 480 0 0", day["IsAbsent"] + " " + day["AbsenceMinutes"] + " " + day["BreakMinutes"] + " " + day["PaidMinutes"]);
            DataRow warning = dal.SelectEmployeeWarningsCustomRecords(Filter(), false, 0, 0, 0).Tables[0].Rows[0];
            Assert.Equal("Absent 480", warning["WarningName"] + " " + warning["WarningMinutes"]);
        }

        [Fact]
        public void OddClockingsTodayShowTheEmployeeClockedIn()
        {
            // The new department holds only this employee, so the list filtered by it sees nobody
            // else.
            decimal department = Convert.ToDecimal(Sql.Execute("INSERT INTO Department (DepartmentCode, DepartmentName) VALUES (UUID(), 'Shop'); SELECT LAST_INSERT_ID()"));
            Sql.Execute("UPDATE Employee SET DepartmentIdRef = " + department + " WHERE EmployeeId = " + employee);
            // One clocking today is an odd count, which the list shows as clocked in. The second
            // save at 02:00 makes the count even, and the employee drops off the list.
            Save(DateTime.Today, true, DateTime.Today.AddHours(1));

            DataSet clockedIn = dal.SelectWhoIsClockedIn(1, 10, "", "", new clsEmployeeEAL { DepartmentIdRef = department }, 0);

            Assert.Equal(employee, Convert.ToDecimal(clockedIn.Tables[0].Rows[0]["EmployeeId"]));
            Save(DateTime.Today, true, DateTime.Today.AddHours(2));
            Assert.Equal(0, dal.SelectWhoIsClockedIn(1, 10, "", "", new clsEmployeeEAL { DepartmentIdRef = department }, 0).Tables[0].Rows.Count);
        }

        [Fact]
        public void ClockingNoteIsReadBackAsItWasSent()
        {
            clsEmployeeEAL batch = Filter();
            batch.ClockingDate = Period;
            batch.ClockingNumber = "";
            batch.dtClockingData = new DataTable();
            // Both columns are untyped, so the note goes as a plain string next to an "HH:mm"
            // time.
            batch.dtClockingData.Columns.Add("ClockingDateTime");
            batch.dtClockingData.Columns.Add("Note");
            // The note mixes ampersands, angle brackets, both kinds of quote and a character
            // reference, and the test expects it back unchanged.
            batch.dtClockingData.Rows.Add("08:00", "Left & back <ok> \"fine\" 'R&#38;D'");
            dal.InsertClockingDataBulk(batch);

            DataTable clockings = dal.SelectClockingData(new clsEmployeeEAL { EmployeeId = employee, ClockingDate = Period });
            Assert.Equal("Left & back <ok> \"fine\" 'R&#38;D'", clockings.Rows[0]["Note"]);
        }
    }
}
