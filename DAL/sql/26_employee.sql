-- Employees (clsEmployeeDAL): add, edit, find, page, export, terminate, delete and import, the
-- licensed employee limit, employee warnings and the Temp_Date check. An employee's leave
-- entitlements, working rules, applied patterns and terminals travel as XML: one Package element a
-- row, attributes named as the table columns. Status 'Active' employees count towards the limit.

DROP VIEW IF EXISTS vEmployeeDetails;
DROP FUNCTION IF EXISTS fn_EmployeeVisible;
DROP FUNCTION IF EXISTS fn_EmployeeRoom;
DROP PROCEDURE IF EXISTS Employee_Match;
DROP PROCEDURE IF EXISTS Employee_SaveDetails;
DROP PROCEDURE IF EXISTS Employee_Insert;
DROP PROCEDURE IF EXISTS Employee_Update;
DROP PROCEDURE IF EXISTS Employee_SelectById;
DROP PROCEDURE IF EXISTS Employee_SelectAllActive;
DROP PROCEDURE IF EXISTS Employee_SelectCustomRecords;
DROP PROCEDURE IF EXISTS Employee_SelectCustomRecordsByWorkingRuleAndDate;
DROP PROCEDURE IF EXISTS Employee_SelectCustomPagingData;
DROP PROCEDURE IF EXISTS Employee_SelectEmployeeExportData;
DROP PROCEDURE IF EXISTS Employee_Terminate;
DROP PROCEDURE IF EXISTS Employee_Delete;
DROP PROCEDURE IF EXISTS Employee_ImportDataFile;
DROP PROCEDURE IF EXISTS Employee_ValidateEmployeeLimit;
DROP PROCEDURE IF EXISTS EmployeeWarnings_SelectCustomRecords;
DROP PROCEDURE IF EXISTS Temp_Date;

-- The employee row with the names of what it refers to (the EAL loaders read these columns).
CREATE VIEW vEmployeeDetails AS
SELECT e.*, CONCAT(e.FirstName, ' ', e.LastName) AS EmployeeName, c.CompanyCode, c.CompanyName, b.BranchName,
       d.DepartmentName, ds.DesignationName, g.GradeName, p.PayrollCalendarName
  FROM Employee e
  LEFT JOIN Company c ON c.CompanyId = e.CompanyIdRef
  LEFT JOIN Branch b ON b.BranchId = e.BranchIdRef
  LEFT JOIN Department d ON d.DepartmentId = e.DepartmentIdRef
  LEFT JOIN Designation ds ON ds.DesignationId = e.DesignationIdRef
  LEFT JOIN Grade g ON g.GradeId = e.GradeIdRef
  LEFT JOIN PayrollCalendar p ON p.PayrollCalendarId = e.PayrollCalendarIdref;

DELIMITER //

-- Whether user u may see an employee of this company, branch, department, designation and grade:
-- a user with no rows of a kind sees every value of that kind.
CREATE FUNCTION fn_EmployeeVisible(u INT, c INT, b INT, d INT, ds INT, g INT) RETURNS TINYINT READS SQL DATA
RETURN u IS NULL
    OR ((NOT EXISTS (SELECT 1 FROM UserCompany x WHERE x.UserIdRef = u) OR EXISTS (SELECT 1 FROM UserCompany x WHERE x.UserIdRef = u AND x.CompanyIdRef = c))
    AND (NOT EXISTS (SELECT 1 FROM UserBranch x WHERE x.UserIdRef = u) OR EXISTS (SELECT 1 FROM UserBranch x WHERE x.UserIdRef = u AND x.BranchIdRef = b))
    AND (NOT EXISTS (SELECT 1 FROM UserDepartment x WHERE x.UserIdRef = u) OR EXISTS (SELECT 1 FROM UserDepartment x WHERE x.UserIdRef = u AND x.DepartmentIdRef = d))
    AND (NOT EXISTS (SELECT 1 FROM UserDesignation x WHERE x.UserIdRef = u) OR EXISTS (SELECT 1 FROM UserDesignation x WHERE x.UserIdRef = u AND x.DesignationIdRef = ds))
    AND (NOT EXISTS (SELECT 1 FROM UserGrade x WHERE x.UserIdRef = u) OR EXISTS (SELECT 1 FROM UserGrade x WHERE x.UserIdRef = u AND x.GradeIdRef = g))) //

-- How many more active employees the stored licence allows (0 or less: none). The limit is the
-- newest licence row's NoOfEmployee, lowered to the caller's NoOfEmployeeLimit when one is given;
-- a stored value that is not a plain number (sealed) leaves the caller's reading of it. With no
-- licence stored, or no count in it, the limit is 0.
CREATE FUNCTION fn_EmployeeRoom(requested BIGINT) RETURNS BIGINT READS SQL DATA
BEGIN
    DECLARE stored VARCHAR(500) DEFAULT TRIM((SELECT NoOfEmployee FROM LicenseInfo ORDER BY LicenseInfoID DESC LIMIT 1));
    RETURN CASE WHEN IFNULL(stored, '') = '' THEN 0
                WHEN stored REGEXP '^[0-9]+$' THEN IF(requested > 0, LEAST(requested, CAST(stored AS UNSIGNED)), CAST(stored AS UNSIGNED))
                ELSE IFNULL(requested, 0) END
         - (SELECT COUNT(*) FROM Employee WHERE EmployeeStatus = 'Active');
END //

-- Fills tmpEmpMatch with the ids of the employees the filters and the user's rights let through
-- (a NULL filter is off; texts match anywhere; EmployeeStatus may be a comma list).
CREATE PROCEDURE Employee_Match(UserIdRef INT, EmployeeId INT, EmployeeStatus VARCHAR(200), EmployeeCode VARCHAR(100),
    FirstName VARCHAR(100), LastName VARCHAR(100), CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT, ClockingNumber VARCHAR(50))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpEmpMatch;
    CREATE TEMPORARY TABLE tmpEmpMatch AS
    SELECT e.EmployeeId FROM Employee e
     WHERE (IFNULL(EmployeeId, 0) = 0 OR e.EmployeeId = EmployeeId)
       AND (IFNULL(EmployeeStatus, '') = '' OR FIND_IN_SET(e.EmployeeStatus, REPLACE(EmployeeStatus, ', ', ',')))
       AND (EmployeeCode IS NULL OR e.EmployeeCode LIKE CONCAT('%', EmployeeCode, '%'))
       AND (FirstName IS NULL OR e.FirstName LIKE CONCAT('%', FirstName, '%'))
       AND (LastName IS NULL OR e.LastName LIKE CONCAT('%', LastName, '%'))
       AND (CompanyIdRef IS NULL OR e.CompanyIdRef = CompanyIdRef)
       AND (BranchIdRef IS NULL OR e.BranchIdRef = BranchIdRef)
       AND (DepartmentIdRef IS NULL OR e.DepartmentIdRef = DepartmentIdRef)
       AND (ClockingNumber IS NULL OR e.ClockingNumber LIKE CONCAT('%', TRIM(ClockingNumber), '%'))
       AND fn_EmployeeVisible(UserIdRef, e.CompanyIdRef, e.BranchIdRef, e.DepartmentIdRef, e.DesignationIdRef, e.GradeIdRef);
END //

-- Saves the employee's detail rows from the XML tables, each the full set. Leave entitlements and
-- applied patterns sent with their id are kept (with their periods / shift days), those not sent
-- are removed, the others added; a new applied pattern lays its pattern's days from AppliedFromDate
-- to AppliedToDate (open-ended: one year on). Working rules and terminals are replaced.
CREATE PROCEDURE Employee_SaveDetails(emp INT, xLeave LONGTEXT, xRules LONGTEXT, xPatterns LONGTEXT, xDevices LONGTEXT,
    byUser INT, at DATETIME)
BEGIN
    DECLARE lastPattern INT DEFAULT (SELECT IFNULL(MAX(AppliedPatternID), 0) FROM AppliedPatterns);
    DELETE FROM EmployeeLeaves WHERE EmployeeIDref = emp
       AND NOT FIND_IN_SET(EmployeeLeaveID, REPLACE(ExtractValue(IFNULL(xLeave, ''), '//Package/@EmployeeLeaveID'), ' ', ','));
    INSERT INTO EmployeeLeaves (EmployeeLeaveID, EmployeeIDref, AbsenceCodeIDref, StartDate, EndDate, Entitlement, EntitlementUnit,
        CarryForward, PeriodMonths, IsActive, CreatedBy, CreatedDate)
    SELECT (SELECT l.EmployeeLeaveID FROM EmployeeLeaves l WHERE l.EmployeeIDref = emp AND l.EmployeeLeaveID = fn_XmlAttr(xLeave, s.seq, 'EmployeeLeaveID')),
           emp, NULLIF(fn_XmlAttr(xLeave, s.seq, 'AbsenceCodeIDref'), '0'), fn_ParseDate(fn_XmlAttr(xLeave, s.seq, 'StartDate')),
           fn_ParseDate(fn_XmlAttr(xLeave, s.seq, 'EndDate')), fn_XmlAttr(xLeave, s.seq, 'Entitlement'), fn_XmlAttr(xLeave, s.seq, 'EntitlementUnit'),
           fn_XmlAttr(xLeave, s.seq, 'CarryForward'), IFNULL(fn_XmlAttr(xLeave, s.seq, 'PeriodMonths'), 12),
           IF(fn_XmlAttr(xLeave, s.seq, 'IsActive') IN ('false', '0'), 0, 1), byUser, at
      FROM seq_1_to_100000 s WHERE s.seq <= ExtractValue(IFNULL(xLeave, ''), 'count(//Package)')
    ON DUPLICATE KEY UPDATE AbsenceCodeIDref = VALUES(AbsenceCodeIDref), StartDate = VALUES(StartDate), EndDate = VALUES(EndDate),
           Entitlement = VALUES(Entitlement), EntitlementUnit = VALUES(EntitlementUnit), CarryForward = VALUES(CarryForward),
           PeriodMonths = VALUES(PeriodMonths), IsActive = VALUES(IsActive), ModifiedBy = byUser, ModifiedDate = at;

    DELETE FROM EmployeeWorkingRules WHERE EmployeeIDref = emp;
    INSERT INTO EmployeeWorkingRules (EmployeeIDref, WorkingRuleIDref, StartDate, EndDate, CreatedBy, CreatedDate)
    SELECT emp, fn_XmlAttr(xRules, s.seq, 'WorkingRuleIDref'), fn_ParseDate(fn_XmlAttr(xRules, s.seq, 'StartDate')),
           fn_ParseDate(fn_XmlAttr(xRules, s.seq, 'EndDate')), byUser, at
      FROM seq_1_to_100000 s WHERE s.seq <= ExtractValue(IFNULL(xRules, ''), 'count(//Package)');

    DELETE FROM EmployeeDeviceConfiguration WHERE EmployeeIDref = emp;
    INSERT IGNORE INTO EmployeeDeviceConfiguration (EmployeeIDref, ClockingDeviceConfigIDref, CreatedBy, CreatedDate)
    SELECT emp, fn_XmlAttr(xDevices, s.seq, 'ClockingDeviceConfigIDref'), byUser, at
      FROM seq_1_to_100000 s WHERE s.seq <= ExtractValue(IFNULL(xDevices, ''), 'count(//Package)');

    DELETE FROM AppliedPatterns WHERE AppliedToEmployeeIDref = emp
       AND NOT FIND_IN_SET(AppliedPatternID, REPLACE(ExtractValue(IFNULL(xPatterns, ''), '//Package/@AppliedPatternID'), ' ', ','));
    INSERT INTO AppliedPatterns (SchedulePatternIdref, AppliedToEmployeeIDref, AppliedFromDate, AppliedToDate, WorkingRuleIDref, CreatedBy, CreatedDate)
    SELECT fn_XmlAttr(xPatterns, s.seq, 'SchedulePatternIdref'), emp, fn_ParseDate(fn_XmlAttr(xPatterns, s.seq, 'AppliedFromDate')),
           fn_ParseDate(fn_XmlAttr(xPatterns, s.seq, 'AppliedToDate')), NULLIF(fn_XmlAttr(xPatterns, s.seq, 'WorkingRuleIDref'), '0'), byUser, at
      FROM seq_1_to_100000 s WHERE s.seq <= ExtractValue(IFNULL(xPatterns, ''), 'count(//Package)')
       AND NOT EXISTS (SELECT 1 FROM AppliedPatterns a WHERE a.AppliedToEmployeeIDref = emp AND a.AppliedPatternID = fn_XmlAttr(xPatterns, s.seq, 'AppliedPatternID'));
    INSERT INTO EmployeeShiftSchedules (ShiftScheduleIDref, EmployeeIDref, ShiftDate, AppliedPatternIDref, CreatedBy, CreatedDate)
    SELECT pd.ShiftScheduleIDref, emp, a.AppliedFromDate + INTERVAL s.seq DAY, a.AppliedPatternID, byUser, at
      FROM AppliedPatterns a
      JOIN SchedulePatterns p ON p.SchedulePatternID = a.SchedulePatternIdref
      JOIN seq_0_to_36600 s ON a.AppliedFromDate + INTERVAL s.seq DAY <= IFNULL(a.AppliedToDate, a.AppliedFromDate + INTERVAL 1 YEAR - INTERVAL 1 DAY)
      JOIN SchedulePatternDetails pd ON pd.SchedulePatternIDref = p.SchedulePatternID
       AND pd.DayNo = s.seq MOD (DATEDIFF(p.PatternEndDate, p.PatternStartDate) + 1)
     WHERE a.AppliedToEmployeeIDref = emp AND a.AppliedPatternID > lastPattern;
END //

-- Returns the new employee's id, or -1 (nothing saved) when an active employee would go past the
-- licensed limit. A repeated EmployeeCode fails on the unique key.
CREATE PROCEDURE Employee_Insert(NoOfEmployeeLimit BIGINT, ClockingNumber VARCHAR(50), CompanyIdRef INT, BranchIdRef INT,
    DepartmentIdRef INT, DesignationIdRef INT, GradeIdRef INT, EmployeeCode VARCHAR(100), Title VARCHAR(20), FirstName VARCHAR(100),
    MiddleNameInitial VARCHAR(50), LastName VARCHAR(100), StartDate DATETIME, Gender VARCHAR(10), BirthDate DATETIME,
    MaritalStatus INT, Children INT, Religion VARCHAR(100), Nationality VARCHAR(100), PayrollNumber VARCHAR(50), Mobile VARCHAR(50),
    Email VARCHAR(200), FaxNo VARCHAR(50), Address VARCHAR(500), PostalCode VARCHAR(20), Telephone1 VARCHAR(50), UserName VARCHAR(100),
    Password VARCHAR(500), IsAllowEmployeeClocking TINYINT(1), IsAllowEmployeeInformation TINYINT(1), Telephone2 VARCHAR(50),
    EmploymentType VARCHAR(50), NextOfKin_FirstName VARCHAR(100), NextOfKin_LastName VARCHAR(100), NextOfKin_Address VARCHAR(500),
    NextOfKin_PostCode VARCHAR(20), NextOfKin_Telephone VARCHAR(50), NextOfKin_Mobile VARCHAR(50), NextOfKin_FirstName2 VARCHAR(100),
    NextOfKin_LastName2 VARCHAR(100), NextOfKin_Address2 VARCHAR(500), NextOfKin_PostCode2 VARCHAR(20), NextOfKin_Telephone2 VARCHAR(50),
    NextOfKin_Mobile2 VARCHAR(50), SignedContract VARCHAR(50), WorkingTimeDirectiveWaiver TINYINT(1), ReasonForResignation VARCHAR(500),
    ResignedDate DATETIME, EmployeeStatus VARCHAR(20), CreatedBy INT, CreatedDate DATETIME, XMLLeaveEntitlementDetails LONGTEXT,
    XMLWorkingRuleDetails LONGTEXT, XMLAppliedPatternDetails LONGTEXT, XMLEmployeeDeviceConfig LONGTEXT)
BEGIN
    DECLARE newId INT;
    SET EmployeeStatus = IFNULL(NULLIF(TRIM(EmployeeStatus), ''), 'Active');
    IF EmployeeStatus = 'Active' AND fn_EmployeeRoom(NoOfEmployeeLimit) <= 0 THEN
        SELECT -1;
    ELSE
        INSERT INTO Employee (ClockingNumber, CompanyIdRef, BranchIdRef, DepartmentIdRef, DesignationIdRef, GradeIdRef, EmployeeCode, Title,
            FirstName, MiddleNameInitial, LastName, StartDate, Gender, BirthDate, MaritalStatus, Children, Religion, Nationality, PayrollNumber,
            Mobile, Email, FaxNo, Address, PostalCode, Telephone1, UserName, Password, IsAllowEmployeeClocking, IsAllowEmployeeInformation,
            Telephone2, EmploymentType, NextOfKin_FirstName, NextOfKin_LastName, NextOfKin_Address, NextOfKin_PostCode, NextOfKin_Telephone,
            NextOfKin_Mobile, NextOfKin_FirstName2, NextOfKin_LastName2, NextOfKin_Address2, NextOfKin_PostCode2, NextOfKin_Telephone2,
            NextOfKin_Mobile2, SignedContract, WorkingTimeDirectiveWaiver, ReasonForResignation, ResignedDate, EmployeeStatus, CreatedBy, CreatedDate)
        VALUES (ClockingNumber, CompanyIdRef, BranchIdRef, DepartmentIdRef, DesignationIdRef, GradeIdRef, EmployeeCode, Title,
            FirstName, MiddleNameInitial, LastName, StartDate, Gender, BirthDate, MaritalStatus, Children, Religion, Nationality, PayrollNumber,
            Mobile, Email, FaxNo, Address, PostalCode, Telephone1, UserName, Password, IFNULL(IsAllowEmployeeClocking, 0), IFNULL(IsAllowEmployeeInformation, 0),
            Telephone2, EmploymentType, NextOfKin_FirstName, NextOfKin_LastName, NextOfKin_Address, NextOfKin_PostCode, NextOfKin_Telephone,
            NextOfKin_Mobile, NextOfKin_FirstName2, NextOfKin_LastName2, NextOfKin_Address2, NextOfKin_PostCode2, NextOfKin_Telephone2,
            NextOfKin_Mobile2, SignedContract, IFNULL(WorkingTimeDirectiveWaiver, 0), ReasonForResignation, ResignedDate, EmployeeStatus, CreatedBy, CreatedDate);
        SET newId = LAST_INSERT_ID();
        CALL Employee_SaveDetails(newId, XMLLeaveEntitlementDetails, XMLWorkingRuleDetails, XMLAppliedPatternDetails, XMLEmployeeDeviceConfig, CreatedBy, CreatedDate);
        SELECT newId;
    END IF;
END //

-- Every field takes the value sent (one left out is cleared; a blank status keeps the stored one).
-- Returns the employee's id, or -1 (nothing saved) when making an employee active again would go
-- past the licensed limit.
CREATE PROCEDURE Employee_Update(EmployeeId INT, NoOfEmployeeLimit BIGINT, ClockingNumber VARCHAR(50), CompanyIdRef INT, BranchIdRef INT,
    DepartmentIdRef INT, DesignationIdRef INT, GradeIdRef INT, Title VARCHAR(20), FirstName VARCHAR(100), MiddleNameInitial VARCHAR(50),
    LastName VARCHAR(100), StartDate DATETIME, Gender VARCHAR(10), BirthDate DATETIME, MaritalStatus INT, Children INT, Religion VARCHAR(100),
    Nationality VARCHAR(100), PayrollNumber VARCHAR(50), Mobile VARCHAR(50), Email VARCHAR(200), FaxNo VARCHAR(50), Address VARCHAR(500),
    UserName VARCHAR(100), Password VARCHAR(500), IsAllowEmployeeClocking TINYINT(1), IsAllowEmployeeInformation TINYINT(1),
    PostalCode VARCHAR(20), Telephone1 VARCHAR(50), Telephone2 VARCHAR(50), EmploymentType VARCHAR(50), NextOfKin_FirstName VARCHAR(100),
    NextOfKin_LastName VARCHAR(100), NextOfKin_Address VARCHAR(500), NextOfKin_PostCode VARCHAR(20), NextOfKin_Telephone VARCHAR(50),
    NextOfKin_Mobile VARCHAR(50), NextOfKin_FirstName2 VARCHAR(100), NextOfKin_LastName2 VARCHAR(100), NextOfKin_Address2 VARCHAR(500),
    NextOfKin_PostCode2 VARCHAR(20), NextOfKin_Telephone2 VARCHAR(50), NextOfKin_Mobile2 VARCHAR(50), SignedContract VARCHAR(50),
    WorkingTimeDirectiveWaiver TINYINT(1), ResignedDate DATETIME, ReasonForResignation VARCHAR(500), EmployeeStatus VARCHAR(20),
    ModifiedBy INT, ModifiedDate DATETIME, XMLLeaveEntitlementDetails LONGTEXT, XMLWorkingRuleDetails LONGTEXT,
    XMLAppliedPatternDetails LONGTEXT, XMLEmployeeDeviceConfig LONGTEXT)
BEGIN
    DECLARE oldStatus VARCHAR(20) DEFAULT (SELECT e.EmployeeStatus FROM Employee e WHERE e.EmployeeId = EmployeeId);
    SET EmployeeStatus = IFNULL(NULLIF(TRIM(EmployeeStatus), ''), oldStatus);
    IF EmployeeStatus = 'Active' AND oldStatus <> 'Active' AND fn_EmployeeRoom(NoOfEmployeeLimit) <= 0 THEN
        SELECT -1;
    ELSE
        UPDATE Employee e SET e.ClockingNumber = ClockingNumber, e.CompanyIdRef = CompanyIdRef, e.BranchIdRef = BranchIdRef,
               e.DepartmentIdRef = DepartmentIdRef, e.DesignationIdRef = DesignationIdRef, e.GradeIdRef = GradeIdRef, e.Title = Title,
               e.FirstName = FirstName, e.MiddleNameInitial = MiddleNameInitial, e.LastName = LastName, e.StartDate = StartDate,
               e.Gender = Gender, e.BirthDate = BirthDate, e.MaritalStatus = MaritalStatus, e.Children = Children, e.Religion = Religion,
               e.Nationality = Nationality, e.PayrollNumber = PayrollNumber, e.Mobile = Mobile, e.Email = Email, e.FaxNo = FaxNo,
               e.Address = Address, e.UserName = UserName, e.Password = Password,
               e.IsAllowEmployeeClocking = IFNULL(IsAllowEmployeeClocking, 0), e.IsAllowEmployeeInformation = IFNULL(IsAllowEmployeeInformation, 0),
               e.PostalCode = PostalCode, e.Telephone1 = Telephone1, e.Telephone2 = Telephone2, e.EmploymentType = EmploymentType,
               e.NextOfKin_FirstName = NextOfKin_FirstName, e.NextOfKin_LastName = NextOfKin_LastName, e.NextOfKin_Address = NextOfKin_Address,
               e.NextOfKin_PostCode = NextOfKin_PostCode, e.NextOfKin_Telephone = NextOfKin_Telephone, e.NextOfKin_Mobile = NextOfKin_Mobile,
               e.NextOfKin_FirstName2 = NextOfKin_FirstName2, e.NextOfKin_LastName2 = NextOfKin_LastName2, e.NextOfKin_Address2 = NextOfKin_Address2,
               e.NextOfKin_PostCode2 = NextOfKin_PostCode2, e.NextOfKin_Telephone2 = NextOfKin_Telephone2, e.NextOfKin_Mobile2 = NextOfKin_Mobile2,
               e.SignedContract = SignedContract, e.WorkingTimeDirectiveWaiver = IFNULL(WorkingTimeDirectiveWaiver, 0),
               e.ResignedDate = ResignedDate, e.ReasonForResignation = ReasonForResignation, e.EmployeeStatus = EmployeeStatus,
               e.ModifiedBy = ModifiedBy, e.ModifiedDate = ModifiedDate
         WHERE e.EmployeeId = EmployeeId;
        CALL Employee_SaveDetails(EmployeeId, XMLLeaveEntitlementDetails, XMLWorkingRuleDetails, XMLAppliedPatternDetails, XMLEmployeeDeviceConfig, ModifiedBy, ModifiedDate);
        SELECT EmployeeId;
    END IF;
END //

-- The employee, then its leave entitlements, working rules, applied patterns and terminals.
CREATE PROCEDURE Employee_SelectById(EmployeeId INT)
BEGIN
    SELECT v.* FROM vEmployeeDetails v WHERE v.EmployeeId = EmployeeId;
    SELECT l.*, a.AbsenceCode, a.Description AS AbsenceCodeDescription
      FROM EmployeeLeaves l LEFT JOIN AbsenceCode a ON a.AbsenceCodeId = l.AbsenceCodeIDref
     WHERE l.EmployeeIDref = EmployeeId ORDER BY l.EmployeeLeaveID;
    SELECT w.*, r.WorkingRuleName
      FROM EmployeeWorkingRules w JOIN WorkingRules r ON r.WorkingRuleID = w.WorkingRuleIDref
     WHERE w.EmployeeIDref = EmployeeId ORDER BY w.StartDate;
    SELECT a.*, p.PatternName
      FROM AppliedPatterns a LEFT JOIN SchedulePatterns p ON p.SchedulePatternID = a.SchedulePatternIdref
     WHERE a.AppliedToEmployeeIDref = EmployeeId ORDER BY a.AppliedFromDate;
    SELECT d.*, c.TerminalName, c.IPAddress, c.ClockingDeviceIDref
      FROM EmployeeDeviceConfiguration d JOIN ClockingDeviceConfiguration c ON c.ClockingDeviceConfigurationID = d.ClockingDeviceConfigIDref
     WHERE d.EmployeeIDref = EmployeeId ORDER BY c.TerminalName;
END //

CREATE PROCEDURE Employee_SelectAllActive(UserIdRef INT)
BEGIN
    CALL Employee_Match(UserIdRef, NULL, 'Active', NULL, NULL, NULL, NULL, NULL, NULL, NULL);
    SELECT v.EmployeeId, v.EmployeeCode, v.ClockingNumber, v.FirstName, v.LastName, v.EmployeeName, v.CompanyIdRef, v.BranchIdRef,
           v.DepartmentIdRef, v.StartDate
      FROM vEmployeeDetails v JOIN tmpEmpMatch m ON m.EmployeeId = v.EmployeeId
     ORDER BY v.EmployeeCode;
END //

CREATE PROCEDURE Employee_SelectCustomRecords(UserIdRef INT, EmployeeStatus VARCHAR(200), EmployeeCode VARCHAR(100), FirstName VARCHAR(100),
    LastName VARCHAR(100), CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT, ClockingNumber VARCHAR(50), EmployeeId INT,
    PayrollCalendarIdref INT)
BEGIN
    CALL Employee_Match(UserIdRef, EmployeeId, EmployeeStatus, EmployeeCode, FirstName, LastName, CompanyIdRef, BranchIdRef, DepartmentIdRef, ClockingNumber);
    SELECT v.* FROM vEmployeeDetails v JOIN tmpEmpMatch m ON m.EmployeeId = v.EmployeeId
     WHERE PayrollCalendarIdref IS NULL OR v.PayrollCalendarIdref = PayrollCalendarIdref
     ORDER BY v.EmployeeCode;
END //

-- The employees working under the working rule on ShiftDate (either left out: any), with that rule.
CREATE PROCEDURE Employee_SelectCustomRecordsByWorkingRuleAndDate(UserIdRef INT, ShiftDate DATE, WorkingRuleIdRef INT, EmployeeId INT,
    EmployeeStatus VARCHAR(200), EmployeeCode VARCHAR(100), CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT, ClockingNumber VARCHAR(50))
BEGIN
    CALL Employee_Match(UserIdRef, EmployeeId, EmployeeStatus, EmployeeCode, NULL, NULL, CompanyIdRef, BranchIdRef, DepartmentIdRef, ClockingNumber);
    SELECT v.*, w.WorkingRuleIDref, r.WorkingRuleName
      FROM vEmployeeDetails v JOIN tmpEmpMatch m ON m.EmployeeId = v.EmployeeId
      JOIN EmployeeWorkingRules w ON w.EmployeeWorkingRuleID =
           (SELECT x.EmployeeWorkingRuleID FROM EmployeeWorkingRules x
             WHERE x.EmployeeIDref = v.EmployeeId AND x.IsActive = 1 AND (WorkingRuleIdRef IS NULL OR x.WorkingRuleIDref = WorkingRuleIdRef)
               AND (ShiftDate IS NULL OR (IFNULL(x.StartDate, ShiftDate) <= ShiftDate AND IFNULL(x.EndDate, ShiftDate) >= ShiftDate))
             ORDER BY x.StartDate DESC LIMIT 1)
      JOIN WorkingRules r ON r.WorkingRuleID = w.WorkingRuleIDref
     ORDER BY v.EmployeeCode;
END //

-- PageIndex counts from 1; the second result is the number of matching employees.
CREATE PROCEDURE Employee_SelectCustomPagingData(EmployeeStatus VARCHAR(200), PageIndex INT, PageRecord INT, SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), UserIdRef INT, EmployeeCode VARCHAR(100), FirstName VARCHAR(100), LastName VARCHAR(100), CompanyIdRef INT,
    BranchIdRef INT, DepartmentIdRef INT, ClockingNumber VARCHAR(50))
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(PageRecord, 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    CALL Employee_Match(UserIdRef, NULL, EmployeeStatus, EmployeeCode, FirstName, LastName, CompanyIdRef, BranchIdRef, DepartmentIdRef, ClockingNumber);
    SELECT * FROM (SELECT v.*, CASE SortExpression WHEN 'ClockingNumber' THEN v.ClockingNumber WHEN 'FirstName' THEN v.FirstName
                       WHEN 'LastName' THEN v.LastName WHEN 'EmployeeName' THEN v.EmployeeName WHEN 'CompanyName' THEN v.CompanyName
                       WHEN 'BranchName' THEN v.BranchName WHEN 'DepartmentName' THEN v.DepartmentName
                       WHEN 'EmployeeStatus' THEN v.EmployeeStatus ELSE v.EmployeeCode END AS SortKey
                     FROM vEmployeeDetails v JOIN tmpEmpMatch m ON m.EmployeeId = v.EmployeeId) t
     ORDER BY IF(UPPER(SortDirection) = 'DESC', NULL, t.SortKey) ASC, IF(UPPER(SortDirection) = 'DESC', t.SortKey, NULL) DESC, t.EmployeeId
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpEmpMatch;
END //

-- The export sheet: the columns Employee_ImportDataFile reads back, plus the employee's terminals.
-- NoOfTerminals keeps the employees enrolled on that many terminals.
CREATE PROCEDURE Employee_SelectEmployeeExportData(EmployeeStatus VARCHAR(200), UserIdRef INT, EmployeeCode VARCHAR(100), FirstName VARCHAR(100),
    LastName VARCHAR(100), CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT, ClockingNumber VARCHAR(50), NoOfTerminals INT)
BEGIN
    CALL Employee_Match(UserIdRef, NULL, EmployeeStatus, EmployeeCode, FirstName, LastName, CompanyIdRef, BranchIdRef, DepartmentIdRef, ClockingNumber);
    SELECT t.* FROM (
        SELECT v.EmployeeCode, v.ClockingNumber, v.Title, v.FirstName, v.MiddleNameInitial, v.LastName, v.Gender, v.BirthDate, v.StartDate,
               v.CompanyName AS Company, v.BranchName AS Branch, v.DepartmentName AS Department, v.DesignationName AS Designation,
               v.GradeName AS Grade, v.PayrollNumber, v.Email, v.Mobile, v.Telephone1, v.Address, v.PostalCode, v.EmployeeStatus,
               (SELECT COUNT(*) FROM EmployeeDeviceConfiguration d WHERE d.EmployeeIDref = v.EmployeeId) AS NoOfTerminals,
               (SELECT GROUP_CONCAT(c.TerminalName ORDER BY c.TerminalName SEPARATOR ', ') FROM EmployeeDeviceConfiguration d
                  JOIN ClockingDeviceConfiguration c ON c.ClockingDeviceConfigurationID = d.ClockingDeviceConfigIDref
                 WHERE d.EmployeeIDref = v.EmployeeId) AS Terminals
          FROM vEmployeeDetails v JOIN tmpEmpMatch m ON m.EmployeeId = v.EmployeeId) t
     WHERE IFNULL(NoOfTerminals, 0) = 0 OR t.NoOfTerminals = NoOfTerminals
     ORDER BY t.EmployeeCode;
END //

-- Marks the employee terminated (resigned on ModifiedDate unless a resignation date is stored);
-- returns 1, or 0 when there is no such employee still to terminate.
CREATE PROCEDURE Employee_Terminate(EmployeeId INT, ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE Employee e SET e.EmployeeStatus = 'Terminated', e.ResignedDate = IFNULL(e.ResignedDate, IFNULL(ModifiedDate, NOW())),
           e.ModifiedBy = ModifiedBy, e.ModifiedDate = ModifiedDate
     WHERE e.EmployeeId = EmployeeId AND e.EmployeeStatus <> 'Terminated';
    SELECT ROW_COUNT();
END //

-- Refused (error 1451, SqlException 547 in the DAL) while the employee has clockings, timesheet
-- days or absence bookings, or a schedule pattern refers to it; its set-up rows go with it.
CREATE PROCEDURE Employee_Delete(EmployeeId INT)
BEGIN
    IF EXISTS (SELECT 1 FROM ActualClockings WHERE EmployeeIDref = EmployeeId)
       OR EXISTS (SELECT 1 FROM EmployeeTimeSheetDetails WHERE EmployeeIDref = EmployeeId)
       OR EXISTS (SELECT 1 FROM AbsenceBookings WHERE EmployeeIdref = EmployeeId) THEN
        SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1451, MESSAGE_TEXT = 'The employee has clockings, timesheets or absence bookings';
    END IF;
    DELETE FROM Employee WHERE Employee.EmployeeId = EmployeeId;
END //

-- XMLClockingDataTable: the employee list file as XML, one Package a row with the export's columns
-- (EmployeeCode, ClockingNumber, Title, FirstName, MiddleNameInitial, LastName, Gender, BirthDate,
-- StartDate, Company, Branch, Department, Designation, Grade - each a code or name -, PayrollNumber,
-- Email, Mobile, Telephone1, Address, PostalCode, EmployeeStatus; RowIndex optional). A row missing
-- its code or names, with an unreadable date, an unknown company..grade, an employee code already
-- used, or an active employee past the licensed limit is rejected; the others are added. Returns
-- the rejected rows with ErrorMessage. CreatedBy is the user id (none for an import from the service).
CREATE PROCEDURE Employee_ImportDataFile(NoOfEmployeeLimit BIGINT, CreatedBy VARCHAR(50), XMLClockingDataTable LONGTEXT, IsFromService TINYINT(1))
BEGIN
    DECLARE x LONGTEXT DEFAULT IFNULL(XMLClockingDataTable, '');
    DECLARE room BIGINT DEFAULT fn_EmployeeRoom(NoOfEmployeeLimit);
    DECLARE byUser INT DEFAULT IF(IFNULL(IsFromService, 0) = 0 AND CreatedBy REGEXP '^[0-9]+$', CreatedBy, NULL);
    DROP TEMPORARY TABLE IF EXISTS tmpEmpImport;
    CREATE TEMPORARY TABLE tmpEmpImport AS
    SELECT r.*, fn_ParseDate(r.BirthDate) AS BirthAt, fn_ParseDate(r.StartDate) AS StartAt,
           (SELECT CompanyId FROM Company WHERE r.Company IN (CompanyCode, CompanyName) LIMIT 1) AS CompanyIdRef,
           (SELECT BranchId FROM Branch WHERE r.Branch IN (BranchCode, BranchName) LIMIT 1) AS BranchIdRef,
           (SELECT DepartmentId FROM Department WHERE r.Department IN (DepartmentCode, DepartmentName) LIMIT 1) AS DepartmentIdRef,
           (SELECT DesignationId FROM Designation WHERE r.Designation IN (DesignationCode, DesignationName) LIMIT 1) AS DesignationIdRef,
           (SELECT GradeId FROM Grade WHERE r.Grade IN (GradeCode, GradeName) LIMIT 1) AS GradeIdRef,
           ROW_NUMBER() OVER (PARTITION BY r.EmployeeCode ORDER BY r.seq) AS CodeNo, CAST(NULL AS CHAR(200)) AS ErrorMessage
      FROM (SELECT s.seq, IFNULL(fn_XmlAttr(x, s.seq, 'RowIndex'), s.seq) AS RowIndex,
                   fn_XmlAttr(x, s.seq, 'EmployeeCode') AS EmployeeCode, fn_XmlAttr(x, s.seq, 'ClockingNumber') AS ClockingNumber,
                   fn_XmlAttr(x, s.seq, 'Title') AS Title, fn_XmlAttr(x, s.seq, 'FirstName') AS FirstName,
                   fn_XmlAttr(x, s.seq, 'MiddleNameInitial') AS MiddleNameInitial, fn_XmlAttr(x, s.seq, 'LastName') AS LastName,
                   fn_XmlAttr(x, s.seq, 'Gender') AS Gender, fn_XmlAttr(x, s.seq, 'BirthDate') AS BirthDate,
                   fn_XmlAttr(x, s.seq, 'StartDate') AS StartDate, fn_XmlAttr(x, s.seq, 'Company') AS Company,
                   fn_XmlAttr(x, s.seq, 'Branch') AS Branch, fn_XmlAttr(x, s.seq, 'Department') AS Department,
                   fn_XmlAttr(x, s.seq, 'Designation') AS Designation, fn_XmlAttr(x, s.seq, 'Grade') AS Grade,
                   fn_XmlAttr(x, s.seq, 'PayrollNumber') AS PayrollNumber, fn_XmlAttr(x, s.seq, 'Email') AS Email,
                   fn_XmlAttr(x, s.seq, 'Mobile') AS Mobile, fn_XmlAttr(x, s.seq, 'Telephone1') AS Telephone1,
                   fn_XmlAttr(x, s.seq, 'Address') AS Address, fn_XmlAttr(x, s.seq, 'PostalCode') AS PostalCode,
                   IFNULL(fn_XmlAttr(x, s.seq, 'EmployeeStatus'), 'Active') AS EmployeeStatus
              FROM seq_1_to_100000 s WHERE s.seq <= ExtractValue(x, 'count(//Package)')) r;
    UPDATE tmpEmpImport t SET t.ErrorMessage = CASE
        WHEN t.EmployeeCode IS NULL OR t.FirstName IS NULL OR t.LastName IS NULL THEN 'Employee code, first name and last name are required'
        WHEN t.CodeNo > 1 OR EXISTS (SELECT 1 FROM Employee e WHERE e.EmployeeCode = t.EmployeeCode) THEN 'Employee code already exists'
        WHEN t.StartAt IS NULL THEN 'Invalid start date'
        WHEN t.BirthDate IS NOT NULL AND t.BirthAt IS NULL THEN 'Invalid birth date'
        WHEN t.Company IS NOT NULL AND t.CompanyIdRef IS NULL THEN 'Unknown company'
        WHEN t.Branch IS NOT NULL AND t.BranchIdRef IS NULL THEN 'Unknown branch'
        WHEN t.Department IS NOT NULL AND t.DepartmentIdRef IS NULL THEN 'Unknown department'
        WHEN t.Designation IS NOT NULL AND t.DesignationIdRef IS NULL THEN 'Unknown designation'
        WHEN t.Grade IS NOT NULL AND t.GradeIdRef IS NULL THEN 'Unknown grade' END;
    -- Active rows past the room left under the limit, in file order.
    UPDATE tmpEmpImport t JOIN (SELECT seq, ROW_NUMBER() OVER (ORDER BY seq) AS n FROM tmpEmpImport
                                 WHERE ErrorMessage IS NULL AND EmployeeStatus = 'Active') k ON k.seq = t.seq
       SET t.ErrorMessage = 'Employee limit reached'
     WHERE k.n > room;
    INSERT INTO Employee (EmployeeCode, ClockingNumber, Title, FirstName, MiddleNameInitial, LastName, Gender, BirthDate, StartDate,
        CompanyIdRef, BranchIdRef, DepartmentIdRef, DesignationIdRef, GradeIdRef, PayrollNumber, Email, Mobile, Telephone1, Address,
        PostalCode, EmployeeStatus, CreatedBy, CreatedDate)
    SELECT EmployeeCode, ClockingNumber, Title, FirstName, MiddleNameInitial, LastName, Gender, BirthAt, StartAt, CompanyIdRef, BranchIdRef,
           DepartmentIdRef, DesignationIdRef, GradeIdRef, PayrollNumber, Email, Mobile, Telephone1, Address, PostalCode, EmployeeStatus, byUser, NOW()
      FROM tmpEmpImport WHERE ErrorMessage IS NULL ORDER BY seq;
    SELECT RowIndex, ErrorMessage, EmployeeCode, ClockingNumber, Title, FirstName, MiddleNameInitial, LastName, Gender, BirthDate, StartDate,
           Company, Branch, Department, Designation, Grade, PayrollNumber, Email, Mobile, Telephone1, Address, PostalCode, EmployeeStatus
      FROM tmpEmpImport WHERE ErrorMessage IS NOT NULL ORDER BY seq;
    DROP TEMPORARY TABLE tmpEmpImport;
END //

-- '' while the licence allows another active employee, otherwise the reason.
CREATE PROCEDURE Employee_ValidateEmployeeLimit()
BEGIN
    SELECT IF(fn_EmployeeRoom(NULL) > 0, '', 'The licensed number of employees has been reached') AS Result;
END //

-- Warnings of the employees under the working rule (0: any) from PeriodStartDate to the end of
-- that rule's pay period (no rule: on from PeriodStartDate); a page, then the count.
CREATE PROCEDURE EmployeeWarnings_SelectCustomRecords(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    UserIdRef INT, DisplayOnlyClockingErrors TINYINT(1), EmployeeIDref INT, WorkingRuleIdRef INT, PeriodStartDate DATE, CompanyIdRef INT,
    BranchIdRef INT, DepartmentIdRef INT, DesignationIdRef INT, GradeIdRef INT)
BEGIN
    DECLARE pageSize INT DEFAULT IFNULL(NULLIF(PageRecord, 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * pageSize;
    DECLARE rule INT DEFAULT NULLIF(WorkingRuleIdRef, 0);
    DECLARE periodEnd DATE DEFAULT (SELECT IF(t.NoOfDays IS NULL, PeriodStartDate + INTERVAL t.NoOfMonths MONTH, PeriodStartDate + INTERVAL t.NoOfDays DAY) - INTERVAL 1 DAY
                                      FROM WorkingRules r JOIN PayrollPeriodType t ON t.PayrollPeriodTypeID = r.PayrollPeriodTypeID
                                     WHERE r.WorkingRuleID = rule);
    DROP TEMPORARY TABLE IF EXISTS tmpEmpWarnings;
    CREATE TEMPORARY TABLE tmpEmpWarnings AS
    SELECT w.EmployeeWarningID, w.EmployeeIDref, v.EmployeeCode, v.EmployeeName, v.ClockingNumber, w.ShiftDate, w.WarningCodeIDref,
           c.WarningCode, c.WarningName, w.WarningMinutes, w.IsClockingError, w.Description
      FROM EmployeeWarnings w JOIN vEmployeeDetails v ON v.EmployeeId = w.EmployeeIDref JOIN WarningCode c ON c.WarningCodeID = w.WarningCodeIDref
     WHERE (IFNULL(DisplayOnlyClockingErrors, 0) = 0 OR w.IsClockingError = 1)
       AND (EmployeeIDref IS NULL OR w.EmployeeIDref = EmployeeIDref)
       AND (PeriodStartDate IS NULL OR w.ShiftDate >= PeriodStartDate) AND (periodEnd IS NULL OR w.ShiftDate <= periodEnd)
       AND (rule IS NULL OR EXISTS (SELECT 1 FROM EmployeeWorkingRules r WHERE r.EmployeeIDref = w.EmployeeIDref AND r.WorkingRuleIDref = rule
            AND r.IsActive = 1 AND IFNULL(r.StartDate, w.ShiftDate) <= w.ShiftDate AND IFNULL(r.EndDate, w.ShiftDate) >= w.ShiftDate))
       AND (CompanyIdRef IS NULL OR v.CompanyIdRef = CompanyIdRef) AND (BranchIdRef IS NULL OR v.BranchIdRef = BranchIdRef)
       AND (DepartmentIdRef IS NULL OR v.DepartmentIdRef = DepartmentIdRef) AND (DesignationIdRef IS NULL OR v.DesignationIdRef = DesignationIdRef)
       AND (GradeIdRef IS NULL OR v.GradeIdRef = GradeIdRef)
       AND fn_EmployeeVisible(UserIdRef, v.CompanyIdRef, v.BranchIdRef, v.DepartmentIdRef, v.DesignationIdRef, v.GradeIdRef);
    SELECT * FROM (SELECT t.*, CASE SortExpression WHEN 'EmployeeCode' THEN t.EmployeeCode WHEN 'EmployeeName' THEN t.EmployeeName
                       WHEN 'WarningName' THEN t.WarningName WHEN 'WarningCode' THEN t.WarningCode
                       ELSE DATE_FORMAT(t.ShiftDate, '%Y-%m-%d') END AS SortKey FROM tmpEmpWarnings t) s
     ORDER BY IF(UPPER(SortDirection) = 'DESC', NULL, s.SortKey) ASC, IF(UPPER(SortDirection) = 'DESC', s.SortKey, NULL) DESC, s.EmployeeWarningID
     LIMIT skipRows, pageSize;
    SELECT COUNT(*) AS TotalRecords FROM tmpEmpWarnings;
    DROP TEMPORARY TABLE tmpEmpWarnings;
END //

-- The date as the server reads it, whether it came as a date or as text ('yyyy-MM-dd', 'dd/MM/yyyy'...).
CREATE PROCEDURE Temp_Date(dtDate VARCHAR(50))
BEGIN
    SELECT fn_ParseDate(dtDate) AS dtDate;
END //
DELIMITER ;
