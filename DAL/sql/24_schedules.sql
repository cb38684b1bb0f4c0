-- Shift schedules, schedule patterns and applied patterns (clsShiftSchedulesDAL, clsSchedulePatternsDAL).
-- An employee's shift days are EmployeeShiftSchedules rows; applying or copying a pattern writes them
-- (AppliedPatternIDref set). Days removed from an applied pattern are recorded in AppliedDeletedPatterns
-- and left out by every reader here. XML parameters hold one Package element per row, attributes named
-- as the table columns.

DROP PROCEDURE IF EXISTS ShiftSchedules_InsertUpdate;
DROP PROCEDURE IF EXISTS ShiftSchedules_Delete;
DROP PROCEDURE IF EXISTS ShiftSchedules_SelectShiftSchedules;
DROP PROCEDURE IF EXISTS ShiftSchedules_SelectShiftSchedules_SchedulePlan;
DROP PROCEDURE IF EXISTS ShiftSchedules_SelectShiftSchedules_SchedulePlan_ForEmployeePort;
DROP PROCEDURE IF EXISTS SchedulePlanner_ExportToExcel;
DROP PROCEDURE IF EXISTS SchedulePlanner_ExportToExcel_ForEmployeePortal;
DROP PROCEDURE IF EXISTS EmployeeSchedulePlanner_PublishRota;
DROP PROCEDURE IF EXISTS ShiftSchedules_SelectById;
DROP PROCEDURE IF EXISTS SchedulePatterns_SavePattern;
DROP PROCEDURE IF EXISTS ShiftSchedules_CopyPattern;
DROP PROCEDURE IF EXISTS ShiftSchedules_ApplyPattern;
DROP PROCEDURE IF EXISTS AppliedDeletedPatterns_Insert;
DROP PROCEDURE IF EXISTS ShiftSchedules_SelectWorkingRuleListByDateRangeAndEmployeeId;
DROP PROCEDURE IF EXISTS ShiftSchedules_CheckTimesheetApproval;
DROP PROCEDURE IF EXISTS AppliedPatterns_Validate;
DROP PROCEDURE IF EXISTS SchedulePatterns_SelectCustomRecords;
DROP PROCEDURE IF EXISTS SchedulePatternSelectByDateRange_PagingData;
DROP PROCEDURE IF EXISTS ScheduledPatternSelectByEmployeeIDAndDateRange_PagingData;
DROP PROCEDURE IF EXISTS AppliedPatternsSelectByEmployeeIDAndDateRange_PagingData;
DROP PROCEDURE IF EXISTS AppliedPattern_Delete;
DROP PROCEDURE IF EXISTS SchedulePatterns_Delete;
DROP PROCEDURE IF EXISTS AppliedPatterns_Delete;
DROP PROCEDURE IF EXISTS GetEffectiveDaysForSchedule;
DROP PROCEDURE IF EXISTS GetEffectiveDaysByShiftScheduleID;
DROP PROCEDURE IF EXISTS GetEffectiveDaysAndShiftForCopyPattern;
DROP PROCEDURE IF EXISTS GetShiftExpectedTime;
DROP PROCEDURE IF EXISTS ShiftSchedules_ApplyPatternValidation;
DROP PROCEDURE IF EXISTS ShiftSchedules_Planner;
DROP PROCEDURE IF EXISTS ShiftSchedules_LayDays;

-- Each employee's shift days with the expected start and end on that date (an end at or before the
-- start is on the next day); removed days of applied patterns are left out.
CREATE OR REPLACE VIEW vEmployeeShiftDays AS
SELECT e.EmployeeShiftScheduleID, e.EmployeeIDref, e.ShiftDate, e.AppliedPatternIDref, e.IsPublished,
       s.ShiftScheduleID, s.WorkingRuleIDref, s.Role, s.IsSplitShift, s.IsIgnoreBreakRule, s.NoOfBreaks, s.IsMainShift, s.DisplayColor,
       TIMESTAMP(e.ShiftDate, TIME(s.StartTime)) AS ExpectedStartTime,
       TIMESTAMP(e.ShiftDate, TIME(s.StartTime)) + INTERVAL IF(TIMESTAMPDIFF(MINUTE, s.StartTime, s.EndTime) <= 0,
           TIMESTAMPDIFF(MINUTE, s.StartTime, s.EndTime) + 1440, TIMESTAMPDIFF(MINUTE, s.StartTime, s.EndTime)) MINUTE AS ExpectedEndTime,
       IF(s.IsSplitShift = 1, TIMESTAMP(e.ShiftDate, TIME(s.StartTime2)), NULL) AS ExpectedStartTime2,
       IF(s.IsSplitShift = 1, TIMESTAMP(e.ShiftDate, TIME(s.StartTime2)) + INTERVAL IF(TIMESTAMPDIFF(MINUTE, s.StartTime2, s.EndTime2) <= 0,
           TIMESTAMPDIFF(MINUTE, s.StartTime2, s.EndTime2) + 1440, TIMESTAMPDIFF(MINUTE, s.StartTime2, s.EndTime2)) MINUTE, NULL) AS ExpectedEndTime2,
       s.Role2
  FROM EmployeeShiftSchedules e JOIN ShiftSchedules s ON s.ShiftScheduleID = e.ShiftScheduleIDref
 WHERE e.AppliedPatternIDref IS NULL
    OR NOT EXISTS (SELECT 1 FROM AppliedDeletedPatterns d WHERE d.EmployeeIdref = e.EmployeeIDref AND d.ShiftDate = e.ShiftDate
                     AND (d.AppliedShiftScheduleIDref IS NULL OR d.AppliedShiftScheduleIDref = e.ShiftScheduleIDref));

DELIMITER //

-- A shift with the same working rule, times of day and roles is updated (breaks and overtime targets
-- replaced); otherwise one is added. Each XMLEmployeeDetail row (EmployeeIDref, optional ShiftDate,
-- default the date of StartTime) gives the employee that shift on that day. Returns the shift id.
CREATE PROCEDURE ShiftSchedules_InsertUpdate(WorkingRuleIDref INT, StartTime DATETIME, EndTime DATETIME, Role INT,
    IsSplitShift TINYINT(1), IsIgnoreBreakRule TINYINT(1), NoOfBreaks INT, StartTime2 DATETIME, EndTime2 DATETIME, Role2 INT,
    IsMainShift TINYINT(1), CreatedBy INT, CreatedDate DATETIME, XMLDailyOverTimeTargets LONGTEXT,
    XMLShiftScheduleBreaks LONGTEXT, XMLEmployeeDetail LONGTEXT, DisplayColor VARCHAR(20))
BEGIN
    DECLARE sid INT;
    DECLARE i INT DEFAULT 1;
    DECLARE n INT;
    DECLARE emp INT;
    DECLARE d DATE;
    SET WorkingRuleIDref = NULLIF(WorkingRuleIDref, 0), IsSplitShift = IFNULL(IsSplitShift, 0);
    SELECT s.ShiftScheduleID INTO sid FROM ShiftSchedules s
     WHERE s.WorkingRuleIDref <=> WorkingRuleIDref AND TIME(s.StartTime) <=> TIME(StartTime) AND TIME(s.EndTime) <=> TIME(EndTime)
       AND s.Role <=> Role AND s.IsSplitShift = IsSplitShift
       AND (IsSplitShift = 0 OR (TIME(s.StartTime2) <=> TIME(StartTime2) AND TIME(s.EndTime2) <=> TIME(EndTime2) AND s.Role2 <=> Role2))
     ORDER BY s.ShiftScheduleID LIMIT 1;
    IF sid IS NULL THEN
        INSERT INTO ShiftSchedules (WorkingRuleIDref, StartTime, EndTime, Role, IsSplitShift, StartTime2, EndTime2, Role2,
            IsIgnoreBreakRule, NoOfBreaks, IsMainShift, DisplayColor, CreatedBy, CreatedDate)
        VALUES (WorkingRuleIDref, StartTime, EndTime, Role, IsSplitShift, IF(IsSplitShift = 1, StartTime2, NULL), IF(IsSplitShift = 1, EndTime2, NULL),
            IF(IsSplitShift = 1, Role2, NULL), IFNULL(IsIgnoreBreakRule, 0), NoOfBreaks, IFNULL(IsMainShift, 0), DisplayColor, CreatedBy, CreatedDate);
        SET sid = LAST_INSERT_ID();
    ELSE
        UPDATE ShiftSchedules s SET s.IsIgnoreBreakRule = IFNULL(IsIgnoreBreakRule, 0), s.NoOfBreaks = NoOfBreaks,
               s.IsMainShift = IFNULL(IsMainShift, 0), s.DisplayColor = DisplayColor, s.ModifiedBy = CreatedBy, s.ModifiedDate = CreatedDate
         WHERE s.ShiftScheduleID = sid;
        DELETE FROM ShiftScheduleBreaks WHERE ShiftScheduleIDref = sid;
        DELETE FROM ShiftScheduleOverTimeTargets WHERE ShiftScheduleIDref = sid;
    END IF;
    SET n = ExtractValue(IFNULL(XMLShiftScheduleBreaks, ''), 'count(//Package)');
    WHILE i <= n DO
        INSERT INTO ShiftScheduleBreaks (ShiftScheduleIDref, BreakNo, BreakStartTime, BreakEndTime, BreakMinutes, IsPaid)
        VALUES (sid, IFNULL(NULLIF(ExtractValue(XMLShiftScheduleBreaks, '//Package[$i]/@BreakNo'), ''), i),
            fn_ParseDate(ExtractValue(XMLShiftScheduleBreaks, '//Package[$i]/@BreakStartTime')),
            fn_ParseDate(ExtractValue(XMLShiftScheduleBreaks, '//Package[$i]/@BreakEndTime')),
            NULLIF(ExtractValue(XMLShiftScheduleBreaks, '//Package[$i]/@BreakMinutes'), ''),
            ExtractValue(XMLShiftScheduleBreaks, '//Package[$i]/@IsPaid') IN ('true', '1'));
        SET i = i + 1;
    END WHILE;
    SET i = 1, n = ExtractValue(IFNULL(XMLDailyOverTimeTargets, ''), 'count(//Package)');
    WHILE i <= n DO
        INSERT INTO ShiftScheduleOverTimeTargets (ShiftScheduleIDref, TargetNo, TargetMinutes, TimeCategoryIDref)
        VALUES (sid, IFNULL(NULLIF(ExtractValue(XMLDailyOverTimeTargets, '//Package[$i]/@TargetNo'), ''), i),
            NULLIF(ExtractValue(XMLDailyOverTimeTargets, '//Package[$i]/@TargetMinutes'), ''),
            NULLIF(NULLIF(ExtractValue(XMLDailyOverTimeTargets, '//Package[$i]/@TimeCategoryIDref'), ''), '0'));
        SET i = i + 1;
    END WHILE;
    SET i = 1, n = ExtractValue(IFNULL(XMLEmployeeDetail, ''), 'count(//Package)');
    WHILE i <= n DO
        SET emp = NULLIF(ExtractValue(XMLEmployeeDetail, '//Package[$i]/@EmployeeIDref'), ''),
            d = IFNULL(DATE(fn_ParseDate(ExtractValue(XMLEmployeeDetail, '//Package[$i]/@ShiftDate'))), DATE(StartTime));
        IF emp IS NOT NULL AND NOT EXISTS (SELECT 1 FROM EmployeeShiftSchedules e WHERE e.ShiftScheduleIDref = sid AND e.EmployeeIDref = emp AND e.ShiftDate = d) THEN
            INSERT INTO EmployeeShiftSchedules (ShiftScheduleIDref, EmployeeIDref, ShiftDate, CreatedBy, CreatedDate)
            VALUES (sid, emp, d, CreatedBy, CreatedDate);
        END IF;
        SET i = i + 1;
    END WHILE;
    SELECT sid AS ShiftScheduleID;
END //

-- Refused (error 1451, SqlException 547 in the DAL) while a schedule pattern uses the shift.
CREATE PROCEDURE ShiftSchedules_Delete(ShiftScheduleID INT)
BEGIN
    DELETE FROM ShiftSchedules WHERE ShiftSchedules.ShiftScheduleID = ShiftScheduleID;
END //

-- The planner: one page of employees (filtered by the user's companies and departments, company,
-- department, working rules list, status list, name search, employee and publication), their count,
-- then their shift days between FromDate and ToDate. With IsExport the shift days are one flat table.
CREATE PROCEDURE ShiftSchedules_Planner(FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT, SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), UserIdRef INT, CompanyIdRef INT, DepartmentIdRef INT, WorkingRulesList TEXT, EmployeeStatus VARCHAR(200),
    Employee VARCHAR(200), EmployeeID INT, PublishedOnly TINYINT(1), IsExport TINYINT(1))
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(NULLIF(PageRecord, 0), 10);
    DROP TEMPORARY TABLE IF EXISTS tmpPlanEmp;
    CREATE TEMPORARY TABLE tmpPlanEmp AS
    SELECT ROW_NUMBER() OVER (ORDER BY
              CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL WHEN SortExpression = 'EmployeeName' THEN CONCAT(m.FirstName, ' ', m.LastName)
                   WHEN SortExpression = 'LastName' THEN m.LastName ELSE m.EmployeeCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL WHEN SortExpression = 'EmployeeName' THEN CONCAT(m.FirstName, ' ', m.LastName)
                   WHEN SortExpression = 'LastName' THEN m.LastName ELSE m.EmployeeCode END DESC, m.EmployeeId) AS RowNo,
           m.EmployeeId, m.EmployeeCode, m.FirstName, m.LastName, CONCAT(m.FirstName, ' ', m.LastName) AS EmployeeName,
           m.CompanyIdRef, m.DepartmentIdRef, m.EmployeeStatus
      FROM Employee m
     WHERE (CompanyIdRef IS NULL OR m.CompanyIdRef = CompanyIdRef)
       AND (DepartmentIdRef IS NULL OR m.DepartmentIdRef = DepartmentIdRef)
       AND (IFNULL(EmployeeStatus, '') = '' OR FIND_IN_SET(m.EmployeeStatus, EmployeeStatus))
       AND (IFNULL(WorkingRulesList, '') = '' OR EXISTS (SELECT 1 FROM EmployeeWorkingRules w WHERE w.EmployeeIDref = m.EmployeeId
            AND w.IsActive = 1 AND FIND_IN_SET(w.WorkingRuleIDref, WorkingRulesList)
            AND IFNULL(w.StartDate, ToDate) <= IFNULL(ToDate, '9999-12-31') AND IFNULL(w.EndDate, FromDate) >= IFNULL(FromDate, '1000-01-01')))
       AND (Employee IS NULL OR m.EmployeeCode LIKE CONCAT('%', Employee, '%') OR CONCAT(m.FirstName, ' ', m.LastName) LIKE CONCAT('%', Employee, '%'))
       AND (IFNULL(EmployeeID, 0) = 0 OR m.EmployeeId = EmployeeID)
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserCompany u WHERE u.UserIdRef = UserIdRef)
            OR m.CompanyIdRef IN (SELECT u.CompanyIdRef FROM UserCompany u WHERE u.UserIdRef = UserIdRef))
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserDepartment u WHERE u.UserIdRef = UserIdRef)
            OR m.DepartmentIdRef IN (SELECT u.DepartmentIdRef FROM UserDepartment u WHERE u.UserIdRef = UserIdRef));
    DROP TEMPORARY TABLE IF EXISTS tmpPlanPage;
    CREATE TEMPORARY TABLE tmpPlanPage AS
    SELECT * FROM tmpPlanEmp WHERE RowNo > skipRows AND RowNo <= skipRows + IFNULL(NULLIF(PageRecord, 0), 10);
    IF IFNULL(IsExport, 0) = 0 THEN
        SELECT * FROM tmpPlanPage ORDER BY RowNo;
        SELECT COUNT(*) AS TotalRecords FROM tmpPlanEmp;
    END IF;
    SELECT p.EmployeeId AS EmployeeIDref, p.EmployeeCode, p.EmployeeName, v.ShiftDate, v.EmployeeShiftScheduleID, v.ShiftScheduleID,
           v.ExpectedStartTime AS StartTime, v.ExpectedEndTime AS EndTime, v.IsSplitShift, v.ExpectedStartTime2 AS StartTime2,
           v.ExpectedEndTime2 AS EndTime2, v.Role, r.RoleName, v.Role2, v.WorkingRuleIDref, w.WorkingRuleName, v.IsMainShift,
           v.DisplayColor, v.AppliedPatternIDref, v.IsPublished
      FROM tmpPlanPage p JOIN vEmployeeShiftDays v ON v.EmployeeIDref = p.EmployeeId
      LEFT JOIN Role r ON r.RoleId = v.Role LEFT JOIN WorkingRules w ON w.WorkingRuleID = v.WorkingRuleIDref
     WHERE (FromDate IS NULL OR v.ShiftDate >= DATE(FromDate)) AND (ToDate IS NULL OR v.ShiftDate <= DATE(ToDate))
       AND (IFNULL(WorkingRulesList, '') = '' OR FIND_IN_SET(v.WorkingRuleIDref, WorkingRulesList) OR v.WorkingRuleIDref IS NULL)
       AND (IFNULL(PublishedOnly, 0) = 0 OR v.IsPublished = 1)
     ORDER BY p.RowNo, v.ShiftDate, v.ExpectedStartTime;
    IF IsExport = 1 THEN
        SELECT COUNT(*) AS TotalRecords FROM tmpPlanEmp;
    END IF;
    DROP TEMPORARY TABLE tmpPlanPage;
    DROP TEMPORARY TABLE tmpPlanEmp;
END //

CREATE PROCEDURE ShiftSchedules_SelectShiftSchedules(FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT,
    SortExpression VARCHAR(100), SortDirection VARCHAR(10), UserIdRef INT, CompanyIdRef INT, DepartmentIdRef INT,
    WorkingRulesList TEXT, EmployeeStatus VARCHAR(200))
BEGIN
    CALL ShiftSchedules_Planner(FromDate, ToDate, PageIndex, PageRecord, SortExpression, SortDirection, UserIdRef, CompanyIdRef,
        DepartmentIdRef, WorkingRulesList, EmployeeStatus, NULL, NULL, 0, 0);
END //

CREATE PROCEDURE ShiftSchedules_SelectShiftSchedules_SchedulePlan(FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT,
    SortExpression VARCHAR(100), SortDirection VARCHAR(10), UserIdRef INT, Employee VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT,
    WorkingRulesList TEXT, EmployeeStatus VARCHAR(200))
BEGIN
    CALL ShiftSchedules_Planner(FromDate, ToDate, PageIndex, PageRecord, SortExpression, SortDirection, UserIdRef, CompanyIdRef,
        DepartmentIdRef, WorkingRulesList, EmployeeStatus, Employee, NULL, 0, 0);
END //

-- ShiftSchedules_SelectShiftSchedules_SchedulePlan_ForEmployeePortal, cut to MariaDB's 64-character
-- limit for names as the data library stand-in cuts the name it calls: the employee's published days.
CREATE PROCEDURE ShiftSchedules_SelectShiftSchedules_SchedulePlan_ForEmployeePort(FromDate DATETIME, ToDate DATETIME, PageIndex INT,
    PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10), UserIdRef INT, Employee VARCHAR(200), CompanyIdRef INT,
    DepartmentIdRef INT, WorkingRulesList TEXT, EmployeeStatus VARCHAR(200), EmployeeID VARCHAR(20))
BEGIN
    CALL ShiftSchedules_Planner(FromDate, ToDate, PageIndex, PageRecord, SortExpression, SortDirection, UserIdRef, CompanyIdRef,
        DepartmentIdRef, WorkingRulesList, EmployeeStatus, Employee, EmployeeID, 1, 0);
END //

-- Export: the page's shift days as one flat table, then the employee count.
CREATE PROCEDURE SchedulePlanner_ExportToExcel(FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT,
    SortExpression VARCHAR(100), SortDirection VARCHAR(10), UserIdRef INT, CompanyIdRef INT, DepartmentIdRef INT,
    WorkingRulesList TEXT, EmployeeStatus VARCHAR(200))
BEGIN
    CALL ShiftSchedules_Planner(FromDate, ToDate, PageIndex, PageRecord, SortExpression, SortDirection, UserIdRef, CompanyIdRef,
        DepartmentIdRef, WorkingRulesList, EmployeeStatus, NULL, NULL, 0, 1);
END //

CREATE PROCEDURE SchedulePlanner_ExportToExcel_ForEmployeePortal(FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT,
    SortExpression VARCHAR(100), SortDirection VARCHAR(10), UserIdRef INT, CompanyIdRef INT, DepartmentIdRef INT,
    WorkingRulesList TEXT, EmployeeStatus VARCHAR(200), EmployeeIDreff VARCHAR(20))
BEGIN
    CALL ShiftSchedules_Planner(FromDate, ToDate, PageIndex, PageRecord, SortExpression, SortDirection, UserIdRef, CompanyIdRef,
        DepartmentIdRef, WorkingRulesList, EmployeeStatus, NULL, EmployeeIDreff, 1, 1);
END //

-- Publishes the shift days from FromDate to ToDate of the employee given (all when 0) under the listed
-- working rules; returns each employee whose rota was published and how many days.
CREATE PROCEDURE EmployeeSchedulePlanner_PublishRota(FromDate DATETIME, ToDate DATETIME, WorkingRulesList TEXT, EmployeeId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpPublish;
    CREATE TEMPORARY TABLE tmpPublish AS
    SELECT v.EmployeeShiftScheduleID, v.EmployeeIDref FROM vEmployeeShiftDays v
     WHERE v.IsPublished = 0 AND v.ShiftDate BETWEEN DATE(FromDate) AND DATE(ToDate)
       AND (IFNULL(EmployeeId, 0) = 0 OR v.EmployeeIDref = EmployeeId)
       AND (IFNULL(WorkingRulesList, '') = '' OR FIND_IN_SET(v.WorkingRuleIDref, WorkingRulesList));
    UPDATE EmployeeShiftSchedules e JOIN tmpPublish t ON t.EmployeeShiftScheduleID = e.EmployeeShiftScheduleID
       SET e.IsPublished = 1, e.ModifiedDate = NOW();
    SELECT m.EmployeeId, m.EmployeeCode, m.FirstName, m.LastName, m.Email, COUNT(*) AS PublishedShifts
      FROM tmpPublish t JOIN Employee m ON m.EmployeeId = t.EmployeeIDref
     GROUP BY m.EmployeeId, m.EmployeeCode, m.FirstName, m.LastName, m.Email ORDER BY m.EmployeeCode;
    DROP TEMPORARY TABLE tmpPublish;
END //

-- The shift, its breaks, its overtime targets and the employees' days on it.
CREATE PROCEDURE ShiftSchedules_SelectById(ShiftScheduleID INT)
BEGIN
    SELECT s.ShiftScheduleID, s.WorkingRuleIDref, w.WorkingRuleName, s.StartTime, s.EndTime, s.Role, r.RoleName, s.IsSplitShift,
           s.StartTime2, s.EndTime2, s.Role2, s.IsIgnoreBreakRule, s.NoOfBreaks, s.IsMainShift, s.DisplayColor,
           s.CreatedBy, s.CreatedDate, s.ModifiedBy, s.ModifiedDate
      FROM ShiftSchedules s LEFT JOIN WorkingRules w ON w.WorkingRuleID = s.WorkingRuleIDref LEFT JOIN Role r ON r.RoleId = s.Role
     WHERE s.ShiftScheduleID = ShiftScheduleID;
    SELECT b.ShiftScheduleBreakID, b.ShiftScheduleIDref, b.BreakNo, b.BreakStartTime, b.BreakEndTime, b.BreakMinutes, b.IsPaid
      FROM ShiftScheduleBreaks b WHERE b.ShiftScheduleIDref = ShiftScheduleID ORDER BY b.BreakNo;
    SELECT t.ShiftScheduleOverTimeTargetID, t.ShiftScheduleIDref, t.TargetNo, t.TargetMinutes, t.TimeCategoryIDref
      FROM ShiftScheduleOverTimeTargets t WHERE t.ShiftScheduleIDref = ShiftScheduleID ORDER BY t.TargetNo;
    SELECT v.EmployeeShiftScheduleID, v.EmployeeIDref, m.EmployeeCode, CONCAT(m.FirstName, ' ', m.LastName) AS EmployeeName,
           v.ShiftDate, v.AppliedPatternIDref, v.IsPublished
      FROM vEmployeeShiftDays v JOIN Employee m ON m.EmployeeId = v.EmployeeIDref
     WHERE v.ShiftScheduleID = ShiftScheduleID ORDER BY v.ShiftDate, m.EmployeeCode;
END //

-- Saves a pattern (adds it when SchedulePatternID is 0) from the employee's shift days between its
-- start and end: day n of the pattern is PatternStartDate + n. Returns the pattern id.
CREATE PROCEDURE SchedulePatterns_SavePattern(SchedulePatternID INT, EmployeeIDref INT, PatternStartDate DATE, PatternEndDate DATE,
    PatternName VARCHAR(200), IsActive TINYINT(1))
BEGIN
    DECLARE pid INT DEFAULT NULLIF(SchedulePatternID, 0);
    IF pid IS NULL THEN
        INSERT INTO SchedulePatterns (PatternName, EmployeeIDref, PatternStartDate, PatternEndDate, IsActive, CreatedDate)
        VALUES (PatternName, NULLIF(EmployeeIDref, 0), PatternStartDate, PatternEndDate, IFNULL(IsActive, 1), NOW());
        SET pid = LAST_INSERT_ID();
    ELSE
        UPDATE SchedulePatterns p SET p.PatternName = PatternName, p.EmployeeIDref = NULLIF(EmployeeIDref, 0),
               p.PatternStartDate = PatternStartDate, p.PatternEndDate = PatternEndDate, p.IsActive = IFNULL(IsActive, p.IsActive), p.ModifiedDate = NOW()
         WHERE p.SchedulePatternID = pid;
        DELETE FROM SchedulePatternDetails WHERE SchedulePatternIDref = pid;
    END IF;
    INSERT INTO SchedulePatternDetails (SchedulePatternIDref, DayNo, ShiftScheduleIDref)
    SELECT pid, DATEDIFF(v.ShiftDate, PatternStartDate), v.ShiftScheduleID FROM vEmployeeShiftDays v
     WHERE v.EmployeeIDref = EmployeeIDref AND v.ShiftDate BETWEEN PatternStartDate AND PatternEndDate
     ORDER BY v.ShiftDate, v.ExpectedStartTime;
    SELECT pid;
END //

-- Writes the applied pattern's shift days: tmpLayDays (DayNo, ShiftScheduleID) repeated every cycleDays
-- days from fromDate to toDate (open-ended: one year on), and the day-wise overtime targets sent.
CREATE PROCEDURE ShiftSchedules_LayDays(appliedId INT, emp INT, fromDate DATE, toDate DATE, cycleDays INT, xmlTargets LONGTEXT,
    CreatedBy INT, CreatedDate DATETIME)
BEGIN
    DECLARE d DATE DEFAULT fromDate;
    DECLARE lastDay DATE DEFAULT IFNULL(toDate, fromDate + INTERVAL 1 YEAR - INTERVAL 1 DAY);
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(IFNULL(xmlTargets, ''), 'count(//Package)');
    DECLARE sd DATE;
    WHILE cycleDays > 0 AND d <= lastDay DO
        INSERT INTO EmployeeShiftSchedules (ShiftScheduleIDref, EmployeeIDref, ShiftDate, AppliedPatternIDref, CreatedBy, CreatedDate)
        SELECT t.ShiftScheduleID, emp, d, appliedId, CreatedBy, CreatedDate FROM tmpLayDays t
         WHERE t.DayNo = DATEDIFF(d, fromDate) MOD cycleDays;
        SET d = d + INTERVAL 1 DAY;
    END WHILE;
    WHILE i <= n DO
        SET sd = DATE(fn_ParseDate(ExtractValue(xmlTargets, '//Package[$i]/@ShiftDate')));
        INSERT INTO ShiftDayWiseOvertimeTargets (EmployeeShiftScheduleIDref, EmployeeIDref, ShiftDate, TargetNo, TargetMinutes, TimeCategoryIDref)
        VALUES ((SELECT MIN(e.EmployeeShiftScheduleID) FROM EmployeeShiftSchedules e WHERE e.AppliedPatternIDref = appliedId AND e.ShiftDate = sd),
            emp, sd, IFNULL(NULLIF(ExtractValue(xmlTargets, '//Package[$i]/@TargetNo'), ''), 1),
            NULLIF(ExtractValue(xmlTargets, '//Package[$i]/@TargetMinutes'), ''),
            NULLIF(NULLIF(ExtractValue(xmlTargets, '//Package[$i]/@TimeCategoryIDref'), ''), '0'));
        SET i = i + 1;
    END WHILE;
END //

-- Gives EmployeeIDref the shifts that CopiedFromEmployeeIdRef works from CopiedStartDate to
-- CopiedEndDate, repeated from PatternStartDate to PatternEndDate. Returns the applied pattern id.
CREATE PROCEDURE ShiftSchedules_CopyPattern(CopiedFromEmployeeIdRef INT, CopiedStartDate DATE, WorkingRuleIDref INT, CopiedEndDate DATE,
    EmployeeIDref INT, PatternStartDate DATE, PatternEndDate DATE, XMLShiftDayWiseOvertimeTargets LONGTEXT, CreatedBy INT, CreatedDate DATETIME)
BEGIN
    DECLARE aid INT;
    INSERT INTO AppliedPatterns (AppliedToEmployeeIDref, AppliedFromDate, AppliedToDate, WorkingRuleIDref, CopiedFromEmployeeIdRef,
        CopiedStartDate, CopiedEndDate, CreatedBy, CreatedDate)
    VALUES (EmployeeIDref, PatternStartDate, PatternEndDate, NULLIF(WorkingRuleIDref, 0), CopiedFromEmployeeIdRef,
        CopiedStartDate, CopiedEndDate, CreatedBy, CreatedDate);
    SET aid = LAST_INSERT_ID();
    DROP TEMPORARY TABLE IF EXISTS tmpLayDays;
    CREATE TEMPORARY TABLE tmpLayDays AS
    SELECT DATEDIFF(v.ShiftDate, CopiedStartDate) AS DayNo, v.ShiftScheduleID FROM vEmployeeShiftDays v
     WHERE v.EmployeeIDref = CopiedFromEmployeeIdRef AND v.ShiftDate BETWEEN CopiedStartDate AND CopiedEndDate;
    CALL ShiftSchedules_LayDays(aid, EmployeeIDref, PatternStartDate, PatternEndDate, DATEDIFF(CopiedEndDate, CopiedStartDate) + 1,
        XMLShiftDayWiseOvertimeTargets, CreatedBy, CreatedDate);
    DROP TEMPORARY TABLE tmpLayDays;
    SELECT aid;
END //

-- Applies a saved pattern (its days repeated) to the employee. Returns the applied pattern id.
CREATE PROCEDURE ShiftSchedules_ApplyPattern(SchedulePatternIDref INT, EmployeeIDref INT, PatternStartDate DATE, PatternEndDate DATE,
    WorkingRuleIDref INT, IsActive TINYINT(1), XMLShiftDayWiseOvertimeTargets LONGTEXT, CreatedBy INT, CreatedDate DATETIME)
BEGIN
    DECLARE aid INT;
    DECLARE cycleDays INT DEFAULT (SELECT DATEDIFF(p.PatternEndDate, p.PatternStartDate) + 1 FROM SchedulePatterns p WHERE p.SchedulePatternID = SchedulePatternIDref);
    INSERT INTO AppliedPatterns (SchedulePatternIdref, AppliedToEmployeeIDref, AppliedFromDate, AppliedToDate, WorkingRuleIDref, IsActive, CreatedBy, CreatedDate)
    VALUES (SchedulePatternIDref, EmployeeIDref, PatternStartDate, PatternEndDate, NULLIF(WorkingRuleIDref, 0), IFNULL(IsActive, 1), CreatedBy, CreatedDate);
    SET aid = LAST_INSERT_ID();
    DROP TEMPORARY TABLE IF EXISTS tmpLayDays;
    CREATE TEMPORARY TABLE tmpLayDays AS
    SELECT d.DayNo, d.ShiftScheduleIDref AS ShiftScheduleID FROM SchedulePatternDetails d WHERE d.SchedulePatternIDref = SchedulePatternIDref;
    CALL ShiftSchedules_LayDays(aid, EmployeeIDref, PatternStartDate, PatternEndDate, cycleDays, XMLShiftDayWiseOvertimeTargets, CreatedBy, CreatedDate);
    DROP TEMPORARY TABLE tmpLayDays;
    SELECT aid;
END //

-- Records one day removed from an applied pattern (the shift day stays stored, readers skip it).
CREATE PROCEDURE AppliedDeletedPatterns_Insert(AppliedShiftScheduleIDref INT, EmployeeIdref INT, ShiftDate DATE, CreatedBy INT, CreatedDate DATETIME)
BEGIN
    INSERT INTO AppliedDeletedPatterns (AppliedShiftScheduleIDref, EmployeeIdref, ShiftDate, CreatedBy, CreatedDate)
    VALUES (NULLIF(AppliedShiftScheduleIDref, 0), EmployeeIdref, ShiftDate, CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE ShiftSchedules_SelectWorkingRuleListByDateRangeAndEmployeeId(EmployeeIdref INT, StartDate DATE, EndDate DATE)
BEGIN
    SELECT w.EmployeeWorkingRuleID, w.WorkingRuleIDref, r.WorkingRuleName, w.StartDate, w.EndDate
      FROM EmployeeWorkingRules w JOIN WorkingRules r ON r.WorkingRuleID = w.WorkingRuleIDref
     WHERE w.EmployeeIDref = EmployeeIdref AND w.IsActive = 1
       AND (EndDate IS NULL OR IFNULL(w.StartDate, EndDate) <= EndDate) AND IFNULL(DATE(w.EndDate), StartDate) >= StartDate
     ORDER BY w.StartDate;
END //

-- 1 when an approved timesheet of the employee overlaps the range.
CREATE PROCEDURE ShiftSchedules_CheckTimesheetApproval(EmployeeIdref INT, PatternStartDate DATE, PatternEndDate DATE)
BEGIN
    SELECT EXISTS (SELECT 1 FROM EmployeeTimeSheet t WHERE t.EmployeeIDref = EmployeeIdref AND t.IsApproved = 1
                    AND t.PeriodEndDate >= PatternStartDate AND (PatternEndDate IS NULL OR t.PeriodStartDate <= PatternEndDate)) AS IsApproved;
END //

-- The employee's active applied patterns (of the pattern given) overlapping the range; none = valid.
CREATE PROCEDURE AppliedPatterns_Validate(AppliedToEmployeeIDref INT, AppliedFromDate DATE, AppliedToDate DATE, SchedulePatternIdref INT)
BEGIN
    SELECT a.AppliedPatternID, a.SchedulePatternIdref, a.AppliedFromDate, a.AppliedToDate
      FROM AppliedPatterns a
     WHERE a.AppliedToEmployeeIDref = AppliedToEmployeeIDref AND a.IsActive = 1
       AND (IFNULL(SchedulePatternIdref, 0) = 0 OR a.SchedulePatternIdref = SchedulePatternIdref)
       AND IFNULL(a.AppliedToDate, AppliedFromDate) >= AppliedFromDate AND (AppliedToDate IS NULL OR a.AppliedFromDate <= AppliedToDate);
END //

CREATE PROCEDURE SchedulePatterns_SelectCustomRecords(SchedulePatternID INT, PatternName VARCHAR(200), EmployeeIDref INT)
BEGIN
    SELECT p.SchedulePatternID, p.PatternName, p.EmployeeIDref, CONCAT(m.FirstName, ' ', m.LastName) AS EmployeeName,
           p.PatternStartDate, p.PatternEndDate, DATEDIFF(p.PatternEndDate, p.PatternStartDate) + 1 AS NoOfDays, p.IsActive,
           p.CreatedBy, p.CreatedDate, p.ModifiedBy, p.ModifiedDate
      FROM SchedulePatterns p LEFT JOIN Employee m ON m.EmployeeId = p.EmployeeIDref
     WHERE (SchedulePatternID IS NULL OR p.SchedulePatternID = SchedulePatternID)
       AND (PatternName IS NULL OR p.PatternName LIKE CONCAT('%', PatternName, '%'))
       AND (EmployeeIDref IS NULL OR p.EmployeeIDref = EmployeeIDref)
     ORDER BY p.PatternName;
END //

-- Patterns (of the employee, when one is given) whose dates overlap StartDate..EndDate; a page, then the count.
CREATE PROCEDURE SchedulePatternSelectByDateRange_PagingData(PageIndex INT, PageRecord VARCHAR(20), SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), StartDate DATETIME, EndDate DATETIME)
BEGIN
    CALL ScheduledPatternSelectByEmployeeIDAndDateRange_PagingData(PageIndex, PageRecord, SortExpression, SortDirection, NULL, StartDate, EndDate);
END //

CREATE PROCEDURE ScheduledPatternSelectByEmployeeIDAndDateRange_PagingData(PageIndex INT, PageRecord VARCHAR(20), SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), EmployeeId INT, StartDate DATETIME, EndDate DATETIME)
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(CAST(PageRecord AS SIGNED), 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    DROP TEMPORARY TABLE IF EXISTS tmpPattern;
    CREATE TEMPORARY TABLE tmpPattern AS
    SELECT p.SchedulePatternID, p.PatternName, p.EmployeeIDref, CONCAT(m.FirstName, ' ', m.LastName) AS EmployeeName,
           p.PatternStartDate, p.PatternEndDate, DATEDIFF(p.PatternEndDate, p.PatternStartDate) + 1 AS NoOfDays, p.IsActive
      FROM SchedulePatterns p LEFT JOIN Employee m ON m.EmployeeId = p.EmployeeIDref
     WHERE (IFNULL(EmployeeId, 0) = 0 OR p.EmployeeIDref = EmployeeId)
       AND (StartDate IS NULL OR p.PatternEndDate >= DATE(StartDate)) AND (EndDate IS NULL OR p.PatternStartDate <= DATE(EndDate));
    SELECT * FROM tmpPattern t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL WHEN SortExpression = 'PatternStartDate' THEN DATE_FORMAT(t.PatternStartDate, '%Y%m%d')
                   WHEN SortExpression = 'PatternEndDate' THEN DATE_FORMAT(t.PatternEndDate, '%Y%m%d') WHEN SortExpression = 'EmployeeName' THEN t.EmployeeName
                   ELSE t.PatternName END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL WHEN SortExpression = 'PatternStartDate' THEN DATE_FORMAT(t.PatternStartDate, '%Y%m%d')
                   WHEN SortExpression = 'PatternEndDate' THEN DATE_FORMAT(t.PatternEndDate, '%Y%m%d') WHEN SortExpression = 'EmployeeName' THEN t.EmployeeName
                   ELSE t.PatternName END DESC
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpPattern;
    DROP TEMPORARY TABLE tmpPattern;
END //

-- The employee's applied and copied patterns overlapping the range; a page, then the count.
CREATE PROCEDURE AppliedPatternsSelectByEmployeeIDAndDateRange_PagingData(PageIndex INT, PageRecord VARCHAR(20), SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), EmployeeId INT, StartDate DATETIME, EndDate DATETIME)
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(CAST(PageRecord AS SIGNED), 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    DROP TEMPORARY TABLE IF EXISTS tmpApplied;
    CREATE TEMPORARY TABLE tmpApplied AS
    SELECT a.AppliedPatternID, a.SchedulePatternIdref, IFNULL(p.PatternName, CONCAT('Copied from ', c.FirstName, ' ', c.LastName)) AS PatternName,
           a.AppliedToEmployeeIDref, a.AppliedFromDate, a.AppliedToDate, a.WorkingRuleIDref, w.WorkingRuleName,
           a.CopiedFromEmployeeIdRef, a.CopiedStartDate, a.CopiedEndDate, a.IsActive
      FROM AppliedPatterns a LEFT JOIN SchedulePatterns p ON p.SchedulePatternID = a.SchedulePatternIdref
      LEFT JOIN Employee c ON c.EmployeeId = a.CopiedFromEmployeeIdRef LEFT JOIN WorkingRules w ON w.WorkingRuleID = a.WorkingRuleIDref
     WHERE (IFNULL(EmployeeId, 0) = 0 OR a.AppliedToEmployeeIDref = EmployeeId)
       AND (StartDate IS NULL OR IFNULL(a.AppliedToDate, DATE(StartDate)) >= DATE(StartDate)) AND (EndDate IS NULL OR a.AppliedFromDate <= DATE(EndDate));
    SELECT * FROM tmpApplied t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL WHEN SortExpression = 'PatternName' THEN t.PatternName
                   WHEN SortExpression = 'AppliedToDate' THEN DATE_FORMAT(t.AppliedToDate, '%Y%m%d') ELSE DATE_FORMAT(t.AppliedFromDate, '%Y%m%d') END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL WHEN SortExpression = 'PatternName' THEN t.PatternName
                   WHEN SortExpression = 'AppliedToDate' THEN DATE_FORMAT(t.AppliedToDate, '%Y%m%d') ELSE DATE_FORMAT(t.AppliedFromDate, '%Y%m%d') END DESC
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpApplied;
    DROP TEMPORARY TABLE tmpApplied;
END //

-- Deletes an applied pattern (as AppliedPattern_Select lists them); the days it laid go with it by
-- cascade. A foreign key refusing the delete would come out as error 1451 (SqlException 547 in the DAL).
CREATE PROCEDURE AppliedPattern_Delete(AppliedpatternID VARCHAR(20))
BEGIN
    DELETE FROM AppliedPatterns WHERE AppliedPatterns.AppliedPatternID = AppliedpatternID;
END //

-- Deletes the employee's saved pattern: 'Deleted', 'InUse' while it is applied, or 'NotFound'.
CREATE PROCEDURE SchedulePatterns_Delete(EmployeeId INT, ScheduledPatternID INT)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM SchedulePatterns p WHERE p.SchedulePatternID = ScheduledPatternID
                    AND (IFNULL(EmployeeId, 0) = 0 OR p.EmployeeIDref = EmployeeId)) THEN
        SELECT 'NotFound';
    ELSEIF EXISTS (SELECT 1 FROM AppliedPatterns a WHERE a.SchedulePatternIdref = ScheduledPatternID) THEN
        SELECT 'InUse';
    ELSE
        DELETE FROM SchedulePatterns WHERE SchedulePatternID = ScheduledPatternID;
        SELECT 'Deleted';
    END IF;
END //

-- Removes a pattern applied to the employee with its shift days: 'Deleted' or 'NotFound'.
CREATE PROCEDURE AppliedPatterns_Delete(EmployeeId INT, applyPatternID INT)
BEGIN
    DELETE FROM AppliedPatterns WHERE AppliedPatternID = applyPatternID AND (IFNULL(EmployeeId, 0) = 0 OR AppliedToEmployeeIDref = EmployeeId);
    SELECT IF(ROW_COUNT() > 0, 'Deleted', 'NotFound');
END //

-- The days from dtStartDate to dtEndDate (open when absent) on which the employee (any when 0) works a
-- shift of the pattern (any when 0), as applied; filtered to one shift when ShiftScheduleId is given.
CREATE PROCEDURE GetEffectiveDaysByShiftScheduleID(ShiftScheduleId INT, dtStartDate DATETIME, dtEndDate DATETIME, SchedulePatternID INT, EmployeeIDRef INT)
BEGIN
    SELECT v.EmployeeShiftScheduleID, v.EmployeeIDref, v.ShiftDate, v.ShiftScheduleID, v.ExpectedStartTime AS StartTime,
           v.ExpectedEndTime AS EndTime, v.Role, v.DisplayColor, v.AppliedPatternIDref, a.SchedulePatternIdref, DAYNAME(v.ShiftDate) AS DayName
      FROM vEmployeeShiftDays v JOIN AppliedPatterns a ON a.AppliedPatternID = v.AppliedPatternIDref
     WHERE (IFNULL(ShiftScheduleId, 0) = 0 OR v.ShiftScheduleID = ShiftScheduleId)
       AND (IFNULL(SchedulePatternID, 0) = 0 OR a.SchedulePatternIdref = SchedulePatternID)
       AND (IFNULL(EmployeeIDRef, 0) = 0 OR v.EmployeeIDref = EmployeeIDRef)
       AND (dtStartDate IS NULL OR v.ShiftDate >= DATE(dtStartDate)) AND (dtEndDate IS NULL OR v.ShiftDate <= DATE(dtEndDate))
     ORDER BY v.EmployeeIDref, v.ShiftDate, v.ExpectedStartTime;
END //

CREATE PROCEDURE GetEffectiveDaysForSchedule(SchedulePatternID INT, dtStartDate DATETIME, dtEndDate DATETIME, EmployeeIDRef INT)
BEGIN
    CALL GetEffectiveDaysByShiftScheduleID(NULL, dtStartDate, dtEndDate, SchedulePatternID, EmployeeIDRef);
END //

-- The copied employee's shift days from CopyPatternStartDate to CopyPatternEndDate, each with the
-- date it lands on when pasted from PastePatternStartDate (one shift when ShiftScheduleID is given).
CREATE PROCEDURE GetEffectiveDaysAndShiftForCopyPattern(CopiedFromEmpIDref INT, CopyPatternStartDate DATETIME, CopyPatternEndDate DATETIME,
    PastePatternStartDate DATETIME, ShiftScheduleID INT)
BEGIN
    SELECT v.EmployeeIDref, v.ShiftDate, DATE(PastePatternStartDate) + INTERVAL DATEDIFF(v.ShiftDate, CopyPatternStartDate) DAY AS PasteDate,
           v.ShiftScheduleID, v.ExpectedStartTime AS StartTime, v.ExpectedEndTime AS EndTime, v.Role, v.WorkingRuleIDref, v.DisplayColor
      FROM vEmployeeShiftDays v
     WHERE v.EmployeeIDref = CopiedFromEmpIDref AND v.ShiftDate BETWEEN DATE(CopyPatternStartDate) AND DATE(CopyPatternEndDate)
       AND (IFNULL(ShiftScheduleID, 0) = 0 OR v.ShiftScheduleID = ShiftScheduleID)
     ORDER BY v.ShiftDate, v.ExpectedStartTime;
END //

-- The employee's shift days in the range with the expected start and end (and minutes), optionally
-- of one shift and one applied pattern.
CREATE PROCEDURE GetShiftExpectedTime(EmployeeIDRef INT, ScheduleShiftID INT, WorkingRuleStartDate DATETIME, WorkingRuleEndDate DATETIME, SchedulePatternID INT)
BEGIN
    SELECT v.EmployeeIDref, v.ShiftDate, v.ShiftScheduleID, v.ExpectedStartTime, v.ExpectedEndTime,
           TIMESTAMPDIFF(MINUTE, v.ExpectedStartTime, v.ExpectedEndTime)
             + IFNULL(TIMESTAMPDIFF(MINUTE, v.ExpectedStartTime2, v.ExpectedEndTime2), 0) AS ExpectedMinutes,
           v.ExpectedStartTime2, v.ExpectedEndTime2, v.Role, v.Role2, v.WorkingRuleIDref
      FROM vEmployeeShiftDays v LEFT JOIN AppliedPatterns a ON a.AppliedPatternID = v.AppliedPatternIDref
     WHERE v.EmployeeIDref = EmployeeIDRef
       AND (IFNULL(ScheduleShiftID, 0) = 0 OR v.ShiftScheduleID = ScheduleShiftID)
       AND (IFNULL(SchedulePatternID, 0) = 0 OR a.SchedulePatternIdref = SchedulePatternID)
       AND (WorkingRuleStartDate IS NULL OR v.ShiftDate >= DATE(WorkingRuleStartDate))
       AND (WorkingRuleEndDate IS NULL OR v.ShiftDate <= DATE(WorkingRuleEndDate))
     ORDER BY v.ShiftDate, v.ExpectedStartTime;
END //

-- How many days in the range the employee already has a shift on (0: the pattern can be applied).
CREATE PROCEDURE ShiftSchedules_ApplyPatternValidation(SchedulePatternIDref INT, EmployeeIDref INT, PatternStartDate DATE, PatternEndDate DATE,
    IsActive TINYINT(1), CreatedBy INT, CreatedDate DATETIME)
BEGIN
    SELECT COUNT(DISTINCT v.ShiftDate) FROM vEmployeeShiftDays v
     WHERE v.EmployeeIDref = EmployeeIDref AND v.ShiftDate >= PatternStartDate
       AND v.ShiftDate <= IFNULL(PatternEndDate, PatternStartDate + INTERVAL 1 YEAR - INTERVAL 1 DAY);
END //
DELIMITER ;
