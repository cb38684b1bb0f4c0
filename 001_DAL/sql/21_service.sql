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
-- or everyone: the day's clockings alternate in and out, the pairs give the worked minutes, and an
-- odd count marks a forgotten clocking. Manually adjusted days are kept. Result is '' on success.
CREATE PROCEDURE Clocking_Calculation(WorkingRuleIDref INT, EmployeeIDref INT, CalculationStartDate VARCHAR(50), IsSingleWorkingRule TINYINT(1))
BEGIN
    CALL Clocking_CalculateRange(WorkingRuleIDref, EmployeeIDref,
        COALESCE(fn_ParseDate(CalculationStartDate), STR_TO_DATE(CalculationStartDate, '%d %b %Y')), NULL);
    SELECT '' AS Result;
END //

-- The same from BulkCalculationStartDate to BulkCalculationEndDate (either end open when absent).
CREATE PROCEDURE Clocking_BulkCalculation(WorkingRuleIDref INT, EmployeeIDref INT, BulkCalculationStartDate DATETIME,
    BulkCalculationEndDate DATETIME, IsSingleWorkingRule TINYINT(1))
BEGIN
    CALL Clocking_CalculateRange(WorkingRuleIDref, EmployeeIDref, BulkCalculationStartDate, BulkCalculationEndDate);
    SELECT '' AS Result;
END //

CREATE PROCEDURE Clocking_CalculateRange(WorkingRuleIDref INT, EmployeeIDref INT, fromDate DATE, toDate DATE)
BEGIN
    DECLARE startDate DATE DEFAULT IFNULL(fromDate, (SELECT MIN(ClockingDateTime) FROM ActualClockings));
    DECLARE endDate DATE DEFAULT IFNULL(toDate, '9999-12-31');
    DROP TEMPORARY TABLE IF EXISTS tmpClockings;
    CREATE TEMPORARY TABLE tmpClockings AS
    SELECT a.ActualClockingID, a.EmployeeIDref, DATE(a.ClockingDateTime) AS ShiftDate, a.ClockingDateTime,
           ROW_NUMBER() OVER (PARTITION BY a.EmployeeIDref, DATE(a.ClockingDateTime) ORDER BY a.ClockingDateTime) AS rn,
           LAG(a.ClockingDateTime) OVER (PARTITION BY a.EmployeeIDref, DATE(a.ClockingDateTime) ORDER BY a.ClockingDateTime) AS prevAt
      FROM ActualClockings a
     WHERE a.ClockingDateTime >= startDate AND DATE(a.ClockingDateTime) <= endDate
       AND (EmployeeIDref IS NULL OR a.EmployeeIDref = EmployeeIDref)
       AND (WorkingRuleIDref IS NULL OR a.EmployeeIDref IN
            (SELECT w.EmployeeIDref FROM EmployeeWorkingRules w WHERE w.WorkingRuleIDref = WorkingRuleIDref AND w.IsActive = 1));
    UPDATE ActualClockings a JOIN tmpClockings t ON t.ActualClockingID = a.ActualClockingID
       SET a.ClockingType = IF(t.rn % 2 = 1, 'I', 'O');
    DELETE d FROM EmployeeTimeSheetDetails d
     WHERE d.IsManuallyAdjusted = 0 AND d.ShiftDate BETWEEN startDate AND endDate
       AND d.EmployeeIDref IN (SELECT t.EmployeeIDref FROM tmpClockings t);
    INSERT INTO EmployeeTimeSheetDetails (EmployeeIDref, WorkingRuleIDref, ShiftDate, FirstIn, LastOut, WorkedMinutes, PaidMinutes, IsForgotten, HasClockingError, ErrorMessage, CalculatedDate)
    SELECT g.EmployeeIDref,
           (SELECT w.WorkingRuleIDref FROM EmployeeWorkingRules w WHERE w.EmployeeIDref = g.EmployeeIDref AND w.IsActive = 1
               AND IFNULL(w.StartDate, g.ShiftDate) <= g.ShiftDate AND IFNULL(w.EndDate, g.ShiftDate) >= g.ShiftDate
             ORDER BY w.StartDate DESC LIMIT 1),
           g.ShiftDate, g.FirstIn, g.LastOut, g.Worked, g.Worked, g.Odd, g.Odd, IF(g.Odd = 1, 'Missing clocking', NULL), NOW()
      FROM (SELECT t.EmployeeIDref, t.ShiftDate, MIN(t.ClockingDateTime) AS FirstIn,
                   IF(COUNT(*) > 1, MAX(t.ClockingDateTime), NULL) AS LastOut,
                   SUM(IF(t.rn % 2 = 0, TIMESTAMPDIFF(MINUTE, t.prevAt, t.ClockingDateTime), 0)) AS Worked,
                   COUNT(*) % 2 AS Odd
              FROM tmpClockings t GROUP BY t.EmployeeIDref, t.ShiftDate) g
     WHERE NOT EXISTS (SELECT 1 FROM EmployeeTimeSheetDetails d WHERE d.EmployeeIDref = g.EmployeeIDref AND d.ShiftDate = g.ShiftDate);
    DROP TEMPORARY TABLE tmpClockings;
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
