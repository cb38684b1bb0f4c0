-- Time categories and working rules (clsTimeCategoryDAL, clsWorkingRuleDAL, clsEmployeeDAL.SelectDefaultWorkingRule).
DROP PROCEDURE IF EXISTS TimeCategory_SelectAll;
DROP PROCEDURE IF EXISTS TimeCategory_SelectByCriteria;
DROP PROCEDURE IF EXISTS TimeCategory_PagingData;
DROP PROCEDURE IF EXISTS TimeCategory_Insert;
DROP PROCEDURE IF EXISTS TimeCategory_Update;
DROP PROCEDURE IF EXISTS TimeCategory_Delete;
DROP PROCEDURE IF EXISTS TimeCategory_Update_PayElementNumber;
DROP PROCEDURE IF EXISTS WorkingRules_Select;
DROP PROCEDURE IF EXISTS WorkingRules_SelectWorkingRuleDetails;
DROP PROCEDURE IF EXISTS WorkingRules_SelectCustomPagingData;
DROP PROCEDURE IF EXISTS WorkingRules_SelectById;
DROP PROCEDURE IF EXISTS WorkingRules_Delete;
DROP PROCEDURE IF EXISTS WorkingRules_Insert;
DROP PROCEDURE IF EXISTS WorkingRules_Update;
DROP PROCEDURE IF EXISTS WorkingRules_SaveDetails;
DROP PROCEDURE IF EXISTS WorkingRules_SelectDatePeriods;
DROP PROCEDURE IF EXISTS GetWorkingRulEndDateFromStartDate;
DROP PROCEDURE IF EXISTS EmployeeWorkingRules_SelectByEmployeeId;
DROP PROCEDURE IF EXISTS EmployeeWorkingRules_SelectDefaultWorkingRule;
DROP PROCEDURE IF EXISTS AppliedPattern_Select;
DELIMITER //

-- ---------------------------------------------------------------- time categories
CREATE PROCEDURE TimeCategory_SelectByCriteria(TimeCategoryId INT, CategoryCode VARCHAR(100), CategoryName VARCHAR(200))
BEGIN
    SELECT c.TimeCategoryId, c.CategoryCode, c.CategoryName, c.Description, c.PayElementNumber, c.IsActive,
           c.CreatedBy, c.CreatedDate, c.ModifiedBy, c.ModifiedDate
      FROM TimeCategory c
     WHERE (TimeCategoryId IS NULL OR c.TimeCategoryId = TimeCategoryId)
       AND (IFNULL(CategoryCode, '') = '' OR c.CategoryCode = CategoryCode)
       AND (IFNULL(CategoryName, '') = '' OR c.CategoryName = CategoryName)
     ORDER BY c.CategoryName;
END //

CREATE PROCEDURE TimeCategory_SelectAll()
BEGIN
    CALL TimeCategory_SelectByCriteria(NULL, NULL, NULL);
END //

-- PageIndex counts from 1; code and name match in part; the second result is the number of matching rows.
CREATE PROCEDURE TimeCategory_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    CategoryCode VARCHAR(100), CategoryName VARCHAR(200))
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpTimeCategory;
    CREATE TEMPORARY TABLE tmpTimeCategory AS
    SELECT c.TimeCategoryId, c.CategoryCode, c.CategoryName, c.Description, c.PayElementNumber, c.IsActive
      FROM TimeCategory c
     WHERE (IFNULL(CategoryCode, '') = '' OR c.CategoryCode LIKE CONCAT('%', CategoryCode, '%'))
       AND (IFNULL(CategoryName, '') = '' OR c.CategoryName LIKE CONCAT('%', CategoryName, '%'));
    SELECT * FROM tmpTimeCategory t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'CategoryName' THEN t.CategoryName ELSE t.CategoryCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'CategoryName' THEN t.CategoryName ELSE t.CategoryCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpTimeCategory;
    DROP TEMPORARY TABLE tmpTimeCategory;
END //

CREATE PROCEDURE TimeCategory_Insert(Description VARCHAR(500), CategoryCode VARCHAR(100), CategoryName VARCHAR(200), CreatedBy INT, CreatedDate DATETIME)
BEGIN
    INSERT INTO TimeCategory (Description, CategoryCode, CategoryName, CreatedBy, CreatedDate)
    VALUES (Description, CategoryCode, CategoryName, CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE TimeCategory_Update(TimeCategoryId INT, Description VARCHAR(500), CategoryCode VARCHAR(100), CategoryName VARCHAR(200),
    ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE TimeCategory c SET c.Description = Description, c.CategoryCode = CategoryCode, c.CategoryName = CategoryName,
           c.ModifiedBy = ModifiedBy, c.ModifiedDate = ModifiedDate
     WHERE c.TimeCategoryId = TimeCategoryId;
    SELECT TimeCategoryId;
END //

CREATE PROCEDURE TimeCategory_Update_PayElementNumber(TimeCategoryId INT, PayElementNumber VARCHAR(50))
BEGIN
    UPDATE TimeCategory c SET c.PayElementNumber = PayElementNumber WHERE c.TimeCategoryId = TimeCategoryId;
    SELECT TimeCategoryId;
END //

-- A category still referenced fails on the foreign key (the DAL's in-use message).
CREATE PROCEDURE TimeCategory_Delete(TimeCategoryId INT)
BEGIN
    DELETE FROM TimeCategory WHERE TimeCategory.TimeCategoryId = TimeCategoryId;
END //

-- ---------------------------------------------------------------- working rules
CREATE PROCEDURE WorkingRules_Select(WorkingRuleID INT)
BEGIN
    SELECT w.WorkingRuleID, w.WorkingRuleName, w.PayrollPeriodTypeID, w.StartDate, w.Comment, w.IsActive
      FROM WorkingRules w WHERE (WorkingRuleID IS NULL OR w.WorkingRuleID = WorkingRuleID) ORDER BY w.WorkingRuleName;
END //

-- The rule's settings with its period type and normal-rate category.
CREATE PROCEDURE WorkingRules_SelectWorkingRuleDetails(WorkingRuleID INT)
BEGIN
    SELECT w.*, p.PayrollPeriodTypeName, c.CategoryCode AS NormalRateCategoryCode, c.CategoryName AS NormalRateCategoryName
      FROM WorkingRules w LEFT JOIN PayrollPeriodType p ON p.PayrollPeriodTypeID = w.PayrollPeriodTypeID
      LEFT JOIN TimeCategory c ON c.TimeCategoryId = w.NormalRateTimeCategoryIDref
     WHERE (WorkingRuleID IS NULL OR w.WorkingRuleID = WorkingRuleID) ORDER BY w.WorkingRuleName;
END //

CREATE PROCEDURE WorkingRules_SelectCustomPagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    WorkingRuleName VARCHAR(200), PayrollPeriodTypeID INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpWorkingRules;
    CREATE TEMPORARY TABLE tmpWorkingRules AS
    SELECT w.WorkingRuleID, w.WorkingRuleName, w.PayrollPeriodTypeID, p.PayrollPeriodTypeName, w.StartDate, w.IsActive
      FROM WorkingRules w LEFT JOIN PayrollPeriodType p ON p.PayrollPeriodTypeID = w.PayrollPeriodTypeID
     WHERE (IFNULL(WorkingRuleName, '') = '' OR w.WorkingRuleName LIKE CONCAT('%', WorkingRuleName, '%'))
       AND (PayrollPeriodTypeID IS NULL OR w.PayrollPeriodTypeID = PayrollPeriodTypeID);
    SELECT * FROM tmpWorkingRules t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'PayrollPeriodTypeName' THEN t.PayrollPeriodTypeName ELSE t.WorkingRuleName END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'PayrollPeriodTypeName' THEN t.PayrollPeriodTypeName ELSE t.WorkingRuleName END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpWorkingRules;
    DROP TEMPORARY TABLE tmpWorkingRules;
END //

-- The rule, then its details in the order of the XML parameters: breaks, break details, overtime options,
-- overtime targets, weekday targets, time bands.
CREATE PROCEDURE WorkingRules_SelectById(WorkingRuleID INT)
BEGIN
    SELECT w.* FROM WorkingRules w WHERE w.WorkingRuleID = WorkingRuleID;
    SELECT * FROM WorkingRuleBreaks d WHERE d.WorkingRuleIDref = WorkingRuleID ORDER BY d.BreakNo;
    SELECT * FROM WorkingRuleBreakDetails d WHERE d.WorkingRuleIDref = WorkingRuleID ORDER BY d.BreakNo, d.FromMinutes;
    SELECT * FROM WorkingRuleOverTimeOptions d WHERE d.WorkingRuleIDref = WorkingRuleID ORDER BY d.WorkingRuleOverTimeOptionID;
    SELECT * FROM WorkingRuleOverTimeTargets d WHERE d.WorkingRuleIDref = WorkingRuleID ORDER BY d.TargetNo;
    SELECT * FROM WorkingRuleOverTimeTargetsWeekday d WHERE d.WorkingRuleIDref = WorkingRuleID ORDER BY d.WeekDay, d.TargetNo;
    SELECT * FROM WorkingRuleOverTimeTargetTimebands d WHERE d.WorkingRuleIDref = WorkingRuleID ORDER BY d.WeekDay, d.FromTime;
END //

-- Details cascade; a rule still given to employees or used by schedules fails on the foreign key (DAL returns false).
CREATE PROCEDURE WorkingRules_Delete(WorkingRuleID INT)
BEGIN
    DELETE FROM WorkingRules WHERE WorkingRules.WorkingRuleID = WorkingRuleID;
END //

-- Replaces each detail table of rule r whose XML was sent (one Package row each, same column names as the table;
-- booleans 'true'/'1', a category id of 0 means none). A table whose XML is NULL is left as it was.
CREATE PROCEDURE WorkingRules_SaveDetails(r INT, xb LONGTEXT, xbd LONGTEXT, xo LONGTEXT, xt LONGTEXT, xw LONGTEXT, xtb LONGTEXT)
BEGIN
    IF xb IS NOT NULL THEN
        DELETE FROM WorkingRuleBreaks WHERE WorkingRuleIDref = r;
        INSERT INTO WorkingRuleBreaks (WorkingRuleIDref, BreakNo, BreakName, AfterWorkedMinutes, BreakMinutes, IsPaid, TimeCategoryIDref)
        SELECT r, IFNULL(fn_XmlAttr(xb, seq, 'BreakNo'), seq), fn_XmlAttr(xb, seq, 'BreakName'), fn_XmlAttr(xb, seq, 'AfterWorkedMinutes'),
               fn_XmlAttr(xb, seq, 'BreakMinutes'), IFNULL(fn_XmlAttr(xb, seq, 'IsPaid') IN ('true', '1'), 0), NULLIF(fn_XmlAttr(xb, seq, 'TimeCategoryIDref'), '0')
          FROM seq_1_to_1000 WHERE seq <= ExtractValue(xb, 'count(//Package)');
    END IF;
    IF xbd IS NOT NULL THEN
        DELETE FROM WorkingRuleBreakDetails WHERE WorkingRuleIDref = r;
        INSERT INTO WorkingRuleBreakDetails (WorkingRuleIDref, BreakNo, FromMinutes, ToMinutes, DeductMinutes, TimeCategoryIDref)
        SELECT r, IFNULL(fn_XmlAttr(xbd, seq, 'BreakNo'), 1), fn_XmlAttr(xbd, seq, 'FromMinutes'), fn_XmlAttr(xbd, seq, 'ToMinutes'),
               fn_XmlAttr(xbd, seq, 'DeductMinutes'), NULLIF(fn_XmlAttr(xbd, seq, 'TimeCategoryIDref'), '0')
          FROM seq_1_to_1000 WHERE seq <= ExtractValue(xbd, 'count(//Package)');
    END IF;
    IF xo IS NOT NULL THEN
        DELETE FROM WorkingRuleOverTimeOptions WHERE WorkingRuleIDref = r;
        INSERT INTO WorkingRuleOverTimeOptions (WorkingRuleIDref, OptionName, OptionValue, IsEnabled)
        SELECT r, fn_XmlAttr(xo, seq, 'OptionName'), fn_XmlAttr(xo, seq, 'OptionValue'), IFNULL(fn_XmlAttr(xo, seq, 'IsEnabled') IN ('true', '1'), 0)
          FROM seq_1_to_1000 WHERE seq <= ExtractValue(xo, 'count(//Package)');
    END IF;
    IF xt IS NOT NULL THEN
        DELETE FROM WorkingRuleOverTimeTargets WHERE WorkingRuleIDref = r;
        INSERT INTO WorkingRuleOverTimeTargets (WorkingRuleIDref, TargetNo, TargetMinutes, TimeCategoryIDref)
        SELECT r, IFNULL(fn_XmlAttr(xt, seq, 'TargetNo'), seq), fn_XmlAttr(xt, seq, 'TargetMinutes'), NULLIF(fn_XmlAttr(xt, seq, 'TimeCategoryIDref'), '0')
          FROM seq_1_to_1000 WHERE seq <= ExtractValue(xt, 'count(//Package)');
    END IF;
    IF xw IS NOT NULL THEN
        DELETE FROM WorkingRuleOverTimeTargetsWeekday WHERE WorkingRuleIDref = r;
        INSERT INTO WorkingRuleOverTimeTargetsWeekday (WorkingRuleIDref, WeekDay, TargetNo, TargetMinutes, TimeCategoryIDref)
        SELECT r, fn_XmlAttr(xw, seq, 'WeekDay'), IFNULL(fn_XmlAttr(xw, seq, 'TargetNo'), 1), fn_XmlAttr(xw, seq, 'TargetMinutes'),
               NULLIF(fn_XmlAttr(xw, seq, 'TimeCategoryIDref'), '0')
          FROM seq_1_to_1000 WHERE seq <= ExtractValue(xw, 'count(//Package)');
    END IF;
    IF xtb IS NOT NULL THEN
        DELETE FROM WorkingRuleOverTimeTargetTimebands WHERE WorkingRuleIDref = r;
        INSERT INTO WorkingRuleOverTimeTargetTimebands (WorkingRuleIDref, WeekDay, FromTime, ToTime, TimeCategoryIDref)
        SELECT r, fn_XmlAttr(xtb, seq, 'WeekDay'), fn_XmlAttr(xtb, seq, 'FromTime'), fn_XmlAttr(xtb, seq, 'ToTime'),
               NULLIF(fn_XmlAttr(xtb, seq, 'TimeCategoryIDref'), '0')
          FROM seq_1_to_1000 WHERE seq <= ExtractValue(xtb, 'count(//Package)');
    END IF;
END //

-- Returns the new rule's id. A period type or category of 0 means none.
CREATE PROCEDURE WorkingRules_Insert(WorkingRuleName VARCHAR(200), PayrollPeriodTypeID INT, StartDate DATETIME, Comment TEXT,
    BeforeShiftINClockingRounding INT, BeforeShiftINClockingGrace INT, BeforeShiftOUTClockingRounding INT, BeforeShiftOUTClockingGrace INT,
    RoundForwardZone INT, DuringShiftINClockingRounding INT, DuringShiftINClockingGrace INT, DuringShiftOUTClockingRounding INT,
    DuringShiftOUTClockingGrace INT, RoundBackZone INT, AfterShiftINClockingRounding INT, AfterShiftINClockingGrace INT,
    AfterShiftOUTClockingRounding INT, AfterShiftOUTClockingGrace INT, PhaseHours VARCHAR(50), LateAfterMinutes INT,
    IsFirstClockingisLateMarked TINYINT(1), EarlyOutBeforeMinutes INT, IsLastClockingisEarlyOutMarked TINYINT(1), CreatedBy INT, CreatedDate DATETIME,
    XMLWorkingRuleBreaks LONGTEXT, XMLWorkingRuleBreakDetails LONGTEXT, XMLWorkingRuleOverTimeOptions LONGTEXT, XMLWorkingRuleOverTimeTargets LONGTEXT,
    XMLWorkingRuleOverTimeTargetsWeekday LONGTEXT, XMLWorkingRuleOverTimeTargetTimebands LONGTEXT, NormalRateTimeCategoryIDref INT, IsAfterShiftZoneUse TINYINT(1))
BEGIN
    DECLARE id INT;
    INSERT INTO WorkingRules (WorkingRuleName, CreatedBy, CreatedDate) VALUES (WorkingRuleName, CreatedBy, CreatedDate);
    SET id = LAST_INSERT_ID();
    CALL WorkingRules_Update(id, WorkingRuleName, PayrollPeriodTypeID, StartDate, Comment, BeforeShiftINClockingRounding, BeforeShiftINClockingGrace,
        BeforeShiftOUTClockingRounding, BeforeShiftOUTClockingGrace, RoundForwardZone, DuringShiftINClockingRounding, DuringShiftINClockingGrace,
        DuringShiftOUTClockingRounding, DuringShiftOUTClockingGrace, RoundBackZone, AfterShiftINClockingRounding, AfterShiftINClockingGrace,
        AfterShiftOUTClockingRounding, AfterShiftOUTClockingGrace, PhaseHours, LateAfterMinutes, IsFirstClockingisLateMarked, EarlyOutBeforeMinutes,
        IsLastClockingisEarlyOutMarked, NULL, NULL, XMLWorkingRuleBreaks, XMLWorkingRuleBreakDetails, XMLWorkingRuleOverTimeOptions,
        XMLWorkingRuleOverTimeTargets, XMLWorkingRuleOverTimeTargetsWeekday, XMLWorkingRuleOverTimeTargetTimebands, NormalRateTimeCategoryIDref,
        IsAfterShiftZoneUse);
END //

-- Returns the rule's id.
CREATE PROCEDURE WorkingRules_Update(WorkingRuleID INT, WorkingRuleName VARCHAR(200), PayrollPeriodTypeID INT, StartDate DATETIME, Comment TEXT,
    BeforeShiftINClockingRounding INT, BeforeShiftINClockingGrace INT, BeforeShiftOUTClockingRounding INT, BeforeShiftOUTClockingGrace INT,
    RoundForwardZone INT, DuringShiftINClockingRounding INT, DuringShiftINClockingGrace INT, DuringShiftOUTClockingRounding INT,
    DuringShiftOUTClockingGrace INT, RoundBackZone INT, AfterShiftINClockingRounding INT, AfterShiftINClockingGrace INT,
    AfterShiftOUTClockingRounding INT, AfterShiftOUTClockingGrace INT, PhaseHours VARCHAR(50), LateAfterMinutes INT,
    IsFirstClockingisLateMarked TINYINT(1), EarlyOutBeforeMinutes INT, IsLastClockingisEarlyOutMarked TINYINT(1), ModifiedBy INT, ModifiedDate DATETIME,
    XMLWorkingRuleBreaks LONGTEXT, XMLWorkingRuleBreakDetails LONGTEXT, XMLWorkingRuleOverTimeOptions LONGTEXT, XMLWorkingRuleOverTimeTargets LONGTEXT,
    XMLWorkingRuleOverTimeTargetsWeekday LONGTEXT, XMLWorkingRuleOverTimeTargetTimebands LONGTEXT, NormalRateTimeCategoryIDref INT, IsAfterShiftZoneUse TINYINT(1))
BEGIN
    UPDATE WorkingRules w SET w.WorkingRuleName = WorkingRuleName, w.PayrollPeriodTypeID = NULLIF(PayrollPeriodTypeID, 0), w.StartDate = StartDate,
           w.Comment = Comment, w.BeforeShiftINClockingRounding = BeforeShiftINClockingRounding, w.BeforeShiftINClockingGrace = BeforeShiftINClockingGrace,
           w.BeforeShiftOUTClockingRounding = BeforeShiftOUTClockingRounding, w.BeforeShiftOUTClockingGrace = BeforeShiftOUTClockingGrace,
           w.RoundForwardZone = RoundForwardZone, w.DuringShiftINClockingRounding = DuringShiftINClockingRounding,
           w.DuringShiftINClockingGrace = DuringShiftINClockingGrace, w.DuringShiftOUTClockingRounding = DuringShiftOUTClockingRounding,
           w.DuringShiftOUTClockingGrace = DuringShiftOUTClockingGrace, w.RoundBackZone = RoundBackZone,
           w.AfterShiftINClockingRounding = AfterShiftINClockingRounding, w.AfterShiftINClockingGrace = AfterShiftINClockingGrace,
           w.AfterShiftOUTClockingRounding = AfterShiftOUTClockingRounding, w.AfterShiftOUTClockingGrace = AfterShiftOUTClockingGrace,
           w.PhaseHours = PhaseHours, w.LateAfterMinutes = LateAfterMinutes, w.IsFirstClockingisLateMarked = IFNULL(IsFirstClockingisLateMarked, 0),
           w.EarlyOutBeforeMinutes = EarlyOutBeforeMinutes, w.IsLastClockingisEarlyOutMarked = IFNULL(IsLastClockingisEarlyOutMarked, 0),
           w.NormalRateTimeCategoryIDref = NULLIF(NormalRateTimeCategoryIDref, 0), w.IsAfterShiftZoneUse = IFNULL(IsAfterShiftZoneUse, 0),
           w.ModifiedBy = IFNULL(ModifiedBy, w.ModifiedBy), w.ModifiedDate = IFNULL(ModifiedDate, w.ModifiedDate)
     WHERE w.WorkingRuleID = WorkingRuleID;
    CALL WorkingRules_SaveDetails(WorkingRuleID, XMLWorkingRuleBreaks, XMLWorkingRuleBreakDetails, XMLWorkingRuleOverTimeOptions,
        XMLWorkingRuleOverTimeTargets, XMLWorkingRuleOverTimeTargetsWeekday, XMLWorkingRuleOverTimeTargetTimebands);
    SELECT WorkingRuleID;
END //

-- The rule's pay periods from its StartDate up to the one holding today, newest first (NULL = every rule).
CREATE PROCEDURE WorkingRules_SelectDatePeriods(WorkingRuleID INT)
BEGIN
    SELECT p.WorkingRuleID, p.PeriodStartDate, fn_PeriodEnd(p.WorkingRuleID, p.PeriodStartDate) AS PeriodEndDate
      FROM (SELECT w.WorkingRuleID, IF(t.NoOfDays IS NULL, DATE(w.StartDate) + INTERVAL s.seq * t.NoOfMonths MONTH,
                                      DATE(w.StartDate) + INTERVAL s.seq * t.NoOfDays DAY) AS PeriodStartDate
              FROM WorkingRules w JOIN PayrollPeriodType t ON t.PayrollPeriodTypeID = w.PayrollPeriodTypeID JOIN seq_0_to_5000 s
             WHERE (WorkingRuleID IS NULL OR w.WorkingRuleID = WorkingRuleID) AND w.StartDate IS NOT NULL) p
     WHERE p.PeriodStartDate <= CURDATE()
     ORDER BY p.WorkingRuleID, p.PeriodStartDate DESC;
END //

-- The pay period holding StartDate of the working rule the employee works under on that day.
CREATE PROCEDURE GetWorkingRulEndDateFromStartDate(EmployeeIDRef INT, StartDate DATETIME)
BEGIN
    SELECT p.WorkingRuleID, p.PeriodStartDate, fn_PeriodEnd(p.WorkingRuleID, p.PeriodStartDate) AS EndDate
      FROM (SELECT w.WorkingRuleID, fn_PeriodStart(w.WorkingRuleID, StartDate) AS PeriodStartDate
              FROM EmployeeWorkingRules e JOIN WorkingRules w ON w.WorkingRuleID = e.WorkingRuleIDref
              JOIN PayrollPeriodType t ON t.PayrollPeriodTypeID = w.PayrollPeriodTypeID
             WHERE e.EmployeeIDref = EmployeeIDRef AND e.IsActive = 1
               AND IFNULL(e.StartDate, StartDate) <= StartDate AND IFNULL(e.EndDate, StartDate) >= DATE(StartDate)
             ORDER BY e.StartDate DESC LIMIT 1) p;
END //

-- The working rules given to the employee (NULL = every employee), newest first.
CREATE PROCEDURE EmployeeWorkingRules_SelectByEmployeeId(EmployeeId INT)
BEGIN
    SELECT e.EmployeeWorkingRuleID, e.EmployeeIDref, w.WorkingRuleID, w.WorkingRuleName, e.StartDate, e.EndDate
      FROM EmployeeWorkingRules e JOIN WorkingRules w ON w.WorkingRuleID = e.WorkingRuleIDref
     WHERE (EmployeeId IS NULL OR e.EmployeeIDref = EmployeeId) AND e.IsActive = 1
     ORDER BY e.EmployeeIDref, e.StartDate DESC;
END //

-- The default rule: the first one created that is active.
CREATE PROCEDURE EmployeeWorkingRules_SelectDefaultWorkingRule()
BEGIN
    SELECT w.WorkingRuleID, w.WorkingRuleName, w.PayrollPeriodTypeID, w.StartDate
      FROM WorkingRules w WHERE w.IsActive = 1 ORDER BY w.WorkingRuleID LIMIT 1;
END //

-- Where a schedule pattern was applied (NULL = every pattern).
CREATE PROCEDURE AppliedPattern_Select(SchedulePatternID INT)
BEGIN
    SELECT a.AppliedPatternID, a.SchedulePatternIdref, p.PatternName, a.AppliedToEmployeeIDref, m.EmployeeCode, m.FirstName, m.LastName,
           a.AppliedFromDate, a.AppliedToDate, a.WorkingRuleIDref, w.WorkingRuleName, a.IsActive
      FROM AppliedPatterns a LEFT JOIN SchedulePatterns p ON p.SchedulePatternID = a.SchedulePatternIdref
      JOIN Employee m ON m.EmployeeId = a.AppliedToEmployeeIDref LEFT JOIN WorkingRules w ON w.WorkingRuleID = a.WorkingRuleIDref
     WHERE (SchedulePatternID IS NULL OR a.SchedulePatternIdref = SchedulePatternID)
     ORDER BY a.AppliedFromDate DESC;
END //

DELIMITER ;
