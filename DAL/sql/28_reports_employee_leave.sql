-- Reports: employees, clocking errors, warnings, leave and leave summary (clsEmployeeDAL).
DROP PROCEDURE IF EXISTS spReport_SelectEmployees;
DROP PROCEDURE IF EXISTS spReport_SelectClockingErrors;
DROP PROCEDURE IF EXISTS spReport_SelectEmployeeWarnings;
DROP PROCEDURE IF EXISTS spReport_SelectLeaveReport;
DROP PROCEDURE IF EXISTS Report_LeaveSummaryRows;
DROP PROCEDURE IF EXISTS spReport_SelectLeaveSummary;
DROP PROCEDURE IF EXISTS spReport_SelectLeaveSummary_Sub;

DELIMITER //

-- Employees the filters and the user's rights let through (EmployeeStatus may be a comma list).
CREATE PROCEDURE spReport_SelectEmployees(UserIdRef INT, EmployeeCode VARCHAR(100), CompanyIDRef INT, DepartmentIDRef VARCHAR(20),
    EmployeeStatus VARCHAR(200), ClockingNumber VARCHAR(50))
BEGIN
    CALL Employee_Match(UserIdRef, NULL, EmployeeStatus, EmployeeCode, NULL, NULL, CompanyIDRef, NULL, NULLIF(DepartmentIDRef, ''), ClockingNumber);
    SELECT v.* FROM vEmployeeDetails v JOIN tmpEmpMatch m ON m.EmployeeId = v.EmployeeId ORDER BY v.CompanyName, v.DepartmentName, v.EmployeeCode;
    DROP TEMPORARY TABLE tmpEmpMatch;
END //

-- Days the calculation marked as a clocking error or forgotten clocking, then the rejected imported
-- clockings (with the employee their clocking number names, if any), between the dates.
CREATE PROCEDURE spReport_SelectClockingErrors(UserIdRef INT, FromDate DATETIME, ToDate DATETIME, CompanyIDRef INT, DepartmentIDRef INT)
BEGIN
    SELECT r.*, v.EmployeeCode, v.EmployeeName, v.CompanyName, v.DepartmentName FROM (
        SELECT 'Timesheet' AS ErrorSource, d.EmployeeIDref, d.ShiftDate AS ErrorDate, d.FirstIn, d.LastOut, d.IsForgotten, d.HasClockingError,
               IFNULL(d.ErrorMessage, 'Missing clocking') AS ErrorMessage, e.ClockingNumber, NULL AS ClockingTermailIDref
          FROM EmployeeTimeSheetDetails d JOIN Employee e ON e.EmployeeId = d.EmployeeIDref
         WHERE d.HasClockingError = 1 OR d.IsForgotten = 1
        UNION ALL
        SELECT 'Import', (SELECT x.EmployeeId FROM Employee x WHERE x.ClockingNumber = i.ClockingNumber ORDER BY x.EmployeeId LIMIT 1),
               fn_ParseDate(i.ClockingDateTime), NULL, NULL, 0, 1, i.ErrorMessage, i.ClockingNumber, i.ClockingTermailIDref
          FROM InvalidClockings i
    ) r LEFT JOIN vEmployeeDetails v ON v.EmployeeId = r.EmployeeIDref
     WHERE (FromDate IS NULL OR DATE(r.ErrorDate) >= DATE(FromDate)) AND (ToDate IS NULL OR DATE(r.ErrorDate) <= DATE(ToDate))
       AND (CompanyIDRef IS NULL OR v.CompanyIdRef = CompanyIDRef) AND (DepartmentIDRef IS NULL OR v.DepartmentIdRef = DepartmentIDRef)
       AND (v.EmployeeId IS NULL OR fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef))
     ORDER BY r.ErrorDate, v.EmployeeCode;
END //

-- Warnings between the dates, of the warning codes listed (comma list of ids), for employees whose code or name holds Employee.
CREATE PROCEDURE spReport_SelectEmployeeWarnings(UserIdRef INT, Employee VARCHAR(200), FromDate DATETIME, ToDate DATETIME, WarningIDs TEXT,
    CompanyIDRef INT, DepartmentIDRef INT)
BEGIN
    SELECT w.EmployeeWarningID, w.EmployeeIDref, v.EmployeeCode, v.EmployeeName, v.ClockingNumber, v.CompanyName, v.DepartmentName, w.ShiftDate,
           w.WarningCodeIDref, c.WarningCode, c.WarningName, w.WarningMinutes, w.IsClockingError, w.Description
      FROM EmployeeWarnings w JOIN vEmployeeDetails v ON v.EmployeeId = w.EmployeeIDref JOIN WarningCode c ON c.WarningCodeID = w.WarningCodeIDref
     WHERE (FromDate IS NULL OR w.ShiftDate >= DATE(FromDate)) AND (ToDate IS NULL OR w.ShiftDate <= DATE(ToDate))
       AND (Employee IS NULL OR v.EmployeeCode LIKE CONCAT('%', Employee, '%') OR v.EmployeeName LIKE CONCAT('%', Employee, '%'))
       AND (IFNULL(WarningIDs, '') = '' OR FIND_IN_SET(w.WarningCodeIDref, REPLACE(WarningIDs, ' ', '')))
       AND (CompanyIDRef IS NULL OR v.CompanyIdRef = CompanyIDRef) AND (DepartmentIDRef IS NULL OR v.DepartmentIdRef = DepartmentIDRef)
       AND fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef)
     ORDER BY v.EmployeeCode, w.ShiftDate, c.WarningCode;
END //

-- Booked and requested leave per booking and employee between the dates (MinValue dates: no limit), of the listed absence codes.
CREATE PROCEDURE spReport_SelectLeaveReport(UserIdRef INT, FromDate DATETIME, ToDate DATETIME, Employee VARCHAR(200), CompanyIdRef INT,
    DepartmentIdRef INT, AbsenceCodeList TEXT)
BEGIN
    SELECT a.Source, a.AbsenceBookingHeaderID, a.EmployeeIdref, v.EmployeeCode, v.EmployeeName, v.CompanyName, v.DepartmentName,
           a.AbsenceCodeIDref, c.AbsenceCode, c.Description, a.FromDate, a.ToDate, MIN(a.AbsenceDate) AS FirstDate, MAX(a.AbsenceDate) AS LastDate,
           MIN(a.Status) AS Status, SUM(IF(a.IsHalfDay = 1, 0.5, 1)) AS Days, SUM(IFNULL(a.BookingMinutes, 0)) AS BookingMinutes, a.Note
      FROM vAbsenceDays a JOIN vEmployeeDetails v ON v.EmployeeId = a.EmployeeIdref JOIN AbsenceCode c ON c.AbsenceCodeId = a.AbsenceCodeIDref
     WHERE (YEAR(IFNULL(FromDate, 1)) < 1900 OR a.AbsenceDate >= DATE(FromDate)) AND (YEAR(IFNULL(ToDate, 1)) < 1900 OR a.AbsenceDate <= DATE(ToDate))
       AND (Employee IS NULL OR v.EmployeeCode LIKE CONCAT('%', Employee, '%') OR v.EmployeeName LIKE CONCAT('%', Employee, '%'))
       AND (CompanyIdRef IS NULL OR v.CompanyIdRef = CompanyIdRef) AND (DepartmentIdRef IS NULL OR v.DepartmentIdRef = DepartmentIdRef)
       AND (IFNULL(AbsenceCodeList, '') = '' OR FIND_IN_SET(a.AbsenceCodeIDref, REPLACE(AbsenceCodeList, ' ', '')))
       AND fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef)
     GROUP BY a.Source, a.AbsenceBookingHeaderID, a.EmployeeIdref
     ORDER BY v.EmployeeCode, FirstDate;
END //

-- Fills tmpLeaveSum: each active entitlement (of the employee / entitlement given) with its period holding CurrentDate
-- (the stored period, else the PeriodMonths-long period counted from StartDate) and the window reported: that period,
-- or with ShowCurrentQuarterData the calendar quarter of CurrentDate.
CREATE PROCEDURE Report_LeaveSummaryRows(UserIdRef INT, ShowCurrentQuarterData TINYINT(1), EmployeeId INT, EmployeeLeaveID INT, CurrentDate DATE)
BEGIN
    DECLARE today DATE DEFAULT IFNULL(CurrentDate, CURDATE());
    DECLARE q1 DATE DEFAULT MAKEDATE(YEAR(today), 1) + INTERVAL (QUARTER(today) - 1) QUARTER;
    DROP TEMPORARY TABLE IF EXISTS tmpLeaveSum;
    CREATE TEMPORARY TABLE tmpLeaveSum AS
    SELECT x.*, IF(ShowCurrentQuarterData, q1, x.PeriodStartDate) AS WindowStart,
           IF(ShowCurrentQuarterData, q1 + INTERVAL 1 QUARTER - INTERVAL 1 DAY, x.PeriodEndDate) AS WindowEnd
      FROM (SELECT l.EmployeeLeaveID, l.EmployeeIDref, v.EmployeeCode, v.EmployeeName, v.CompanyName, v.DepartmentName, l.AbsenceCodeIDref,
                   c.AbsenceCode, c.Description, l.EntitlementUnit, IFNULL(p.PeriodStartDate, f.PeriodStart) AS PeriodStartDate,
                   IFNULL(p.PeriodEndDate, LEAST(f.PeriodStart + INTERVAL l.PeriodMonths MONTH - INTERVAL 1 DAY, IFNULL(DATE(l.EndDate), '9999-12-31'))) AS PeriodEndDate,
                   IFNULL(p.Entitlement, l.Entitlement) AS Entitlement, IFNULL(p.CarriedForward, 0) AS CarriedForward
              FROM EmployeeLeaves l JOIN vEmployeeDetails v ON v.EmployeeId = l.EmployeeIDref JOIN AbsenceCode c ON c.AbsenceCodeId = l.AbsenceCodeIDref
              JOIN (SELECT z.EmployeeLeaveID AS Id, DATE(IFNULL(z.StartDate, today)) + INTERVAL (FLOOR(GREATEST(TIMESTAMPDIFF(MONTH, IFNULL(z.StartDate, today), today), 0)
                           / GREATEST(z.PeriodMonths, 1)) * GREATEST(z.PeriodMonths, 1)) MONTH AS PeriodStart FROM EmployeeLeaves z) f ON f.Id = l.EmployeeLeaveID
              LEFT JOIN EmployeeLeaveEntitlementPeriods p ON p.EmployeeLeaveIDref = l.EmployeeLeaveID AND today BETWEEN p.PeriodStartDate AND p.PeriodEndDate
             WHERE l.IsActive = 1 AND (IFNULL(EmployeeId, 0) = 0 OR l.EmployeeIDref = EmployeeId)
               AND (IFNULL(EmployeeLeaveID, 0) = 0 OR l.EmployeeLeaveID = EmployeeLeaveID)
               AND fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef)) x;
END //

-- One row per entitlement: entitled, carried forward, taken in the window and remaining.
CREATE PROCEDURE spReport_SelectLeaveSummary(UserIdRef INT, ShowCurrentQuarterData TINYINT(1), EmployeeId INT, EmployeeLeaveID INT, CurrentDate DATE)
BEGIN
    CALL Report_LeaveSummaryRows(UserIdRef, ShowCurrentQuarterData, EmployeeId, EmployeeLeaveID, CurrentDate);
    SELECT s.*, s.Entitlement + s.CarriedForward - s.Taken AS Remaining
      FROM (SELECT t.*, fn_LeaveTaken(t.EmployeeIDref, t.AbsenceCodeIDref, t.EntitlementUnit, t.WindowStart, t.WindowEnd) AS Taken FROM tmpLeaveSum t) s
     ORDER BY s.EmployeeCode, s.AbsenceCode;
    DROP TEMPORARY TABLE tmpLeaveSum;
END //

-- The leave days (booked and pending) behind each summary row.
CREATE PROCEDURE spReport_SelectLeaveSummary_Sub(UserIdRef INT, ShowCurrentQuarterData TINYINT(1), EmployeeId INT, EmployeeLeaveID INT, CurrentDate DATE)
BEGIN
    CALL Report_LeaveSummaryRows(UserIdRef, ShowCurrentQuarterData, EmployeeId, EmployeeLeaveID, CurrentDate);
    SELECT t.EmployeeLeaveID, t.EmployeeIDref, t.EmployeeCode, t.EmployeeName, t.AbsenceCodeIDref, t.AbsenceCode, a.Source, a.AbsenceDate,
           a.IsHalfDay, a.BookingMinutes, a.Status, IF(t.EntitlementUnit = 'H', IFNULL(a.BookingMinutes, 0) / 60, IF(a.IsHalfDay = 1, 0.5, 1)) AS Taken
      FROM tmpLeaveSum t JOIN vAbsenceDays a ON a.EmployeeIdref = t.EmployeeIDref AND a.AbsenceCodeIDref = t.AbsenceCodeIDref
       AND a.Status IN (1, 2) AND a.AbsenceDate BETWEEN t.WindowStart AND t.WindowEnd
     ORDER BY t.EmployeeCode, t.AbsenceCode, a.AbsenceDate;
    DROP TEMPORARY TABLE tmpLeaveSum;
END //

DELIMITER ;
