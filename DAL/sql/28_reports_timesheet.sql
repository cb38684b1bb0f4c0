-- Timesheet reports (clsEmployeeDAL): per-employee totals of a working rule's period, the calculated
-- days between two dates (plain, with a classification, with manually adjusted clockings), the values
-- of a classification type, and the payroll export of hours per time category. Classification types
-- (GroupBy, ClassificationType): 1 branch, 2 department, 3 designation, 4 grade. A date sent as
-- DateTime.MinValue (year 1) or NULL leaves that end open; a blank name or list filters nothing.

DROP PROCEDURE IF EXISTS Report_Days;
DROP PROCEDURE IF EXISTS spReport_SelectTimesheetSummary;
DROP PROCEDURE IF EXISTS spReport_EmployeeTimesheetSummary;
DROP PROCEDURE IF EXISTS spReport_TimesheetSummary;
DROP PROCEDURE IF EXISTS spReport_EmployeeTimesheetWithClassification;
DROP PROCEDURE IF EXISTS spReport_TimesheetSummaryManuallyAdjustedClockings;
DROP PROCEDURE IF EXISTS sp_FillDropDownBasedOnClassificationType;
DROP PROCEDURE IF EXISTS Employee_SagePayrollDetails;
DELIMITER //

-- tmpTsDays (see Timesheet_Days) for the calculated days from fromDate to toDate.
CREATE PROCEDURE Report_Days(UserIdRef INT, Employee VARCHAR(200), EmployeeStatus VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT,
    fromDate DATE, toDate DATE)
BEGIN
    CALL Timesheet_Days(UserIdRef, NULL, NULL, IF(YEAR(fromDate) > 1, fromDate, NULL), Employee, EmployeeStatus, CompanyIdRef, NULL,
        DepartmentIdRef, NULL, NULL, 0, NULL);
    DELETE FROM tmpTsDays WHERE YEAR(toDate) > 1 AND ShiftDate > toDate;
END //

-- Each employee's totals for the working rule's period starting WorkingRulePeriodDate (only
-- timesheets not approved when asked).
CREATE PROCEDURE spReport_SelectTimesheetSummary(UserIdRef INT, WorkingRuleIDref INT, WorkingRulePeriodDate DATE, EmployeeStatus VARCHAR(200),
    Employee VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT, DisplayOnlyUnauthorisedTimesheet TINYINT(1))
BEGIN
    CALL Timesheet_Days(UserIdRef, NULL, NULLIF(WorkingRuleIDref, 0), WorkingRulePeriodDate, Employee, EmployeeStatus, CompanyIdRef, NULL,
        DepartmentIdRef, NULL, NULL, 0, NULL);
    CALL Timesheet_Totals(NULLIF(WorkingRuleIDref, 0), 0);
    SELECT s.*, ROUND(s.PaidMinutes / 60, 2) AS PaidHours FROM tmpTsSum s
     WHERE NOT (DisplayOnlyUnauthorisedTimesheet AND s.IsApproved = 1) ORDER BY s.EmployeeCode;
END //

-- Each employee's days of the period with the period's totals and approval; SortBy 1 employee
-- name, 2 clocking number, 3 department, else employee code.
CREATE PROCEDURE spReport_EmployeeTimesheetSummary(UserIdRef INT, WorkingRuleIDref INT, WorkingRulePeriodDate DATE, EmployeeStatus VARCHAR(200),
    Employee VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT, SortBy INT)
BEGIN
    CALL Timesheet_Days(UserIdRef, NULL, NULLIF(WorkingRuleIDref, 0), WorkingRulePeriodDate, Employee, EmployeeStatus, CompanyIdRef, NULL,
        DepartmentIdRef, NULL, NULL, 0, NULL);
    CALL Timesheet_Totals(NULLIF(WorkingRuleIDref, 0), 0);
    SELECT d.*, s.EmployeeTimeSheetID, s.IsApproved, s.ApprovedDate, s.WorkedMinutes AS TotalWorkedMinutes, s.PaidMinutes AS TotalPaidMinutes,
           s.OvertimeMinutes AS TotalOvertimeMinutes, s.AbsenceMinutes AS TotalAbsenceMinutes
      FROM tmpTsDays d JOIN tmpTsSum s ON s.EmployeeIDref = d.EmployeeIDref
     ORDER BY CASE SortBy WHEN 1 THEN d.EmployeeName WHEN 2 THEN d.ClockingNumber WHEN 3 THEN d.DepartmentName ELSE d.EmployeeCode END,
           d.EmployeeCode, d.ShiftDate;
END //

-- The calculated days from fromDate to toDate with their clockings.
CREATE PROCEDURE spReport_TimesheetSummary(UserIdRef INT, Employee VARCHAR(200), EmployeeStatus VARCHAR(200), CompanyIdRef INT,
    DepartmentIdRef INT, fromDate DATE, toDate DATE)
BEGIN
    CALL Report_Days(UserIdRef, Employee, EmployeeStatus, CompanyIdRef, DepartmentIdRef, fromDate, toDate);
    SELECT * FROM tmpTsDays ORDER BY EmployeeCode, ShiftDate;
END //

-- The same with the employee's classification of type GroupBy (Classification), only those whose
-- classification (any of the four without GroupBy) is named ClassificationTypeName when sent.
CREATE PROCEDURE spReport_EmployeeTimesheetWithClassification(UserIdRef INT, Employee VARCHAR(200), ClassificationTypeName VARCHAR(200),
    EmployeeStatus VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT, GroupBy INT, fromDate DATE, toDate DATE)
BEGIN
    DECLARE n VARCHAR(200) DEFAULT NULLIF(TRIM(ClassificationTypeName), '');
    CALL Report_Days(UserIdRef, Employee, EmployeeStatus, CompanyIdRef, DepartmentIdRef, fromDate, toDate);
    SELECT * FROM (
        SELECT d.*, v.BranchName, v.DesignationName, v.GradeName,
               CASE GroupBy WHEN 1 THEN v.BranchName WHEN 2 THEN v.DepartmentName WHEN 3 THEN v.DesignationName WHEN 4 THEN v.GradeName END AS Classification
          FROM tmpTsDays d JOIN vEmployeeDetails v ON v.EmployeeId = d.EmployeeIDref
         WHERE n IS NULL OR IF(GroupBy IS NULL, n IN (v.BranchName, v.DepartmentName, v.DesignationName, v.GradeName),
               n = CASE GroupBy WHEN 1 THEN v.BranchName WHEN 2 THEN v.DepartmentName WHEN 3 THEN v.DesignationName WHEN 4 THEN v.GradeName END)) r
     ORDER BY r.Classification, r.EmployeeCode, r.ShiftDate;
END //

-- The calculated days from fromDate to toDate that were adjusted by hand, one row for each clocking
-- added or moved by hand (its first time in OriginalClockingDateTime), or the day alone.
CREATE PROCEDURE spReport_TimesheetSummaryManuallyAdjustedClockings(UserIdRef INT, Employee VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT,
    fromDate DATE, toDate DATE)
BEGIN
    CALL Report_Days(UserIdRef, Employee, NULL, CompanyIdRef, DepartmentIdRef, fromDate, toDate);
    SELECT d.*, a.ActualClockingID, a.ClockingDateTime, a.OriginalClockingDateTime, a.ClockingType, a.IsManual, a.Note, a.ModifiedDate
      FROM tmpTsDays d
      LEFT JOIN ActualClockings a ON a.EmployeeIDref = d.EmployeeIDref AND DATE(a.ClockingDateTime) = d.ShiftDate
       AND (a.IsManual = 1 OR a.OriginalClockingDateTime IS NOT NULL)
     WHERE a.ActualClockingID IS NOT NULL OR d.IsManuallyAdjusted = 1
     ORDER BY d.EmployeeCode, d.ShiftDate, a.ClockingDateTime;
END //

-- The active branches, departments, designations or grades (ClassificationType) of the company
-- (0 or none: all): those its employees have, and for departments those the company lists.
CREATE PROCEDURE sp_FillDropDownBasedOnClassificationType(ClassificationType INT, Company INT)
BEGIN
    DECLARE c INT DEFAULT NULLIF(Company, 0);
    SELECT x.Id AS ClassificationId, x.Name AS ClassificationName
      FROM (SELECT 1 AS Typ, BranchId AS Id, BranchName AS Name, IsActive FROM Branch
            UNION ALL SELECT 2, DepartmentId, DepartmentName, IsActive FROM Department
            UNION ALL SELECT 3, DesignationId, DesignationName, IsActive FROM Designation
            UNION ALL SELECT 4, GradeId, GradeName, IsActive FROM Grade) x
     WHERE x.Typ = ClassificationType AND x.IsActive = 1
       AND (c IS NULL OR EXISTS (SELECT 1 FROM Employee e WHERE e.CompanyIdRef = c
                AND x.Id = CASE x.Typ WHEN 1 THEN e.BranchIdRef WHEN 2 THEN e.DepartmentIdRef WHEN 3 THEN e.DesignationIdRef ELSE e.GradeIdRef END)
            OR x.Typ = 2 AND EXISTS (SELECT 1 FROM CompanyDepartment k WHERE k.CompanyIdRef = c AND k.DepartmentIdRef = x.Id))
     ORDER BY x.Name;
END //

-- Payroll export: each employee's minutes and hours per time category (of CategoriesList, ids
-- separated by commas) from fromDate to toDate, as the calculation stored them, else the day's paid
-- minutes less overtime at the working rule's normal rate. A page (PageIndex from 1), then the count.
CREATE PROCEDURE Employee_SagePayrollDetails(UserIdRef INT, PageIndex INT, PageRecord VARCHAR(20), SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), fromDate DATE, toDate DATE, Employee VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT, CategoriesList VARCHAR(2000))
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(CAST(PageRecord AS SIGNED), 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    CALL Report_Days(UserIdRef, NULLIF(TRIM(Employee), ''), NULL, CompanyIdRef, DepartmentIdRef, fromDate, toDate);
    DROP TEMPORARY TABLE IF EXISTS tmpPayroll;
    CREATE TEMPORARY TABLE tmpPayroll AS
    SELECT d.EmployeeIDref, d.EmployeeCode, d.EmployeeName, e.PayrollNumber, c.TimeCategoryId, c.CategoryCode, c.CategoryName, c.PayElementNumber,
           SUM(IF(k.EmployeeClockingCategoryID IS NULL, d.PaidMinutes - d.OvertimeMinutes, k.Minutes)) AS Minutes,
           ROUND(SUM(IF(k.EmployeeClockingCategoryID IS NULL, d.PaidMinutes - d.OvertimeMinutes, k.Minutes)) / 60, 2) AS Hours
      FROM tmpTsDays d JOIN Employee e ON e.EmployeeId = d.EmployeeIDref
      LEFT JOIN EmployeeClockingCategories k ON k.EmployeeIDref = d.EmployeeIDref AND k.ShiftDate = d.ShiftDate
      LEFT JOIN WorkingRules w ON w.WorkingRuleID = d.WorkingRuleIDref
      JOIN TimeCategory c ON c.TimeCategoryId = IFNULL(k.TimeCategoryIDref, w.NormalRateTimeCategoryIDref)
     WHERE IFNULL(TRIM(CategoriesList), '') = '' OR FIND_IN_SET(c.TimeCategoryId, REPLACE(CategoriesList, ' ', ''))
     GROUP BY d.EmployeeIDref, c.TimeCategoryId;
    SELECT t.* FROM (SELECT p.*, CASE SortExpression WHEN 'EmployeeName' THEN p.EmployeeName WHEN 'PayrollNumber' THEN p.PayrollNumber
                                  WHEN 'CategoryCode' THEN p.CategoryCode ELSE p.EmployeeCode END AS SortKey FROM tmpPayroll p) t
     ORDER BY IF(UPPER(SortDirection) = 'DESC', NULL, t.SortKey) ASC, IF(UPPER(SortDirection) = 'DESC', t.SortKey, NULL) DESC, t.EmployeeCode, t.CategoryCode
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpPayroll;
END //
DELIMITER ;
