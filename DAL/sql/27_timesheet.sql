-- Clockings and timesheets (clsEmployeeDAL): manual clockings saved from a sheet or by quick add,
-- deleted and shown with their in/out type; the days the calculation writes (EmployeeTimeSheetDetails,
-- Clocking_Calculation) read back by day, per employee for a pay period, by time category and role and
-- on the dashboard; timesheets approved per employee and period; who is clocked in. A pay period
-- starts on the date given and lasts as long as its working rule's payroll period type (no rule or
-- type: open-ended). ClockingVersion 2 shows the clockings as first recorded (times before a manual
-- change, manual additions left out); any other value as they stand.

DROP FUNCTION IF EXISTS fn_PeriodEnd;
DROP PROCEDURE IF EXISTS ActualClockings_Save;
DROP PROCEDURE IF EXISTS ActualClockings_SaveBulk;
DROP PROCEDURE IF EXISTS ActualClockingsQuickAdd_SaveBulk;
DROP PROCEDURE IF EXISTS ActualClockings_Delete;
DROP PROCEDURE IF EXISTS Employee_UpdteActualClockings;
DROP PROCEDURE IF EXISTS Employee_SelectClockingDataWithType;
DROP PROCEDURE IF EXISTS Timesheet_Days;
DROP PROCEDURE IF EXISTS Timesheet_Totals;
DROP PROCEDURE IF EXISTS Employee_SelectClockingData;
DROP PROCEDURE IF EXISTS Employee_SelectTimesheetSummary;
DROP PROCEDURE IF EXISTS Employee_ApproveUnApproveEmployeeTimesheet;
DROP PROCEDURE IF EXISTS EmployeeSummary_Select;
DROP PROCEDURE IF EXISTS EmployeeSummary_RoleHours_Select;
DROP PROCEDURE IF EXISTS EmployeeClockingCategories_Select;
DROP PROCEDURE IF EXISTS Employee_ScheduleInfo;
DROP PROCEDURE IF EXISTS Employee_SelectDashboardSummaryData;
DROP PROCEDURE IF EXISTS Employee_SelectDashboardSummaryData1;
DROP PROCEDURE IF EXISTS Employee_SelectWhoIsClockedIn;
DELIMITER //

-- Last day of the pay period of working rule r that starts on s (NULL: the rule has no period type).
CREATE FUNCTION fn_PeriodEnd(r INT, s DATE) RETURNS DATE READS SQL DATA
RETURN (SELECT IF(t.NoOfDays IS NULL, s + INTERVAL t.NoOfMonths MONTH, s + INTERVAL t.NoOfDays DAY) - INTERVAL 1 DAY
          FROM WorkingRules w JOIN PayrollPeriodType t ON t.PayrollPeriodTypeID = w.PayrollPeriodTypeID WHERE w.WorkingRuleID = r) //

-- x: one Package a row with ClockingDateTime (date and time, or a time of day on the batch's day),
-- optionally ClockingType ('I'/'O'), Note and, unless quick, ActualClockingID of one of the
-- employee's clockings to move (its first time kept in OriginalClockingDateTime). The others are
-- added as manual clockings of the employee, except at a time already clocked. A missing or
-- unreadable time fails the call (ClockingDateTime is NOT NULL); an unknown employee fails on the
-- foreign key. Returns how many were saved.
CREATE PROCEDURE ActualClockings_Save(emp INT, onDay DATETIME, num VARCHAR(50), x LONGTEXT, quick TINYINT)
BEGIN
    DECLARE moved INT;
    DROP TEMPORARY TABLE IF EXISTS tmpSave;
    CREATE TEMPORARY TABLE tmpSave AS
    SELECT r.*, IFNULL(fn_ParseDate(r.v), TIMESTAMP(DATE(onDay), r.v)) AS At
      FROM (SELECT IF(quick, NULL, fn_XmlAttr(x, s.seq, 'ActualClockingID')) AS Id, fn_XmlAttr(x, s.seq, 'ClockingDateTime') AS v,
                   fn_XmlAttr(x, s.seq, 'ClockingType') AS Typ, fn_XmlAttr(x, s.seq, 'Note') AS Note
              FROM seq_1_to_100000 s WHERE s.seq <= ExtractValue(IFNULL(x, ''), 'count(//Package)')) r;
    UPDATE ActualClockings a JOIN tmpSave t ON t.Id = a.ActualClockingID AND a.EmployeeIDref = emp
       SET a.OriginalClockingDateTime = IFNULL(a.OriginalClockingDateTime, a.ClockingDateTime), a.ClockingDateTime = t.At,
           a.ClockingType = IFNULL(t.Typ, a.ClockingType), a.Note = IFNULL(t.Note, a.Note), a.ModifiedDate = NOW();
    SET moved = ROW_COUNT();
    INSERT INTO ActualClockings (ActualClockingID, EmployeeIDref, ClockingNumber, ClockingDateTime, ClockingType, IsManual, Note, CreatedDate)
    SELECT UUID(), emp, IFNULL(NULLIF(TRIM(num), ''), (SELECT ClockingNumber FROM Employee WHERE EmployeeId = emp)), t.At, t.Typ, 1, t.Note, NOW()
      FROM tmpSave t
     WHERE NOT EXISTS (SELECT 1 FROM ActualClockings a WHERE a.EmployeeIDref = emp AND (a.ActualClockingID = t.Id OR a.ClockingDateTime = t.At));
    SELECT moved + ROW_COUNT();
    DROP TEMPORARY TABLE tmpSave;
END //

CREATE PROCEDURE ActualClockings_SaveBulk(EmployeeIDref INT, ClockingDateTime DATETIME, ClockingNumber VARCHAR(50), XMLClockingData LONGTEXT)
BEGIN
    CALL ActualClockings_Save(EmployeeIDref, ClockingDateTime, ClockingNumber, XMLClockingData, 0);
END //

-- Quick add: the rows are only added.
CREATE PROCEDURE ActualClockingsQuickAdd_SaveBulk(EmployeeIDref INT, ClockingDateTime DATETIME, ClockingNumber VARCHAR(50), XMLClockingData LONGTEXT)
BEGIN
    CALL ActualClockings_Save(EmployeeIDref, ClockingDateTime, ClockingNumber, XMLClockingData, 1);
END //

-- Refused (error 1451, SqlException 547 in the DAL) while the clocking's day is in an approved timesheet.
CREATE PROCEDURE ActualClockings_Delete(ActualClockingID VARCHAR(50))
BEGIN
    IF EXISTS (SELECT 1 FROM ActualClockings a JOIN EmployeeTimeSheet t ON t.EmployeeIDref = a.EmployeeIDref AND t.IsApproved = 1
                AND DATE(a.ClockingDateTime) BETWEEN t.PeriodStartDate AND t.PeriodEndDate WHERE a.ActualClockingID = ActualClockingID) THEN
        SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1451, MESSAGE_TEXT = 'The clocking is in an approved timesheet';
    END IF;
    DELETE FROM ActualClockings WHERE ActualClockings.ActualClockingID = ActualClockingID;
END //

-- Back to the default calculation from that day on: the employee's in/out types and calculated
-- days are worked out again (manually adjusted days kept).
CREATE PROCEDURE Employee_UpdteActualClockings(EmployeeIDRef INT, ClockingDateTime DATETIME)
BEGIN
    CALL Clocking_CalculateRange(NULL, EmployeeIDRef, ClockingDateTime, NULL);
END //

-- The clockings of the employee (or of the clocking number) on ClockingDate (left out: all), in time order.
CREATE PROCEDURE Employee_SelectClockingDataWithType(EmployeeId INT, ClockingDate DATE, ClockingVersion INT, ClockingNumber VARCHAR(50))
BEGIN
    SELECT * FROM (
        SELECT a.ActualClockingID, a.EmployeeIDref, a.ClockingNumber, IF(ClockingVersion = 2, IFNULL(a.OriginalClockingDateTime, a.ClockingDateTime),
               a.ClockingDateTime) AS ClockingDateTime, a.ClockingType, IF(a.ClockingType = 'O', 'Out', IF(a.ClockingType = 'I', 'In', '')) AS ClockingTypeName,
               a.OriginalClockingDateTime, a.IsManual, a.IsMobileClocking, a.ClockingTermailIDref, a.Note
          FROM ActualClockings a
         WHERE (EmployeeId IS NULL OR a.EmployeeIDref = EmployeeId) AND (ClockingNumber IS NULL OR a.ClockingNumber = ClockingNumber)
           AND NOT (ClockingVersion <=> 2 AND a.IsManual = 1)) c
     WHERE ClockingDate IS NULL OR DATE(c.ClockingDateTime) = ClockingDate
     ORDER BY c.ClockingDateTime;
END //

-- Fills tmpTsDays with the calculated days the filters and the user's rights let through, with the
-- employee's names, the role worked (else the rostered shift's), the minutes to pay (with roster to
-- roll: the expected minutes where the day had them) and the day's clockings (from its FirstIn to its
-- LastOut, else those of its date). With both a working rule and a period, the period's timesheets
-- of those employees are opened.
CREATE PROCEDURE Timesheet_Days(UserIdRef INT, EmployeeIDref INT, rule INT, periodStart DATE, Employee VARCHAR(200), EmployeeStatus VARCHAR(200),
    CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT, DesignationIdRef INT, GradeIdRef INT, roster TINYINT, ver INT)
BEGIN
    DECLARE periodEnd DATE DEFAULT IFNULL(fn_PeriodEnd(rule, periodStart), '9999-12-31');
    DROP TEMPORARY TABLE IF EXISTS tmpTsDays;
    CREATE TEMPORARY TABLE tmpTsDays AS
    SELECT d.*, v.EmployeeCode, v.EmployeeName, v.ClockingNumber, v.DepartmentName, periodStart AS PeriodStartDate, periodEnd AS PeriodEndDate,
           IFNULL(d.RoleIDref, (SELECT s.Role FROM EmployeeShiftSchedules e JOIN ShiftSchedules s ON s.ShiftScheduleID = e.ShiftScheduleIDref
                                 WHERE e.EmployeeIDref = d.EmployeeIDref AND e.ShiftDate = d.ShiftDate LIMIT 1)) AS RoleId,
           IF(roster AND d.ExpectedMinutes > 0, d.ExpectedMinutes, d.PaidMinutes) AS PayMinutes,
           (SELECT GROUP_CONCAT(DATE_FORMAT(IF(ver = 2, IFNULL(a.OriginalClockingDateTime, a.ClockingDateTime), a.ClockingDateTime), '%H:%i')
                   ORDER BY IF(ver = 2, IFNULL(a.OriginalClockingDateTime, a.ClockingDateTime), a.ClockingDateTime) SEPARATOR ' ')
              FROM ActualClockings a WHERE a.EmployeeIDref = d.EmployeeIDref AND NOT (ver <=> 2 AND a.IsManual = 1)
               AND IF(d.FirstIn IS NULL OR d.LastOut IS NULL, DATE(IF(ver = 2, IFNULL(a.OriginalClockingDateTime, a.ClockingDateTime), a.ClockingDateTime)) = d.ShiftDate,
                      a.ClockingDateTime BETWEEN d.FirstIn AND d.LastOut)) AS Clockings
      FROM EmployeeTimeSheetDetails d JOIN vEmployeeDetails v ON v.EmployeeId = d.EmployeeIDref
     WHERE (EmployeeIDref IS NULL OR d.EmployeeIDref = EmployeeIDref) AND (rule IS NULL OR d.WorkingRuleIDref = rule)
       AND d.ShiftDate BETWEEN IFNULL(periodStart, '1000-01-01') AND periodEnd
       AND (Employee IS NULL OR CONCAT_WS(' ', v.EmployeeCode, v.EmployeeName, v.ClockingNumber) LIKE CONCAT('%', Employee, '%'))
       AND (IFNULL(EmployeeStatus, '') = '' OR FIND_IN_SET(v.EmployeeStatus, REPLACE(EmployeeStatus, ', ', ',')))
       AND (CompanyIdRef IS NULL OR v.CompanyIdRef = CompanyIdRef) AND (BranchIdRef IS NULL OR v.BranchIdRef = BranchIdRef)
       AND (DepartmentIdRef IS NULL OR v.DepartmentIdRef = DepartmentIdRef) AND (DesignationIdRef IS NULL OR v.DesignationIdRef = DesignationIdRef)
       AND (GradeIdRef IS NULL OR v.GradeIdRef = GradeIdRef)
       AND fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef);
    IF rule IS NOT NULL AND periodStart IS NOT NULL THEN
        INSERT IGNORE INTO EmployeeTimeSheet (EmployeeIDref, WorkingRuleIDref, PeriodStartDate, PeriodEndDate, CreatedDate)
        SELECT DISTINCT t.EmployeeIDref, rule, periodStart, periodEnd, NOW() FROM tmpTsDays t;
    END IF;
END //

-- Totals of tmpTsDays per employee (and per role when byRole) into tmpTsSum, with the employee's
-- timesheet of the rule's period and whether it is approved.
CREATE PROCEDURE Timesheet_Totals(rule INT, byRole TINYINT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpTsSum;
    CREATE TEMPORARY TABLE tmpTsSum AS
    SELECT s.*, t.EmployeeTimeSheetID, IFNULL(t.IsApproved, 0) AS IsApproved, t.ApprovedDate
      FROM (SELECT d.EmployeeIDref, d.EmployeeCode, d.EmployeeName, d.ClockingNumber, d.DepartmentName, d.PeriodStartDate, d.PeriodEndDate,
                   IF(byRole, d.RoleId, NULL) AS RoleIDref, COUNT(*) AS Days, SUM(d.ExpectedMinutes) AS ExpectedMinutes,
                   SUM(d.WorkedMinutes) AS WorkedMinutes, SUM(d.BreakMinutes) AS BreakMinutes, SUM(d.PayMinutes) AS PaidMinutes,
                   SUM(d.OvertimeMinutes) AS OvertimeMinutes, SUM(d.AbsenceMinutes) AS AbsenceMinutes, SUM(d.LateMinutes) AS LateMinutes,
                   SUM(d.EarlyOutMinutes) AS EarlyOutMinutes, SUM(d.IsLate) AS LateDays, SUM(d.IsEarlyOut) AS EarlyOutDays,
                   SUM(d.IsAbsent) AS AbsentDays, SUM(d.HasClockingError) AS ErrorDays
              FROM tmpTsDays d GROUP BY d.EmployeeIDref, IF(byRole, d.RoleId, NULL)) s
      LEFT JOIN EmployeeTimeSheet t ON t.EmployeeIDref = s.EmployeeIDref AND t.WorkingRuleIDref = rule AND t.PeriodStartDate = s.PeriodStartDate;
END //

-- The calculated days with their clockings, a page (PageIndex from 1), then the count.
CREATE PROCEDURE Employee_SelectClockingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10), UserIdRef INT,
    Employee VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT, WorkingRuleIDref INT, ClockingVersion INT, WorkingRulePeriodDate DATE,
    EmployeeStatus VARCHAR(200), EmployeeID INT)
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(PageRecord, 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    CALL Timesheet_Days(UserIdRef, EmployeeID, WorkingRuleIDref, WorkingRulePeriodDate, Employee, EmployeeStatus, CompanyIdRef, NULL,
        DepartmentIdRef, NULL, NULL, 0, ClockingVersion);
    SELECT t.* FROM (SELECT d.*, CASE SortExpression WHEN 'EmployeeName' THEN d.EmployeeName WHEN 'ClockingNumber' THEN d.ClockingNumber
                                  WHEN 'EmployeeCode' THEN d.EmployeeCode ELSE DATE_FORMAT(d.ShiftDate, '%Y-%m-%d') END AS SortKey FROM tmpTsDays d) t
     ORDER BY IF(UPPER(SortDirection) = 'DESC', NULL, t.SortKey) ASC, IF(UPPER(SortDirection) = 'DESC', t.SortKey, NULL) DESC, t.EmployeeCode, t.ShiftDate
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpTsDays;
END //

-- Each employee's totals for the working rule's period with the timesheet to approve (only those
-- not approved when asked), a page, then the count.
CREATE PROCEDURE Employee_SelectTimesheetSummary(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    UserIdRef INT, WorkingRuleIDref INT, WorkingRulePeriodDate DATE, Employee VARCHAR(200), CompanyIdRef INT, BranchIdRef INT,
    DepartmentIdRef INT, DesignationIdRef INT, GradeIdRef INT, DisplayOnlyUnauthorisedTimesheet TINYINT(1))
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(PageRecord, 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    CALL Timesheet_Days(UserIdRef, NULL, NULLIF(WorkingRuleIDref, 0), WorkingRulePeriodDate, Employee, NULL, CompanyIdRef, BranchIdRef,
        DepartmentIdRef, DesignationIdRef, GradeIdRef, 0, NULL);
    CALL Timesheet_Totals(NULLIF(WorkingRuleIDref, 0), 0);
    DELETE FROM tmpTsSum WHERE DisplayOnlyUnauthorisedTimesheet AND IsApproved = 1;
    SELECT t.* FROM (SELECT s.*, CASE SortExpression WHEN 'EmployeeName' THEN s.EmployeeName WHEN 'ClockingNumber' THEN s.ClockingNumber
                                  WHEN 'DepartmentName' THEN s.DepartmentName ELSE s.EmployeeCode END AS SortKey FROM tmpTsSum s) t
     ORDER BY IF(UPPER(SortDirection) = 'DESC', NULL, t.SortKey) ASC, IF(UPPER(SortDirection) = 'DESC', t.SortKey, NULL) DESC, t.EmployeeCode
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpTsSum;
END //

-- Approves (IsApproved 1) or reopens the timesheet EmployeeTimeSheetID or, with none (0), every
-- timesheet of the working rule's period starting WorkingRulePeriodDate (opened for the employees
-- with calculated days in it). Returns the timesheets changed.
CREATE PROCEDURE Employee_ApproveUnApproveEmployeeTimesheet(EmployeeTimeSheetID INT, IsApproved TINYINT(1), WorkingRulePeriodDate DATE, WorkingRuleIDref INT)
BEGIN
    DECLARE one TINYINT DEFAULT IFNULL(EmployeeTimeSheetID, 0) > 0;
    IF NOT one AND WorkingRuleIDref IS NOT NULL AND WorkingRulePeriodDate IS NOT NULL THEN
        CALL Timesheet_Days(NULL, NULL, WorkingRuleIDref, WorkingRulePeriodDate, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 0, NULL);
    END IF;
    UPDATE EmployeeTimeSheet t SET t.IsApproved = IFNULL(IsApproved, 0), t.ApprovedDate = IF(IsApproved, NOW(), NULL), t.ModifiedDate = NOW()
     WHERE IF(one, t.EmployeeTimeSheetID = EmployeeTimeSheetID, t.WorkingRuleIDref = WorkingRuleIDref AND t.PeriodStartDate = WorkingRulePeriodDate);
    SELECT t.EmployeeTimeSheetID, t.EmployeeIDref, t.WorkingRuleIDref, t.PeriodStartDate, t.PeriodEndDate, t.IsApproved, t.ApprovedDate
      FROM EmployeeTimeSheet t
     WHERE IF(one, t.EmployeeTimeSheetID = EmployeeTimeSheetID, t.WorkingRuleIDref = WorkingRuleIDref AND t.PeriodStartDate = WorkingRulePeriodDate);
END //

-- The employee's totals for the working rule's period (one row; none without calculated days).
CREATE PROCEDURE EmployeeSummary_Select(EmployeeIDref INT, WorkingRuleIDref INT, WorkingRulePeriodDate DATE, IsEnableRosterToRoll TINYINT(1))
BEGIN
    CALL Timesheet_Days(NULL, EmployeeIDref, WorkingRuleIDref, WorkingRulePeriodDate, NULL, NULL, NULL, NULL, NULL, NULL, NULL, IsEnableRosterToRoll, NULL);
    CALL Timesheet_Totals(WorkingRuleIDref, 0);
    SELECT * FROM tmpTsSum ORDER BY EmployeeCode;
END //

-- The same per role worked.
CREATE PROCEDURE EmployeeSummary_RoleHours_Select(EmployeeIDref INT, WorkingRuleIDref INT, WorkingRulePeriodDate DATE, IsEnableRosterToRoll TINYINT(1))
BEGIN
    CALL Timesheet_Days(NULL, EmployeeIDref, WorkingRuleIDref, WorkingRulePeriodDate, NULL, NULL, NULL, NULL, NULL, NULL, NULL, IsEnableRosterToRoll, NULL);
    CALL Timesheet_Totals(WorkingRuleIDref, 1);
    SELECT s.*, r.RoleCode, r.RoleName, ROUND(s.PaidMinutes / 60, 2) AS Hours
      FROM tmpTsSum s LEFT JOIN Role r ON r.RoleId = s.RoleIDref ORDER BY s.EmployeeCode, r.RoleName;
END //

-- Minutes and hours per employee and time category from FromDate to ToDate: the categories the
-- calculation stored, else the day's paid minutes less overtime at the working rule's normal rate.
CREATE PROCEDURE EmployeeClockingCategories_Select(UserIdRef INT, EmployeeIDref INT, TimeCategoryIDref INT, FromDate DATE, ToDate DATE)
BEGIN
    SELECT x.EmployeeIDref, v.EmployeeCode, v.EmployeeName, x.TimeCategoryIDref, c.CategoryCode, c.CategoryName, c.PayElementNumber,
           SUM(x.Minutes) AS Minutes, ROUND(SUM(x.Minutes) / 60, 2) AS Hours
      FROM (SELECT k.EmployeeIDref, k.ShiftDate, k.TimeCategoryIDref, k.Minutes FROM EmployeeClockingCategories k
            UNION ALL
            SELECT d.EmployeeIDref, d.ShiftDate, w.NormalRateTimeCategoryIDref, d.PaidMinutes - d.OvertimeMinutes
              FROM EmployeeTimeSheetDetails d JOIN WorkingRules w ON w.WorkingRuleID = d.WorkingRuleIDref
             WHERE w.NormalRateTimeCategoryIDref IS NOT NULL
               AND NOT EXISTS (SELECT 1 FROM EmployeeClockingCategories k WHERE k.EmployeeIDref = d.EmployeeIDref AND k.ShiftDate = d.ShiftDate)) x
      JOIN TimeCategory c ON c.TimeCategoryId = x.TimeCategoryIDref JOIN vEmployeeDetails v ON v.EmployeeId = x.EmployeeIDref
     WHERE (EmployeeIDref IS NULL OR x.EmployeeIDref = EmployeeIDref) AND (TimeCategoryIDref IS NULL OR x.TimeCategoryIDref = TimeCategoryIDref)
       AND (FromDate IS NULL OR x.ShiftDate >= FromDate) AND (ToDate IS NULL OR x.ShiftDate <= ToDate)
       AND fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef)
     GROUP BY x.EmployeeIDref, x.TimeCategoryIDref ORDER BY v.EmployeeCode, c.CategoryCode;
END //

-- The employee's rostered shifts from StartDate to EndDate (DateTime.MinValue: open-ended).
CREATE PROCEDURE Employee_ScheduleInfo(EmployeeIDref INT, StartDate DATETIME, EndDate DATETIME)
BEGIN
    SELECT e.EmployeeShiftScheduleID, e.EmployeeIDref, e.ShiftDate, s.ShiftScheduleID, s.WorkingRuleIDref, s.StartTime, s.EndTime, s.Role,
           r.RoleName, s.IsSplitShift, s.StartTime2, s.EndTime2, s.Role2, s.NoOfBreaks, s.DisplayColor, e.IsPublished
      FROM EmployeeShiftSchedules e JOIN ShiftSchedules s ON s.ShiftScheduleID = e.ShiftScheduleIDref LEFT JOIN Role r ON r.RoleId = s.Role
     WHERE e.EmployeeIDref = EmployeeIDref AND e.ShiftDate >= DATE(IFNULL(StartDate, '1000-01-01'))
       AND e.ShiftDate <= IF(YEAR(EndDate) > 1, DATE(EndDate), '9999-12-31')
     ORDER BY e.ShiftDate, s.StartTime;
END //

-- One row for the working rule's period starting PeriodStartDate: employees with calculated days,
-- their timesheets approved and waiting, the minutes and the late, absent and error days.
CREATE PROCEDURE Employee_SelectDashboardSummaryData1(CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT, DesignationIdRef INT,
    GradeIdRef INT, UserIdRef INT, EmployeeIDref INT, WorkingRuleIDref INT, PeriodStartDate DATE)
BEGIN
    CALL Timesheet_Days(UserIdRef, EmployeeIDref, NULLIF(WorkingRuleIDref, 0), PeriodStartDate, NULL, NULL, CompanyIdRef, BranchIdRef,
        DepartmentIdRef, DesignationIdRef, GradeIdRef, 0, NULL);
    CALL Timesheet_Totals(NULLIF(WorkingRuleIDref, 0), 0);
    SELECT PeriodStartDate, IFNULL(fn_PeriodEnd(WorkingRuleIDref, PeriodStartDate), '9999-12-31') AS PeriodEndDate, COUNT(*) AS Employees,
           IFNULL(SUM(IsApproved), 0) AS ApprovedTimesheets, COUNT(*) - IFNULL(SUM(IsApproved), 0) AS UnapprovedTimesheets,
           IFNULL(SUM(ExpectedMinutes), 0) AS ExpectedMinutes, IFNULL(SUM(WorkedMinutes), 0) AS WorkedMinutes, IFNULL(SUM(PaidMinutes), 0) AS PaidMinutes,
           IFNULL(SUM(OvertimeMinutes), 0) AS OvertimeMinutes, IFNULL(SUM(AbsenceMinutes), 0) AS AbsenceMinutes,
           IFNULL(SUM(LateDays), 0) AS LateDays, IFNULL(SUM(AbsentDays), 0) AS AbsentDays, IFNULL(SUM(ErrorDays), 0) AS ErrorDays
      FROM tmpTsSum;
END //

CREATE PROCEDURE Employee_SelectDashboardSummaryData(UserIdRef INT, EmployeeIDref INT, WorkingRuleIDref INT, PeriodStartDate DATE)
BEGIN
    CALL Employee_SelectDashboardSummaryData1(NULL, NULL, NULL, NULL, NULL, UserIdRef, EmployeeIDref, WorkingRuleIDref, PeriodStartDate);
END //

-- Employees with an odd number of clockings on CurrentDate (default today): the last was an in.
-- A page (PageIndex from 1), then the count.
CREATE PROCEDURE Employee_SelectWhoIsClockedIn(UserIdRef INT, PageIndex INT, PageRecord VARCHAR(20), SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), CurrentDate DATE, DepartmentIdRef INT)
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(CAST(PageRecord AS SIGNED), 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    DROP TEMPORARY TABLE IF EXISTS tmpClockedIn;
    CREATE TEMPORARY TABLE tmpClockedIn AS
    SELECT v.EmployeeId, v.EmployeeCode, v.EmployeeName, v.ClockingNumber, v.DepartmentName, MAX(a.ClockingDateTime) AS ClockedInAt
      FROM ActualClockings a JOIN vEmployeeDetails v ON v.EmployeeId = a.EmployeeIDref
     WHERE DATE(a.ClockingDateTime) = IFNULL(CurrentDate, CURDATE()) AND (DepartmentIdRef IS NULL OR v.DepartmentIdRef = DepartmentIdRef)
       AND fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef)
     GROUP BY a.EmployeeIDref HAVING COUNT(*) % 2 = 1;
    SELECT t.* FROM (SELECT c.*, CASE SortExpression WHEN 'EmployeeName' THEN c.EmployeeName WHEN 'DepartmentName' THEN c.DepartmentName
                                  WHEN 'ClockedInAt' THEN DATE_FORMAT(c.ClockedInAt, '%Y-%m-%d %H:%i:%s') ELSE c.EmployeeCode END AS SortKey
                       FROM tmpClockedIn c) t
     ORDER BY IF(UPPER(SortDirection) = 'DESC', NULL, t.SortKey) ASC, IF(UPPER(SortDirection) = 'DESC', t.SortKey, NULL) DESC, t.EmployeeCode
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpClockedIn;
END //
DELIMITER ;
