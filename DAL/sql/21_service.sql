-- What the service calls: terminals, clocking import, the attendance calculation, leave
-- entitlements and face template copies (clsClockingDeviceConfigurationDAL,
-- clsClockingDataStatusDAL, clsClockingDeviceTemplateManagementDAL, clsEmployeeDAL).

DROP PROCEDURE IF EXISTS ClockingDeviceConfiguration_SelectCustomRecords;
DROP PROCEDURE IF EXISTS ClockingDeviceConfiguration_SelectFaceScanners;
DROP PROCEDURE IF EXISTS ClockingDeviceTemplateManagement_Insert;
DROP PROCEDURE IF EXISTS ClockingDeviceTemplateManagement_Select;
DROP PROCEDURE IF EXISTS ClockingDeviceTemplateManagement_Update_IsSent;
DROP PROCEDURE IF EXISTS OrignalClockings_ImportDataFile;
DROP PROCEDURE IF EXISTS Employee_SelectAll;
DROP PROCEDURE IF EXISTS EmployeeDeviceConfiguration_Select;
DROP PROCEDURE IF EXISTS Clocking_Calculation;
DROP PROCEDURE IF EXISTS Clocking_CalculateRange;
DROP FUNCTION IF EXISTS fn_EmployeeWorkingRule;
DROP FUNCTION IF EXISTS fn_ClockingZoneTime;
DROP FUNCTION IF EXISTS fn_DayBreakMinutes;
DROP FUNCTION IF EXISTS fn_MinutesBeyond;
DROP FUNCTION IF EXISTS fn_PeriodStart;
DROP PROCEDURE IF EXISTS Clocking_CalculateCategories;
DROP PROCEDURE IF EXISTS Clocking_BulkCalculation;
DROP PROCEDURE IF EXISTS ClockingDeviceConfiguration_PagingData;
DROP PROCEDURE IF EXISTS ClockingDeviceConfiguration_Delete;
DROP PROCEDURE IF EXISTS ClockingDeviceConfiguration_InsertUpdate;
DROP PROCEDURE IF EXISTS ClockingDeviceConfiguration_ActivateDeActivate;
DROP PROCEDURE IF EXISTS ValidateDeviceConfiguration;
DROP PROCEDURE IF EXISTS ClockingDataStatus_SelectAll;
DROP PROCEDURE IF EXISTS ClockingDevices_SelectCustomRecord;
DROP PROCEDURE IF EXISTS ClockingDevices_SelectSupportedFileTypes;
DROP PROCEDURE IF EXISTS EmployeeLeaveEntitlement_Generate;
DELIMITER //

CREATE PROCEDURE ClockingDeviceConfiguration_SelectCustomRecords(ClockingDeviceIDref INT, ClockingDeviceConfigurationID INT, isActive TINYINT(1))
BEGIN
    SELECT c.ClockingDeviceConfigurationID, c.ClockingDeviceIDref, d.ClockingDeviceName, c.DeviceID, c.IPAddress,
           c.PortNumber, c.FilePath, c.TerminalName, c.IsActive
      FROM ClockingDeviceConfiguration c JOIN ClockingDevices d ON d.ClockingDeviceID = c.ClockingDeviceIDref
     WHERE (ClockingDeviceIDref IS NULL OR c.ClockingDeviceIDref = ClockingDeviceIDref)
       AND (IFNULL(ClockingDeviceConfigurationID, 0) = 0 OR c.ClockingDeviceConfigurationID = ClockingDeviceConfigurationID)
       AND (isActive IS NULL OR c.IsActive = isActive)
     ORDER BY c.ClockingDeviceConfigurationID;
END //

-- Face scanners (device type 2) other than the given configuration, when one is given.
CREATE PROCEDURE ClockingDeviceConfiguration_SelectFaceScanners(isActive TINYINT(1), ClockingDeviceConfigurationID INT, ClockingDeviceIDref INT)
BEGIN
    SELECT c.ClockingDeviceConfigurationID, c.ClockingDeviceIDref, c.DeviceID, c.IPAddress, c.PortNumber, c.TerminalName, c.IsActive
      FROM ClockingDeviceConfiguration c
     WHERE c.ClockingDeviceIDref = IFNULL(NULLIF(ClockingDeviceIDref, 0), 2)
       AND (IFNULL(ClockingDeviceConfigurationID, 0) = 0 OR c.ClockingDeviceConfigurationID <> ClockingDeviceConfigurationID)
       AND (isActive IS NULL OR c.IsActive = isActive);
END //

CREATE PROCEDURE ClockingDeviceTemplateManagement_Insert(FromMachineID INT, ToMachineID VARCHAR(500), CreatedBy INT,
    CreatedDate DATETIME, ModifiedBy INT, ModifiedDate DATETIME, IsSent TINYINT(1))
BEGIN
    INSERT INTO ClockingDeviceTemplateManagement (FromMachineID, ToMachineID, IsSent, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate)
    VALUES (FromMachineID, ToMachineID, IFNULL(IsSent, 0), CreatedBy, CreatedDate, ModifiedBy, ModifiedDate);
END //

CREATE PROCEDURE ClockingDeviceTemplateManagement_Select(IsSent TINYINT(1))
BEGIN
    SELECT t.ClockingDeviceTemplateManagementID, t.FromMachineID, t.ToMachineID, t.IsSent
      FROM ClockingDeviceTemplateManagement t
     WHERE IsSent IS NULL OR t.IsSent = IsSent
     ORDER BY t.ClockingDeviceTemplateManagementID;
END //

CREATE PROCEDURE ClockingDeviceTemplateManagement_Update_IsSent(FromMachineID INT, ToMachineID VARCHAR(500))
BEGIN
    UPDATE ClockingDeviceTemplateManagement t SET t.IsSent = 1, t.ModifiedDate = NOW()
     WHERE t.FromMachineID = FromMachineID AND t.ToMachineID = ToMachineID;
END //

-- XMLClockingDataTable: the readers' table as XML, one Package element a row. Each row whose
-- clocking number belongs to no employee, whose date can't be read, or that repeats a stored
-- clocking is rejected; the others become original and actual clockings. Returns the rejected rows.
CREATE PROCEDURE OrignalClockings_ImportDataFile(XMLClockingDataTable LONGTEXT, IsFromService TINYINT(1))
BEGIN
    DECLARE n INT DEFAULT ExtractValue(XMLClockingDataTable, 'count(//Package)');
    DECLARE i INT DEFAULT 1;
    DECLARE statusId, deviceConfig, empId INT;
    DECLARE rowIdx, origId, clockNo, clockDate, terminal VARCHAR(100);
    DECLARE clockAt DATETIME;
    DECLARE err VARCHAR(500);
    INSERT INTO ClockingDataStatus (IsFromService, TotalRecords) VALUES (IFNULL(IsFromService, 0), n);
    SET statusId = LAST_INSERT_ID();
    WHILE i <= n DO
        SET rowIdx = ExtractValue(XMLClockingDataTable, '//Package[$i]/@RowIndex'),
            origId = ExtractValue(XMLClockingDataTable, '//Package[$i]/@OriginalClockingID'),
            clockNo = fn_XmlAttr(XMLClockingDataTable, i, 'ClockingNumber'),
            clockDate = ExtractValue(XMLClockingDataTable, '//Package[$i]/@ClockingDateTime'),
            terminal = fn_XmlAttr(XMLClockingDataTable, i, 'ClockingTermailIDref'),
            deviceConfig = NULLIF(ExtractValue(XMLClockingDataTable, '//Package[$i]/@ClockingDeviceConfigurationIDref'), ''),
            clockAt = fn_ParseDate(clockDate), err = NULL,
            empId = (SELECT EmployeeId FROM Employee WHERE ClockingNumber = clockNo ORDER BY EmployeeId LIMIT 1);
        IF empId IS NULL THEN
            SET err = 'No employee has this clocking number';
        ELSEIF clockAt IS NULL THEN
            SET err = 'Invalid clocking date';
        ELSEIF EXISTS (SELECT 1 FROM ActualClockings WHERE EmployeeIDref = empId AND ClockingDateTime = clockAt) THEN
            SET err = 'Duplicate clocking';
        END IF;
        IF err IS NULL THEN
            INSERT INTO OriginalClockings (OriginalClockingID, ClockingDataStatusIDref, ClockingNumber, EmployeeIDref, ClockingDateTime, ClockingTermailIDref, ClockingDeviceConfigurationIDref)
            VALUES (origId, statusId, clockNo, empId, clockAt, terminal, deviceConfig);
            INSERT INTO ActualClockings (ActualClockingID, OriginalClockingIDref, EmployeeIDref, ClockingNumber, ClockingDateTime, ClockingTermailIDref, ClockingDeviceConfigurationIDref, CreatedDate)
            VALUES (UUID(), origId, empId, clockNo, clockAt, terminal, deviceConfig, NOW());
        ELSE
            INSERT INTO InvalidClockings (ClockingDataStatusIDref, RowIndex, OriginalClockingID, ClockingNumber, ClockingDateTime, ClockingTermailIDref, ClockingDeviceConfigurationIDref, ErrorMessage)
            VALUES (statusId, NULLIF(rowIdx, ''), origId, clockNo, clockDate, terminal, deviceConfig, err);
        END IF;
        SET i = i + 1;
    END WHILE;
    UPDATE ClockingDataStatus s SET s.InvalidRecords = (SELECT COUNT(*) FROM InvalidClockings WHERE ClockingDataStatusIDref = statusId),
           s.ValidRecords = n - s.InvalidRecords, s.ClockingDeviceConfigurationIDref = deviceConfig
     WHERE s.ClockingDataStatusID = statusId;
    SELECT RowIndex, OriginalClockingID, ErrorMessage, ClockingNumber, 0 AS EmployeeIDref, ClockingDateTime,
           ClockingTermailIDref, ClockingDeviceConfigurationIDref
      FROM InvalidClockings WHERE ClockingDataStatusIDref = statusId ORDER BY InvalidClockingID;
END //

CREATE PROCEDURE Employee_SelectAll()
BEGIN
    SELECT EmployeeId, EmployeeCode, ClockingNumber, FirstName, LastName, CompanyIdRef, BranchIdRef, DepartmentIdRef,
           EmployeeStatus, StartDate, ResignedDate
      FROM Employee ORDER BY EmployeeCode;
END //

-- How many of the employee's enrolments are on the given terminal (0 or 1).
CREATE PROCEDURE EmployeeDeviceConfiguration_Select(EmployeeIDref INT, ClockingDeviceConfigIDref INT)
BEGIN
    SELECT COUNT(*) FROM EmployeeDeviceConfiguration e
     WHERE e.EmployeeIDref = EmployeeIDref AND e.ClockingDeviceConfigIDref = ClockingDeviceConfigIDref;
END //

-- Recalculates each day from CalculationStartDate (text, such as '01 Mar 2026' or 'yyyy-MM-dd';
-- default: the earliest clocking) for the chosen employee, or those under the chosen working rule,
-- or everyone, from the rota and the working rule (Clocking_CalculateRange). Result is '' on
-- success, else the error.
CREATE PROCEDURE Clocking_Calculation(WorkingRuleIDref INT, EmployeeIDref INT, CalculationStartDate VARCHAR(50), IsSingleWorkingRule TINYINT(1))
BEGIN
    DECLARE msg TEXT;
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN GET DIAGNOSTICS CONDITION 1 msg = MESSAGE_TEXT; SELECT msg AS Result; END;
    CALL Clocking_CalculateRange(WorkingRuleIDref, EmployeeIDref,
        COALESCE(fn_ParseDate(CalculationStartDate), STR_TO_DATE(CalculationStartDate, '%d %b %Y')), NULL);
    SELECT '' AS Result;
END //

-- The same from BulkCalculationStartDate to BulkCalculationEndDate (either end open when absent).
CREATE PROCEDURE Clocking_BulkCalculation(WorkingRuleIDref INT, EmployeeIDref INT, BulkCalculationStartDate DATETIME,
    BulkCalculationEndDate DATETIME, IsSingleWorkingRule TINYINT(1))
BEGIN
    DECLARE msg TEXT;
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN GET DIAGNOSTICS CONDITION 1 msg = MESSAGE_TEXT; SELECT msg AS Result; END;
    CALL Clocking_CalculateRange(WorkingRuleIDref, EmployeeIDref, BulkCalculationStartDate, BulkCalculationEndDate);
    SELECT '' AS Result;
END //

-- The working rule the employee works under on day d.
CREATE FUNCTION fn_EmployeeWorkingRule(emp INT, d DATE) RETURNS INT READS SQL DATA
RETURN (SELECT w.WorkingRuleIDref FROM EmployeeWorkingRules w WHERE w.EmployeeIDref = emp AND w.IsActive = 1
           AND IFNULL(w.StartDate, d) <= d AND IFNULL(w.EndDate, d) >= d ORDER BY w.StartDate DESC LIMIT 1) //

-- A clocking as the working rule's zones take it: before the shift start s (within RoundForwardZone),
-- during the shift, or after its end e (within RoundBackZone) it takes that zone's IN or OUT grace
-- (within it, the clocking counts as the shift's start or end) and rounding (IN up, OUT down, to that
-- many minutes). Time in the after-shift zone counts only when IsAfterShiftZoneUse is set (else the
-- clocking counts as the end). Outside the zones, or with zero or empty settings, it stays as it is.
CREATE FUNCTION fn_ClockingZoneTime(t DATETIME, isIn TINYINT(1), s DATETIME, e DATETIME, ruleId INT) RETURNS DATETIME READS SQL DATA
BEGIN
    DECLARE zone, grace, rounding INT;
    DECLARE ref DATETIME;
    SELECT CASE WHEN t BETWEEN s AND e THEN 2
                WHEN t < s AND t >= s - INTERVAL IFNULL(w.RoundForwardZone, 0) MINUTE THEN 1
                WHEN t > e AND t <= e + INTERVAL IFNULL(w.RoundBackZone, 0) MINUTE THEN IF(w.IsAfterShiftZoneUse = 1, 3, 4) END,
           CASE WHEN t < s THEN IF(isIn, w.BeforeShiftINClockingGrace, w.BeforeShiftOUTClockingGrace)
                WHEN t > e THEN IF(isIn, w.AfterShiftINClockingGrace, w.AfterShiftOUTClockingGrace)
                ELSE IF(isIn, w.DuringShiftINClockingGrace, w.DuringShiftOUTClockingGrace) END,
           CASE WHEN t < s THEN IF(isIn, w.BeforeShiftINClockingRounding, w.BeforeShiftOUTClockingRounding)
                WHEN t > e THEN IF(isIn, w.AfterShiftINClockingRounding, w.AfterShiftOUTClockingRounding)
                ELSE IF(isIn, w.DuringShiftINClockingRounding, w.DuringShiftOUTClockingRounding) END
      INTO zone, grace, rounding FROM WorkingRules w WHERE w.WorkingRuleID = ruleId;
    IF zone IS NULL THEN
        RETURN t;
    ELSEIF zone = 4 THEN
        RETURN e;
    END IF;
    SET ref = IF(zone = 1 OR (zone = 2 AND isIn), s, e);
    IF ABS(TIMESTAMPDIFF(SECOND, t, ref)) <= IFNULL(grace, 0) * 60 THEN
        RETURN ref;
    ELSEIF rounding > 0 THEN
        RETURN DATE(t) + INTERVAL IF(isIn, CEIL(TIME_TO_SEC(t) / (rounding * 60)), FLOOR(TIME_TO_SEC(t) / (rounding * 60))) * rounding MINUTE;
    END IF;
    RETURN t;
END //

-- The breaks of a shift day for the minutes worked: the shift's own breaks where it has them, else the
-- working rule's (none when the shift ignores the break rule). A break counts once AfterWorkedMinutes
-- (for a shift's break: the minutes from the shift start to the break) are worked, with its
-- BreakMinutes, or the WorkingRuleBreakDetails' DeductMinutes where the worked minutes fall in
-- FromMinutes-ToMinutes. which = -1 gives the unpaid breaks, 0 all that are allowed, a time category
-- the paid breaks into that category.
CREATE FUNCTION fn_DayBreakMinutes(shiftId INT, ignoreRule TINYINT(1), ruleId INT, worked INT, which INT) RETURNS INT READS SQL DATA
RETURN (SELECT IFNULL(SUM(COALESCE((SELECT d.DeductMinutes FROM WorkingRuleBreakDetails d WHERE d.WorkingRuleIDref = b.ruleId AND d.BreakNo = b.BreakNo
                  AND worked BETWEEN IFNULL(d.FromMinutes, 0) AND IFNULL(d.ToMinutes, worked) LIMIT 1), IF(worked >= b.afterWorked, b.breakMins, 0))), 0)
          FROM (SELECT NULL AS ruleId, NULL AS cat, sb.BreakNo, sb.IsPaid, IFNULL(sb.BreakMinutes, TIMESTAMPDIFF(MINUTE, sb.BreakStartTime, sb.BreakEndTime)) AS breakMins,
                       IFNULL(MOD(TIME_TO_SEC(TIMEDIFF(TIME(sb.BreakStartTime), TIME(s.StartTime))) DIV 60 + 1440, 1440), 0) AS afterWorked
                  FROM ShiftScheduleBreaks sb JOIN ShiftSchedules s ON s.ShiftScheduleID = sb.ShiftScheduleIDref WHERE sb.ShiftScheduleIDref = shiftId
                UNION ALL
                SELECT rb.WorkingRuleIDref, rb.TimeCategoryIDref, rb.BreakNo, rb.IsPaid, rb.BreakMinutes, IFNULL(rb.AfterWorkedMinutes, 0)
                  FROM WorkingRuleBreaks rb
                 WHERE rb.WorkingRuleIDref = ruleId AND IFNULL(ignoreRule, 0) = 0
                   AND NOT EXISTS (SELECT 1 FROM ShiftScheduleBreaks x WHERE x.ShiftScheduleIDref = shiftId)) b
         WHERE which = 0 OR IF(which = -1, b.IsPaid = 0, b.IsPaid = 1 AND b.cat = which)) //

-- Minutes from a to b beyond the allowed minutes (0 when not beyond or unknown).
CREATE FUNCTION fn_MinutesBeyond(a DATETIME, b DATETIME, allowed INT) RETURNS INT DETERMINISTIC
RETURN IF(TIMESTAMPDIFF(MINUTE, a, b) > IFNULL(allowed, 0), TIMESTAMPDIFF(MINUTE, a, b), 0) //

-- The days from fromDate to toDate (open ends: the earliest clocking, no end) of the chosen
-- employees. Each rostered day (vEmployeeShiftDays, as the planner shows them) is one row on its
-- shift date, with the clockings whose window it holds: from PhaseHours before the start (else the
-- zone before the start, RoundForwardZone) to the end of the after-shift zone (RoundBackZone), a zone
-- reaching at least half of the day outside the shift, so a night shift is one day. A clocking in no window makes a
-- day without a shift on its date, paired as it is. The clockings alternate in and out, taken as
-- the zones say (fn_ClockingZoneTime); the pairs give the worked minutes, less the unpaid breaks not
-- already clocked out (fn_DayBreakMinutes), never more than was worked, for the paid ones. Time out
-- between a split shift's two parts is no clocked break. Late, early out (the first IN and last
-- OUT, and for a split shift those around its second part unless IsFirstClockingisLateMarked /
-- IsLastClockingisEarlyOutMarked), absent (a past rostered day with no clocking and no booking),
-- break exceeded and forgotten clockings each give an EmployeeWarnings row. Manually adjusted days
-- are kept; the others in the range are replaced.
CREATE PROCEDURE Clocking_CalculateRange(WorkingRuleIDref INT, EmployeeIDref INT, fromDate DATE, toDate DATE)
BEGIN
    DECLARE startDate DATE DEFAULT IFNULL(fromDate, (SELECT MIN(ClockingDateTime) FROM ActualClockings));
    DECLARE endDate DATE DEFAULT IFNULL(toDate, '9000-12-31');
    DECLARE lastId INT DEFAULT (SELECT IFNULL(MAX(EmployeeTimeSheetDetailID), 0) FROM EmployeeTimeSheetDetails);
    DROP TEMPORARY TABLE IF EXISTS tmpCalcEmp, tmpCalcDays, tmpClockings, tmpCalcClk, tmpCalcTotals;
    CREATE TEMPORARY TABLE tmpCalcEmp (emp INT PRIMARY KEY) AS
    SELECT e.EmployeeId AS emp FROM Employee e
     WHERE (EmployeeIDref IS NULL OR e.EmployeeId = EmployeeIDref)
       AND (WorkingRuleIDref IS NULL OR e.EmployeeId IN
            (SELECT w.EmployeeIDref FROM EmployeeWorkingRules w WHERE w.WorkingRuleIDref = WorkingRuleIDref AND w.IsActive = 1));
    SET startDate = LEAST(startDate, IFNULL((SELECT MIN(fn_PeriodStart(r.rule, startDate)) FROM (SELECT fn_EmployeeWorkingRule(t.emp, startDate) AS rule FROM tmpCalcEmp t) r
                                              WHERE EXISTS (SELECT 1 FROM WorkingRuleOverTimeTargets o WHERE o.WorkingRuleIDref = r.rule)), startDate));
    CREATE TEMPORARY TABLE tmpCalcDays (k INT AUTO_INCREMENT PRIMARY KEY, emp INT, dayDate DATE, shiftId INT, roleId INT, ruleId INT,
        s DATETIME, e DATETIME, e1 DATETIME, s2 DATETIME, ignoreBreakRule TINYINT(1), ws DATETIME, we DATETIME, KEY (emp, ws));
    INSERT INTO tmpCalcDays (emp, dayDate, shiftId, roleId, ruleId, s, e, e1, s2, ignoreBreakRule)
    SELECT v.EmployeeIDref, v.ShiftDate, v.ShiftScheduleID, v.Role, IFNULL(fn_EmployeeWorkingRule(v.EmployeeIDref, v.ShiftDate), v.WorkingRuleIDref),
           v.ExpectedStartTime, IFNULL(v.ExpectedEndTime2, v.ExpectedEndTime), v.ExpectedEndTime, v.ExpectedStartTime2, v.IsIgnoreBreakRule
      FROM vEmployeeShiftDays v JOIN tmpCalcEmp t ON t.emp = v.EmployeeIDref
     WHERE v.ShiftDate BETWEEN startDate - INTERVAL 1 DAY AND endDate + INTERVAL 1 DAY;
    UPDATE tmpCalcDays d LEFT JOIN WorkingRules w ON w.WorkingRuleID = d.ruleId
       SET d.ws = d.s - INTERVAL COALESCE(NULLIF(CASE WHEN w.PhaseHours REGEXP '^[0-9]+:[0-9]{2}' THEN TIME_TO_SEC(w.PhaseHours) DIV 60
                                                     WHEN w.PhaseHours REGEXP '^[0-9]+([.][0-9]+)?$' THEN w.PhaseHours * 60 END, 0),
                                          GREATEST(IFNULL(w.RoundForwardZone, 0), (1440 - TIMESTAMPDIFF(MINUTE, d.s, d.e)) DIV 2, 0)) MINUTE,
           d.we = d.e + INTERVAL GREATEST(IFNULL(w.RoundBackZone, 0), (1440 - TIMESTAMPDIFF(MINUTE, d.s, d.e)) DIV 2, 0) MINUTE;
    CREATE TEMPORARY TABLE tmpClockings (KEY (k)) AS
    SELECT a.ActualClockingID AS id, a.EmployeeIDref AS emp, a.ClockingDateTime AS at, CAST(NULL AS SIGNED) AS k
      FROM ActualClockings a JOIN tmpCalcEmp t ON t.emp = a.EmployeeIDref
     WHERE a.ClockingDateTime >= startDate - INTERVAL 1 DAY AND a.ClockingDateTime < endDate + INTERVAL 2 DAY;
    UPDATE tmpClockings c SET c.k = (SELECT d.k FROM tmpCalcDays d WHERE d.emp = c.emp AND c.at BETWEEN d.ws AND d.we
                                      ORDER BY GREATEST(TIMESTAMPDIFF(SECOND, c.at, d.s), TIMESTAMPDIFF(SECOND, d.e, c.at), 0), d.s LIMIT 1);
    INSERT INTO tmpCalcDays (emp, dayDate, ruleId)
    SELECT DISTINCT c.emp, DATE(c.at), fn_EmployeeWorkingRule(c.emp, DATE(c.at)) FROM tmpClockings c WHERE c.k IS NULL;
    UPDATE tmpClockings c SET c.k = (SELECT d.k FROM tmpCalcDays d WHERE d.emp = c.emp AND d.dayDate = DATE(c.at) AND d.shiftId IS NULL)
     WHERE c.k IS NULL;
    CREATE TEMPORARY TABLE tmpCalcClk AS
    SELECT z.*, LAG(z.adj) OVER (PARTITION BY z.k ORDER BY z.rn) AS prevAdj
      FROM (SELECT y.*, d.dayDate, fn_ClockingZoneTime(y.at, y.rn % 2, d.s, d.e, d.ruleId) AS adj
              FROM (SELECT c.id, c.k, c.at, ROW_NUMBER() OVER (PARTITION BY c.k ORDER BY c.at) AS rn FROM tmpClockings c) y
              JOIN tmpCalcDays d ON d.k = y.k) z;
    UPDATE ActualClockings a JOIN tmpCalcClk t ON t.id = a.ActualClockingID
       SET a.ClockingType = IF(t.rn % 2 = 1, 'I', 'O')
     WHERE t.dayDate BETWEEN startDate AND endDate;
    CREATE TEMPORARY TABLE tmpCalcTotals (PRIMARY KEY (k)) AS
    SELECT t.k, MIN(t.at) AS firstIn, IF(COUNT(*) > 1, MAX(t.at), NULL) AS lastOut, COUNT(*) % 2 AS odd,
           SUM(IF(t.rn % 2 = 0, GREATEST(TIMESTAMPDIFF(MINUTE, t.prevAdj, t.adj), 0), 0)) AS worked,
           SUM(IF(t.rn % 2 = 1 AND t.rn > 1, GREATEST(TIMESTAMPDIFF(MINUTE, t.prevAdj, t.adj)
               - IFNULL(GREATEST(TIMESTAMPDIFF(MINUTE, GREATEST(t.prevAdj, d.e1), LEAST(t.adj, d.s2)), 0), 0), 0), 0)) AS clockedBreak,
           MIN(IF(t.rn = 1, t.adj, NULL)) AS firstInAt, IF(COUNT(*) % 2 = 0, MAX(t.adj), NULL) AS lastOutAt,
           MIN(IF(t.rn % 2 = 1 AND t.adj >= d.e1, t.adj, NULL)) AS secondInAt, MAX(IF(t.rn % 2 = 0 AND t.adj <= d.s2, t.adj, NULL)) AS firstOutAt
      FROM tmpCalcClk t JOIN tmpCalcDays d ON d.k = t.k GROUP BY t.k;
    DELETE d FROM EmployeeTimeSheetDetails d JOIN tmpCalcEmp t ON t.emp = d.EmployeeIDref
     WHERE d.IsManuallyAdjusted = 0 AND d.ShiftDate BETWEEN startDate AND endDate;
    INSERT INTO EmployeeTimeSheetDetails (EmployeeIDref, WorkingRuleIDref, ShiftDate, ShiftScheduleIDref, RoleIDref, ExpectedStartTime, ExpectedEndTime,
        FirstIn, LastOut, ExpectedMinutes, WorkedMinutes, BreakMinutes, PaidMinutes, AbsenceMinutes, LateMinutes, EarlyOutMinutes,
        IsAbsent, IsLate, IsEarlyOut, IsBreakExceeded, IsForgotten, HasClockingError, ErrorMessage, CalculatedDate)
    SELECT x.emp, x.ruleId, x.dayDate, x.shiftId, x.roleId, x.s, x.e, x.firstIn, x.lastOut, x.expected, x.worked, x.clockedBreak + x.deducted,
           x.worked - x.deducted, IF(x.absent, x.expected, x.absence), x.late, x.early, x.absent, x.late > 0, x.early > 0,
           x.allowed > 0 AND x.clockedBreak > x.allowed, x.odd, x.odd, IF(x.odd = 1, 'Missing clocking', NULL), NOW()
      FROM (SELECT y.*, IF(y.shiftId IS NULL, 0, LEAST(GREATEST(fn_DayBreakMinutes(y.shiftId, y.ignoreBreakRule, y.ruleId, y.worked, -1) - y.clockedBreak, 0), y.worked)) AS deducted,
                   IF(y.shiftId IS NULL, 0, fn_DayBreakMinutes(y.shiftId, y.ignoreBreakRule, y.ruleId, y.worked, 0)) AS allowed,
                   y.shiftId IS NOT NULL AND y.firstIn IS NULL AND y.absence = 0 AS absent,
                   fn_MinutesBeyond(y.s, y.firstInAt, w.LateAfterMinutes)
                     + IF(w.IsFirstClockingisLateMarked = 1, 0, fn_MinutesBeyond(y.s2, y.secondInAt, w.LateAfterMinutes)) AS late,
                   fn_MinutesBeyond(y.lastOutAt, y.e, w.EarlyOutBeforeMinutes)
                     + IF(w.IsLastClockingisEarlyOutMarked = 1, 0, fn_MinutesBeyond(y.firstOutAt, y.e1, w.EarlyOutBeforeMinutes)) AS early
              FROM (SELECT d.*, g.firstIn, g.lastOut, g.firstInAt, g.lastOutAt, g.secondInAt, g.firstOutAt, IFNULL(g.odd, 0) AS odd,
                           IFNULL(g.worked, 0) AS worked, IFNULL(g.clockedBreak, 0) AS clockedBreak,
                           IFNULL(TIMESTAMPDIFF(MINUTE, d.s, d.e1), 0) + IFNULL(TIMESTAMPDIFF(MINUTE, d.s2, d.e), 0) AS expected,
                           IFNULL((SELECT SUM(b.BookingMinutes) FROM AbsenceBookings b WHERE b.EmployeeIdref = d.emp AND b.AbsenceDate = d.dayDate), 0) AS absence
                      FROM tmpCalcDays d LEFT JOIN tmpCalcTotals g ON g.k = d.k
                     WHERE d.dayDate BETWEEN startDate AND endDate AND (g.k IS NOT NULL OR d.e <= NOW())
                       AND NOT EXISTS (SELECT 1 FROM EmployeeTimeSheetDetails m WHERE m.EmployeeIDref = d.emp AND m.ShiftDate = d.dayDate)) y
              LEFT JOIN WorkingRules w ON w.WorkingRuleID = y.ruleId) x;
    INSERT INTO EmployeeWarnings (EmployeeTimeSheetDetailIDref, EmployeeIDref, ShiftDate, WarningCodeIDref, WarningMinutes, IsClockingError, Description)
    SELECT d.EmployeeTimeSheetDetailID, d.EmployeeIDref, d.ShiftDate, c.WarningCodeID,
           CASE c.WarningCodeID WHEN 1 THEN d.AbsenceMinutes WHEN 2 THEN d.LateMinutes WHEN 3 THEN d.EarlyOutMinutes WHEN 4 THEN d.BreakMinutes END,
           c.WarningCodeID = 5, c.WarningName
      FROM EmployeeTimeSheetDetails d JOIN WarningCode c
        ON (c.WarningCodeID = 1 AND d.IsAbsent = 1) OR (c.WarningCodeID = 2 AND d.IsLate = 1) OR (c.WarningCodeID = 3 AND d.IsEarlyOut = 1)
        OR (c.WarningCodeID = 4 AND d.IsBreakExceeded = 1) OR (c.WarningCodeID = 5 AND d.IsForgotten = 1)
     WHERE d.EmployeeTimeSheetDetailID > lastId;
    CALL Clocking_CalculateCategories(lastId);
    DROP TEMPORARY TABLE tmpCalcEmp, tmpCalcDays, tmpClockings, tmpCalcClk, tmpCalcTotals;
END //

-- The pay period of working rule r that holds day d starts on this day.
CREATE FUNCTION fn_PeriodStart(r INT, d DATETIME) RETURNS DATE READS SQL DATA
RETURN (SELECT IF(t.NoOfDays IS NULL, DATE(w.StartDate) + INTERVAL TIMESTAMPDIFF(MONTH, w.StartDate, d) DIV t.NoOfMonths * t.NoOfMonths MONTH,
                  DATE(w.StartDate) + INTERVAL FLOOR(DATEDIFF(d, w.StartDate) / t.NoOfDays) * t.NoOfDays DAY)
          FROM WorkingRules w JOIN PayrollPeriodType t ON t.PayrollPeriodTypeID = w.PayrollPeriodTypeID WHERE w.WorkingRuleID = r) //

-- The time categories of the days Clocking_CalculateRange wrote (ids above lastId): minutes worked in
-- a time band (WorkingRuleOverTimeTargetTimebands, from the day before the shift date on) and paid
-- breaks with a category go to theirs; the rest of the paid minutes go to the rule's normal rate
-- category up to the day's target and beyond it, tier by tier (TargetNo), to the target's category.
-- The day's targets are the shift day's own (ShiftDayWiseOvertimeTargets), else the shift's, else the
-- rule's for the weekday. The normal minutes of the pay period (a kept, manually adjusted day's: its
-- PaidMinutes less OvertimeMinutes) then count against the rule's period targets
-- (WorkingRuleOverTimeTargets), beyond which they go to the target's category. OvertimeMinutes is
-- what went beyond the targets.
CREATE PROCEDURE Clocking_CalculateCategories(lastId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpCalcCat, tmpCalcRest;
    CREATE TEMPORARY TABLE tmpCalcCat (id INT, cat INT, minutes INT, overtime TINYINT(1));
    INSERT INTO tmpCalcCat
    SELECT d.EmployeeTimeSheetDetailID, b.TimeCategoryIDref, SUM(GREATEST(TIMESTAMPDIFF(MINUTE,
               GREATEST(c.prevAdj, TIMESTAMP(d.ShiftDate + INTERVAL o.seq DAY - INTERVAL 1 DAY, b.FromTime)),
               LEAST(c.adj, TIMESTAMP(d.ShiftDate + INTERVAL o.seq DAY - INTERVAL 1 DAY, b.FromTime)
                   + INTERVAL MOD(TIME_TO_SEC(TIMEDIFF(b.ToTime, b.FromTime)) DIV 60 + 1439, 1440) + 1 MINUTE)), 0)), 0
      FROM EmployeeTimeSheetDetails d
      JOIN tmpCalcDays k ON k.emp = d.EmployeeIDref AND k.dayDate = d.ShiftDate AND k.shiftId <=> d.ShiftScheduleIDref
      JOIN tmpCalcClk c ON c.k = k.k AND c.rn % 2 = 0
      JOIN WorkingRuleOverTimeTargetTimebands b ON b.WorkingRuleIDref = d.WorkingRuleIDref AND b.TimeCategoryIDref IS NOT NULL
      JOIN seq_0_to_2 o ON b.WeekDay IS NULL OR b.WeekDay = DAYOFWEEK(d.ShiftDate + INTERVAL o.seq DAY - INTERVAL 1 DAY)
     WHERE d.EmployeeTimeSheetDetailID > lastId
     GROUP BY d.EmployeeTimeSheetDetailID, b.TimeCategoryIDref
    UNION ALL
    SELECT d.EmployeeTimeSheetDetailID, r.cat, fn_DayBreakMinutes(d.ShiftScheduleIDref, s.IsIgnoreBreakRule, d.WorkingRuleIDref, d.WorkedMinutes, r.cat), 0
      FROM EmployeeTimeSheetDetails d JOIN ShiftSchedules s ON s.ShiftScheduleID = d.ShiftScheduleIDref
      JOIN (SELECT DISTINCT rb.WorkingRuleIDref, rb.TimeCategoryIDref AS cat FROM WorkingRuleBreaks rb WHERE rb.IsPaid = 1 AND rb.TimeCategoryIDref IS NOT NULL) r
        ON r.WorkingRuleIDref = d.WorkingRuleIDref
     WHERE d.EmployeeTimeSheetDetailID > lastId;
    CREATE TEMPORARY TABLE tmpCalcRest AS
    SELECT d.EmployeeTimeSheetDetailID AS id, d.EmployeeIDref AS emp, d.ShiftDate, d.ShiftScheduleIDref AS shiftId, d.WorkingRuleIDref AS rule,
           fn_PeriodStart(d.WorkingRuleIDref, d.ShiftDate) AS periodStart,
           GREATEST(d.PaidMinutes - IFNULL((SELECT SUM(c.minutes) FROM tmpCalcCat c WHERE c.id = d.EmployeeTimeSheetDetailID), 0), 0) AS rest, 0 AS daily
      FROM EmployeeTimeSheetDetails d WHERE d.EmployeeTimeSheetDetailID > lastId;
    INSERT INTO tmpCalcCat
    SELECT x.id, x.cat, GREATEST(LEAST(x.rest, IFNULL(x.nextTarget, x.rest)) - x.target, 0), 1
      FROM (SELECT g.id, g.rest, g.cat, g.target, LEAD(g.target) OVER (PARTITION BY g.id ORDER BY g.TargetNo) AS nextTarget
              FROM (SELECT r.id, r.rest, t.TargetNo, t.TargetMinutes AS target, t.TimeCategoryIDref AS cat
                      FROM tmpCalcRest r JOIN ShiftDayWiseOvertimeTargets t ON t.EmployeeIDref = r.emp AND t.ShiftDate = r.ShiftDate
                    UNION ALL
                    SELECT r.id, r.rest, t.TargetNo, t.TargetMinutes, t.TimeCategoryIDref
                      FROM tmpCalcRest r JOIN ShiftScheduleOverTimeTargets t ON t.ShiftScheduleIDref = r.shiftId
                     WHERE NOT EXISTS (SELECT 1 FROM ShiftDayWiseOvertimeTargets x WHERE x.EmployeeIDref = r.emp AND x.ShiftDate = r.ShiftDate)
                    UNION ALL
                    SELECT r.id, r.rest, t.TargetNo, t.TargetMinutes, t.TimeCategoryIDref
                      FROM tmpCalcRest r JOIN WorkingRuleOverTimeTargetsWeekday t ON t.WorkingRuleIDref = r.rule AND t.WeekDay = DAYOFWEEK(r.ShiftDate)
                     WHERE NOT EXISTS (SELECT 1 FROM ShiftDayWiseOvertimeTargets x WHERE x.EmployeeIDref = r.emp AND x.ShiftDate = r.ShiftDate)
                       AND NOT EXISTS (SELECT 1 FROM ShiftScheduleOverTimeTargets x WHERE x.ShiftScheduleIDref = r.shiftId)) g) x;
    UPDATE tmpCalcRest r SET r.daily = IFNULL((SELECT SUM(c.minutes) FROM tmpCalcCat c WHERE c.id = r.id AND c.overtime = 1), 0);
    INSERT INTO tmpCalcCat
    SELECT x.id, x.cat, GREATEST(LEAST(x.done + x.normal, IFNULL(x.nextTarget, x.done + x.normal)) - GREATEST(x.done, x.target), 0), 1
      FROM (SELECT p.id, p.normal, p.done, t.TimeCategoryIDref AS cat, t.TargetMinutes AS target,
                   LEAD(t.TargetMinutes) OVER (PARTITION BY p.id ORDER BY t.TargetNo) AS nextTarget
              FROM (SELECT r.id, r.rule, r.rest - r.daily AS normal,
                           SUM(r.rest - r.daily) OVER (PARTITION BY r.emp, r.rule, r.periodStart ORDER BY r.ShiftDate, r.id) - (r.rest - r.daily)
                           + (SELECT IFNULL(SUM(k.PaidMinutes - k.OvertimeMinutes), 0) FROM EmployeeTimeSheetDetails k WHERE k.EmployeeIDref = r.emp
                                 AND k.WorkingRuleIDref = r.rule AND k.IsManuallyAdjusted = 1 AND k.ShiftDate >= r.periodStart AND k.ShiftDate < r.ShiftDate) AS done
                      FROM tmpCalcRest r) p
              JOIN WorkingRuleOverTimeTargets t ON t.WorkingRuleIDref = p.rule) x;
    INSERT INTO tmpCalcCat
    SELECT r.id, w.NormalRateTimeCategoryIDref, r.rest - IFNULL((SELECT SUM(c.minutes) FROM tmpCalcCat c WHERE c.id = r.id AND c.overtime = 1), 0), 0
      FROM tmpCalcRest r JOIN WorkingRules w ON w.WorkingRuleID = r.rule WHERE w.NormalRateTimeCategoryIDref IS NOT NULL;
    UPDATE EmployeeTimeSheetDetails d JOIN (SELECT c.id, SUM(c.minutes) AS overtime FROM tmpCalcCat c WHERE c.overtime = 1 GROUP BY c.id) o
        ON o.id = d.EmployeeTimeSheetDetailID
       SET d.OvertimeMinutes = o.overtime;
    INSERT INTO EmployeeClockingCategories (EmployeeTimeSheetDetailIDref, EmployeeIDref, ShiftDate, TimeCategoryIDref, RoleIDref, Minutes)
    SELECT d.EmployeeTimeSheetDetailID, d.EmployeeIDref, d.ShiftDate, c.cat, d.RoleIDref, SUM(c.minutes)
      FROM tmpCalcCat c JOIN EmployeeTimeSheetDetails d ON d.EmployeeTimeSheetDetailID = c.id
     WHERE c.cat IS NOT NULL GROUP BY c.id, c.cat HAVING SUM(c.minutes) > 0;
    DROP TEMPORARY TABLE tmpCalcCat, tmpCalcRest;
END //

-- Opens, for every active leave entitlement, the period (PeriodMonths long, counted from its
-- StartDate) that holds today, carrying over what is left of the previous period up to CarryForward
-- (bookings count a day, half a day, or their minutes for hour-based entitlements).
CREATE PROCEDURE EmployeeLeaveEntitlement_Generate()
BEGIN
    INSERT INTO EmployeeLeaveEntitlementPeriods (EmployeeLeaveIDref, EmployeeIDref, PeriodStartDate, PeriodEndDate, Entitlement, CarriedForward, CreatedDate)
    SELECT p.EmployeeLeaveID, p.EmployeeIDref, p.PeriodStart, p.PeriodStart + INTERVAL p.PeriodMonths MONTH - INTERVAL 1 DAY, p.Entitlement,
           GREATEST(0, LEAST(IFNULL(p.CarryForward, 0),
               IFNULL((SELECT e.Entitlement + IFNULL(e.CarriedForward, 0) - IFNULL((SELECT SUM(CASE WHEN p.EntitlementUnit = 'H' THEN IFNULL(b.BookingMinutes, 0) / 60
                                WHEN b.IsHalfDay = 1 THEN 0.5 ELSE 1 END)
                          FROM AbsenceBookings b WHERE b.EmployeeIdref = p.EmployeeIDref AND b.AbsenceCodeIDref = p.AbsenceCodeIDref
                           AND b.AbsenceDate BETWEEN e.PeriodStartDate AND e.PeriodEndDate), 0)
                  FROM EmployeeLeaveEntitlementPeriods e
                 WHERE e.EmployeeLeaveIDref = p.EmployeeLeaveID AND e.PeriodEndDate < p.PeriodStart
                 ORDER BY e.PeriodStartDate DESC LIMIT 1), 0))),
           NOW()
      FROM (SELECT l.*, DATE(l.StartDate) + INTERVAL (TIMESTAMPDIFF(MONTH, l.StartDate, CURDATE()) DIV l.PeriodMonths) * l.PeriodMonths MONTH AS PeriodStart
              FROM EmployeeLeaves l
             WHERE l.IsActive = 1 AND l.StartDate <= NOW() AND IFNULL(l.EndDate, NOW()) >= CURDATE() AND l.PeriodMonths > 0) p
     WHERE NOT EXISTS (SELECT 1 FROM EmployeeLeaveEntitlementPeriods x WHERE x.EmployeeLeaveIDref = p.EmployeeLeaveID AND x.PeriodStartDate = p.PeriodStart);
END //

CREATE PROCEDURE ClockingDeviceConfiguration_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), ClockingDeviceIDref INT, IsActive TINYINT(1))
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    SELECT c.ClockingDeviceConfigurationID, c.ClockingDeviceIDref, d.ClockingDeviceName, c.DeviceID, c.IPAddress,
           c.PortNumber, c.FilePath, c.TerminalName, c.IsActive
      FROM ClockingDeviceConfiguration c JOIN ClockingDevices d ON d.ClockingDeviceID = c.ClockingDeviceIDref
     WHERE (ClockingDeviceIDref IS NULL OR c.ClockingDeviceIDref = ClockingDeviceIDref) AND (IsActive IS NULL OR c.IsActive = IsActive)
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL WHEN SortExpression = 'TerminalName' THEN c.TerminalName ELSE c.IPAddress END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL WHEN SortExpression = 'TerminalName' THEN c.TerminalName ELSE c.IPAddress END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM ClockingDeviceConfiguration c
     WHERE (ClockingDeviceIDref IS NULL OR c.ClockingDeviceIDref = ClockingDeviceIDref) AND (IsActive IS NULL OR c.IsActive = IsActive);
END //

CREATE PROCEDURE ClockingDeviceConfiguration_Delete(ClockingDeviceConfigurationID INT)
BEGIN
    DELETE FROM ClockingDeviceConfiguration WHERE ClockingDeviceConfiguration.ClockingDeviceConfigurationID = ClockingDeviceConfigurationID;
END //

-- Adds a terminal, or changes the one given; returns its id.
CREATE PROCEDURE ClockingDeviceConfiguration_InsertUpdate(ClockingDeviceConfigurationID INT, ClockingDeviceIDref INT, DeviceID INT,
    IPAddress VARCHAR(50), PortNumber VARCHAR(20), FilePath VARCHAR(500), TerminalName VARCHAR(200), IsActive TINYINT(1))
BEGIN
    IF IFNULL(ClockingDeviceConfigurationID, 0) = 0 THEN
        INSERT INTO ClockingDeviceConfiguration (ClockingDeviceIDref, DeviceID, IPAddress, PortNumber, FilePath, TerminalName, IsActive, CreatedDate)
        VALUES (ClockingDeviceIDref, DeviceID, IPAddress, PortNumber, FilePath, TerminalName, IFNULL(IsActive, 1), NOW());
        SELECT LAST_INSERT_ID();
    ELSE
        UPDATE ClockingDeviceConfiguration c SET c.ClockingDeviceIDref = ClockingDeviceIDref, c.DeviceID = DeviceID, c.IPAddress = IPAddress,
               c.PortNumber = PortNumber, c.FilePath = FilePath, c.TerminalName = TerminalName, c.IsActive = IFNULL(IsActive, c.IsActive), c.ModifiedDate = NOW()
         WHERE c.ClockingDeviceConfigurationID = ClockingDeviceConfigurationID;
        SELECT ClockingDeviceConfigurationID;
    END IF;
END //

CREATE PROCEDURE ClockingDeviceConfiguration_ActivateDeActivate(ClockingDeviceConfigurationID INT, IsActive TINYINT(1))
BEGIN
    UPDATE ClockingDeviceConfiguration c SET c.IsActive = IsActive, c.ModifiedDate = NOW()
     WHERE c.ClockingDeviceConfigurationID = ClockingDeviceConfigurationID;
    SELECT ClockingDeviceConfigurationID;
END //

-- How many employees are enrolled on the terminal (a terminal in use should not be removed).
CREATE PROCEDURE ValidateDeviceConfiguration(ClockingDeviceConfigurationID INT)
BEGIN
    SELECT COUNT(*) FROM EmployeeDeviceConfiguration e WHERE e.ClockingDeviceConfigIDref = ClockingDeviceConfigurationID;
END //

CREATE PROCEDURE ClockingDataStatus_SelectAll()
BEGIN
    SELECT s.ClockingDataStatusID, s.ImportDate, s.IsFromService, s.ClockingDeviceConfigurationIDref, c.TerminalName,
           s.TotalRecords, s.ValidRecords, s.InvalidRecords
      FROM ClockingDataStatus s LEFT JOIN ClockingDeviceConfiguration c ON c.ClockingDeviceConfigurationID = s.ClockingDeviceConfigurationIDref
     ORDER BY s.ClockingDataStatusID DESC;
END //

CREATE PROCEDURE ClockingDevices_SelectCustomRecord()
BEGIN
    SELECT ClockingDeviceID, ClockingDeviceName FROM ClockingDevices WHERE IsActive = 1 ORDER BY ClockingDeviceID;
END //

CREATE PROCEDURE ClockingDevices_SelectSupportedFileTypes(ClockingDeviceID INT, FileIDref INT)
BEGIN
    SELECT f.FileID, f.FileType, f.FileExtension
      FROM ClockingDeviceFileTypes d JOIN ClockingFileTypes f ON f.FileID = d.FileIDref
     WHERE d.ClockingDeviceIDref = ClockingDeviceID AND (IFNULL(FileIDref, 0) = 0 OR f.FileID = FileIDref);
END //
DELIMITER ;
