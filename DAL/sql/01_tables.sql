-- All tables of the time-and-attendance data model (MariaDB stand-in for SQL Server).
-- Column names follow the DAL's parameter names without '@'. Ids are AUTO_INCREMENT ints except
-- where the callers hand in GUID text (OriginalClockings, ActualClockings).
-- Foreign keys without ON DELETE make a delete of a row still in use fail with error 1451;
-- detail rows owned by one parent row go with it (ON DELETE CASCADE).

SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS ErrorLog, ScheduleReportParameters, ScheduleReportEmail, EmailTemplate, SystemSettings,
    LicenseInfo, UserRightsDetail, Menu, UserGrade, UserDesignation,
    UserDepartment, UserBranch, UserCompany, Users, EmployeeWarnings, EmployeeClockingCategories,
    EmployeeTimeSheetDetails, EmployeeTimeSheet, ActualClockings, InvalidClockings, OriginalClockings,
    ClockingDataStatus, ClockingDeviceTemplateManagement, EmployeeDeviceConfiguration,
    ClockingDeviceConfiguration, ClockingDeviceFileTypes, ClockingFileTypes, ClockingDevices,
    EmployeeLeaveEntitlementPeriods, EmployeeLeaves, LeaveRequests, LeaveRequestHeader, AbsenceBookings,
    AbsenceBookingHeader, WarningCode, AbsenceCode, AppliedDeletedPatterns, ShiftDayWiseOvertimeTargets,
    EmployeeShiftSchedules, AppliedPatterns, SchedulePatternDetails, SchedulePatterns,
    ShiftScheduleOverTimeTargets, ShiftScheduleBreaks, ShiftSchedules, EmployeeWorkingRules, Employee,
    WorkingRuleOverTimeTargetTimebands, WorkingRuleOverTimeTargetsWeekday, WorkingRuleOverTimeTargets,
    WorkingRuleOverTimeOptions, WorkingRuleBreakDetails, WorkingRuleBreaks, WorkingRules, TimeCategory,
    Role, PayrollCalendar, PayrollPeriodType, Grade, Designation, CompanyDepartment, Department, Branch,
    CompanyCalculationDate, Company;
SET FOREIGN_KEY_CHECKS = 1;

-- ---------------------------------------------------------------- organisation
CREATE TABLE Company (
    CompanyId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyCode VARCHAR(100) NOT NULL,
    CompanyName VARCHAR(200) NOT NULL,
    Comments TEXT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Company_Code (CompanyCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- One row per attendance calculation run (Company_InsertLastCalculationDate); the newest row is
-- the last calculation date that Company_SelectLastCalculationDate returns.
CREATE TABLE CompanyCalculationDate (
    CompanyCalculationDateID INT AUTO_INCREMENT PRIMARY KEY,
    LastCalculationDate DATETIME NOT NULL,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Branch (
    BranchId INT AUTO_INCREMENT PRIMARY KEY,
    BranchCode VARCHAR(100) NOT NULL,
    BranchName VARCHAR(200) NOT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Branch_Code (BranchCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Department (
    DepartmentId INT AUTO_INCREMENT PRIMARY KEY,
    DepartmentCode VARCHAR(100) NOT NULL,
    DepartmentName VARCHAR(200) NOT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Department_Code (DepartmentCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Company_Insert/Update's DepartmentIdList: the departments a company has.
CREATE TABLE CompanyDepartment (
    CompanyDepartmentId INT AUTO_INCREMENT PRIMARY KEY,
    CompanyIdRef INT NOT NULL,
    DepartmentIdRef INT NOT NULL,
    UNIQUE KEY UQ_CompanyDepartment (CompanyIdRef, DepartmentIdRef),
    FOREIGN KEY (CompanyIdRef) REFERENCES Company (CompanyId) ON DELETE CASCADE,
    FOREIGN KEY (DepartmentIdRef) REFERENCES Department (DepartmentId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Designation (
    DesignationId INT AUTO_INCREMENT PRIMARY KEY,
    DesignationCode VARCHAR(100) NOT NULL,
    DesignationName VARCHAR(200) NOT NULL,
    DepartmentIdRef INT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Designation_Code (DesignationCode),
    FOREIGN KEY (DepartmentIdRef) REFERENCES Department (DepartmentId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Grade (
    GradeId INT AUTO_INCREMENT PRIMARY KEY,
    GradeCode VARCHAR(100) NOT NULL,
    GradeName VARCHAR(200) NOT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Grade_Code (GradeCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Pay period lengths (WorkingRules.PayrollPeriodTypeID, PayrollCalendar.PayrollCalendarType).
CREATE TABLE PayrollPeriodType (
    PayrollPeriodTypeID INT PRIMARY KEY,
    PayrollPeriodTypeName VARCHAR(50) NOT NULL,
    NoOfDays INT NULL,          -- fixed length in days; NULL = calendar month
    NoOfMonths INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
INSERT INTO PayrollPeriodType (PayrollPeriodTypeID, PayrollPeriodTypeName, NoOfDays, NoOfMonths) VALUES
    (1, 'Weekly', 7, NULL), (2, 'Fortnightly', 14, NULL), (3, 'Four Weekly', 28, NULL), (4, 'Monthly', NULL, 1);

CREATE TABLE PayrollCalendar (
    PayrollCalendarId INT AUTO_INCREMENT PRIMARY KEY,
    PayrollCalendarCode VARCHAR(100) NOT NULL,
    PayrollCalendarName VARCHAR(200) NOT NULL,
    PayrollCalendarType INT NULL,
    StartDate DATETIME NULL,
    EndDate DATETIME NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_PayrollCalendar_Code (PayrollCalendarCode),
    FOREIGN KEY (PayrollCalendarType) REFERENCES PayrollPeriodType (PayrollPeriodTypeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Job roles worked in shifts (ShiftSchedules.Role/Role2, role hours and role tracking reports).
CREATE TABLE Role (
    RoleId INT AUTO_INCREMENT PRIMARY KEY,
    RoleCode VARCHAR(100) NOT NULL,
    RoleName VARCHAR(200) NOT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Role_Code (RoleCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- time categories and working rules
CREATE TABLE TimeCategory (
    TimeCategoryId INT AUTO_INCREMENT PRIMARY KEY,
    CategoryCode VARCHAR(100) NOT NULL,
    CategoryName VARCHAR(200) NOT NULL,
    Description VARCHAR(500) NULL,
    PayElementNumber VARCHAR(50) NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_TimeCategory_Code (CategoryCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE WorkingRules (
    WorkingRuleID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleName VARCHAR(200) NOT NULL,
    PayrollPeriodTypeID INT NULL,
    StartDate DATETIME NULL,                 -- first day of the first pay period
    Comment TEXT NULL,
    BeforeShiftINClockingRounding INT NULL, BeforeShiftINClockingGrace INT NULL,
    BeforeShiftOUTClockingRounding INT NULL, BeforeShiftOUTClockingGrace INT NULL,
    RoundForwardZone INT NULL,
    DuringShiftINClockingRounding INT NULL, DuringShiftINClockingGrace INT NULL,
    DuringShiftOUTClockingRounding INT NULL, DuringShiftOUTClockingGrace INT NULL,
    RoundBackZone INT NULL,
    AfterShiftINClockingRounding INT NULL, AfterShiftINClockingGrace INT NULL,
    AfterShiftOUTClockingRounding INT NULL, AfterShiftOUTClockingGrace INT NULL,
    IsAfterShiftZoneUse TINYINT(1) NOT NULL DEFAULT 0,
    PhaseHours VARCHAR(50) NULL,
    LateAfterMinutes INT NULL,
    IsFirstClockingisLateMarked TINYINT(1) NOT NULL DEFAULT 0,
    EarlyOutBeforeMinutes INT NULL,
    IsLastClockingisEarlyOutMarked TINYINT(1) NOT NULL DEFAULT 0,
    NormalRateTimeCategoryIDref INT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (PayrollPeriodTypeID) REFERENCES PayrollPeriodType (PayrollPeriodTypeID),
    FOREIGN KEY (NormalRateTimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Detail rows of a working rule (XMLWorkingRuleBreaks ... XMLWorkingRuleOverTimeTargetTimebands).
-- The XML rows carry the same column names (WorkingRuleIDref is set by the procedure).
CREATE TABLE WorkingRuleBreaks (
    WorkingRuleBreakID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleIDref INT NOT NULL,
    BreakNo INT NOT NULL DEFAULT 1,
    BreakName VARCHAR(100) NULL,
    AfterWorkedMinutes INT NULL,     -- break applies once this much is worked
    BreakMinutes INT NULL,
    IsPaid TINYINT(1) NOT NULL DEFAULT 0,
    TimeCategoryIDref INT NULL,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE WorkingRuleBreakDetails (
    WorkingRuleBreakDetailID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleIDref INT NOT NULL,
    BreakNo INT NOT NULL DEFAULT 1,  -- matches WorkingRuleBreaks.BreakNo of the same rule
    FromMinutes INT NULL,
    ToMinutes INT NULL,
    DeductMinutes INT NULL,
    TimeCategoryIDref INT NULL,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE WorkingRuleOverTimeOptions (
    WorkingRuleOverTimeOptionID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleIDref INT NOT NULL,
    OptionName VARCHAR(100) NULL,
    OptionValue VARCHAR(100) NULL,
    IsEnabled TINYINT(1) NOT NULL DEFAULT 0,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Period targets: minutes worked in the pay period beyond TargetMinutes go to TimeCategoryIDref.
CREATE TABLE WorkingRuleOverTimeTargets (
    WorkingRuleOverTimeTargetID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleIDref INT NOT NULL,
    TargetNo INT NOT NULL DEFAULT 1,
    TargetMinutes INT NULL,
    TimeCategoryIDref INT NULL,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Daily targets per weekday (WeekDay 1 = Sunday ... 7 = Saturday, as DAYOFWEEK).
CREATE TABLE WorkingRuleOverTimeTargetsWeekday (
    WorkingRuleOverTimeTargetWeekdayID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleIDref INT NOT NULL,
    WeekDay INT NOT NULL,
    TargetNo INT NOT NULL DEFAULT 1,
    TargetMinutes INT NULL,
    TimeCategoryIDref INT NULL,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Time bands: time worked between FromTime and ToTime on WeekDay (NULL = every day) goes to the category.
CREATE TABLE WorkingRuleOverTimeTargetTimebands (
    WorkingRuleOverTimeTargetTimebandID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleIDref INT NOT NULL,
    WeekDay INT NULL,
    FromTime TIME NULL,
    ToTime TIME NULL,
    TimeCategoryIDref INT NULL,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- employees
CREATE TABLE Employee (
    EmployeeId INT AUTO_INCREMENT PRIMARY KEY,
    ClockingNumber VARCHAR(50) NULL,
    CompanyIdRef INT NULL,
    BranchIdRef INT NULL,
    DepartmentIdRef INT NULL,
    DesignationIdRef INT NULL,
    GradeIdRef INT NULL,
    PayrollCalendarIdref INT NULL,
    EmployeeCode VARCHAR(100) NOT NULL,
    Title VARCHAR(20) NULL,
    FirstName VARCHAR(100) NOT NULL,
    MiddleNameInitial VARCHAR(50) NULL,
    LastName VARCHAR(100) NOT NULL,
    StartDate DATETIME NULL,
    Gender VARCHAR(10) NULL,
    BirthDate DATETIME NULL,
    MaritalStatus INT NULL,
    Children INT NULL,
    Religion VARCHAR(100) NULL,
    Nationality VARCHAR(100) NULL,
    PayrollNumber VARCHAR(50) NULL,
    Address VARCHAR(500) NULL,
    PostalCode VARCHAR(20) NULL,
    Telephone1 VARCHAR(50) NULL,
    Telephone2 VARCHAR(50) NULL,
    EmploymentType VARCHAR(50) NULL,
    Mobile VARCHAR(50) NULL,
    Email VARCHAR(200) NULL,
    FaxNo VARCHAR(50) NULL,
    UserName VARCHAR(100) NULL,          -- employee portal / mobile clocking login
    Password VARCHAR(500) NULL,
    IsAllowEmployeeClocking TINYINT(1) NOT NULL DEFAULT 0,
    IsAllowEmployeeInformation TINYINT(1) NOT NULL DEFAULT 0,
    EmployeeStatus VARCHAR(20) NOT NULL DEFAULT 'Active',
    SignedContract VARCHAR(50) NULL,
    WorkingTimeDirectiveWaiver TINYINT(1) NOT NULL DEFAULT 0,
    ResignedDate DATETIME NULL,
    ReasonForResignation VARCHAR(500) NULL,
    NextOfKin_FirstName VARCHAR(100) NULL, NextOfKin_LastName VARCHAR(100) NULL,
    NextOfKin_Address VARCHAR(500) NULL, NextOfKin_PostCode VARCHAR(20) NULL,
    NextOfKin_Telephone VARCHAR(50) NULL, NextOfKin_Mobile VARCHAR(50) NULL,
    NextOfKin_FirstName2 VARCHAR(100) NULL, NextOfKin_LastName2 VARCHAR(100) NULL,
    NextOfKin_Address2 VARCHAR(500) NULL, NextOfKin_PostCode2 VARCHAR(20) NULL,
    NextOfKin_Telephone2 VARCHAR(50) NULL, NextOfKin_Mobile2 VARCHAR(50) NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Employee_Code (EmployeeCode),
    KEY IX_Employee_ClockingNumber (ClockingNumber),
    FOREIGN KEY (CompanyIdRef) REFERENCES Company (CompanyId),
    FOREIGN KEY (BranchIdRef) REFERENCES Branch (BranchId),
    FOREIGN KEY (DepartmentIdRef) REFERENCES Department (DepartmentId),
    FOREIGN KEY (DesignationIdRef) REFERENCES Designation (DesignationId),
    FOREIGN KEY (GradeIdRef) REFERENCES Grade (GradeId),
    FOREIGN KEY (PayrollCalendarIdref) REFERENCES PayrollCalendar (PayrollCalendarId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLWorkingRuleDetails: which working rule an employee works under from StartDate on.
CREATE TABLE EmployeeWorkingRules (
    EmployeeWorkingRuleID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeIDref INT NOT NULL,
    WorkingRuleIDref INT NOT NULL,
    StartDate DATETIME NULL,
    EndDate DATETIME NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- shifts and patterns
CREATE TABLE ShiftSchedules (
    ShiftScheduleID INT AUTO_INCREMENT PRIMARY KEY,
    WorkingRuleIDref INT NULL,
    StartTime DATETIME NULL,
    EndTime DATETIME NULL,
    Role INT NULL,
    IsSplitShift TINYINT(1) NOT NULL DEFAULT 0,
    StartTime2 DATETIME NULL,
    EndTime2 DATETIME NULL,
    Role2 INT NULL,
    IsIgnoreBreakRule TINYINT(1) NOT NULL DEFAULT 0,
    NoOfBreaks INT NULL,
    IsMainShift TINYINT(1) NOT NULL DEFAULT 0,
    DisplayColor VARCHAR(20) NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID),
    FOREIGN KEY (Role) REFERENCES Role (RoleId),
    FOREIGN KEY (Role2) REFERENCES Role (RoleId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLShiftScheduleBreaks
CREATE TABLE ShiftScheduleBreaks (
    ShiftScheduleBreakID INT AUTO_INCREMENT PRIMARY KEY,
    ShiftScheduleIDref INT NOT NULL,
    BreakNo INT NOT NULL DEFAULT 1,
    BreakStartTime DATETIME NULL,
    BreakEndTime DATETIME NULL,
    BreakMinutes INT NULL,
    IsPaid TINYINT(1) NOT NULL DEFAULT 0,
    FOREIGN KEY (ShiftScheduleIDref) REFERENCES ShiftSchedules (ShiftScheduleID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLDailyOverTimeTargets
CREATE TABLE ShiftScheduleOverTimeTargets (
    ShiftScheduleOverTimeTargetID INT AUTO_INCREMENT PRIMARY KEY,
    ShiftScheduleIDref INT NOT NULL,
    TargetNo INT NOT NULL DEFAULT 1,
    TargetMinutes INT NULL,
    TimeCategoryIDref INT NULL,
    FOREIGN KEY (ShiftScheduleIDref) REFERENCES ShiftSchedules (ShiftScheduleID) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A pattern saved from one employee's shifts between PatternStartDate and PatternEndDate.
CREATE TABLE SchedulePatterns (
    SchedulePatternID INT AUTO_INCREMENT PRIMARY KEY,
    PatternName VARCHAR(200) NOT NULL,
    EmployeeIDref INT NULL,
    PatternStartDate DATE NULL,
    PatternEndDate DATE NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The pattern's days: DayNo 0 = PatternStartDate; the shift worked on that day.
CREATE TABLE SchedulePatternDetails (
    SchedulePatternDetailID INT AUTO_INCREMENT PRIMARY KEY,
    SchedulePatternIDref INT NOT NULL,
    DayNo INT NOT NULL,
    ShiftScheduleIDref INT NOT NULL,
    FOREIGN KEY (SchedulePatternIDref) REFERENCES SchedulePatterns (SchedulePatternID) ON DELETE CASCADE,
    FOREIGN KEY (ShiftScheduleIDref) REFERENCES ShiftSchedules (ShiftScheduleID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A pattern applied (or another employee's shifts copied) to an employee for a date range.
CREATE TABLE AppliedPatterns (
    AppliedPatternID INT AUTO_INCREMENT PRIMARY KEY,
    SchedulePatternIdref INT NULL,            -- NULL for a copy (ShiftSchedules_CopyPattern)
    AppliedToEmployeeIDref INT NOT NULL,
    AppliedFromDate DATE NULL,
    AppliedToDate DATE NULL,                  -- NULL = open-ended
    WorkingRuleIDref INT NULL,
    CopiedFromEmployeeIdRef INT NULL,
    CopiedStartDate DATE NULL,
    CopiedEndDate DATE NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (SchedulePatternIdref) REFERENCES SchedulePatterns (SchedulePatternID),
    FOREIGN KEY (AppliedToEmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID),
    FOREIGN KEY (CopiedFromEmployeeIdRef) REFERENCES Employee (EmployeeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- One row per employee per shift day (XMLEmployeeDetail of ShiftSchedules_InsertUpdate, or made by
-- applying / copying a pattern, then AppliedPatternIDref is set).
CREATE TABLE EmployeeShiftSchedules (
    EmployeeShiftScheduleID INT AUTO_INCREMENT PRIMARY KEY,
    ShiftScheduleIDref INT NOT NULL,
    EmployeeIDref INT NOT NULL,
    ShiftDate DATE NOT NULL,
    AppliedPatternIDref INT NULL,
    IsPublished TINYINT(1) NOT NULL DEFAULT 0,  -- EmployeeSchedulePlanner_PublishRota
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    KEY IX_EmployeeShiftSchedules_Emp (EmployeeIDref, ShiftDate),
    FOREIGN KEY (ShiftScheduleIDref) REFERENCES ShiftSchedules (ShiftScheduleID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (AppliedPatternIDref) REFERENCES AppliedPatterns (AppliedPatternID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLShiftDayWiseOvertimeTargets: overtime targets for one employee's shift day.
CREATE TABLE ShiftDayWiseOvertimeTargets (
    ShiftDayWiseOvertimeTargetID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeShiftScheduleIDref INT NULL,
    EmployeeIDref INT NOT NULL,
    ShiftDate DATE NOT NULL,
    TargetNo INT NOT NULL DEFAULT 1,
    TargetMinutes INT NULL,
    TimeCategoryIDref INT NULL,
    FOREIGN KEY (EmployeeShiftScheduleIDref) REFERENCES EmployeeShiftSchedules (EmployeeShiftScheduleID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Days removed from an applied pattern (AppliedDeletedPatterns_Insert).
CREATE TABLE AppliedDeletedPatterns (
    AppliedDeletedPatternID INT AUTO_INCREMENT PRIMARY KEY,
    AppliedShiftScheduleIDref INT NULL,
    EmployeeIdref INT NOT NULL,
    ShiftDate DATE NOT NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL,
    FOREIGN KEY (EmployeeIdref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- absences and leave
CREATE TABLE AbsenceCode (
    AbsenceCodeId INT AUTO_INCREMENT PRIMARY KEY,
    AbsenceCode VARCHAR(100) NOT NULL,
    Description VARCHAR(500) NULL,
    TimeCategoryIDref INT NULL,
    AbsenceBookingOption SMALLINT NULL,
    Reduce_E_H_S_DayUnit SMALLINT NULL,
    BookingHours VARCHAR(20) NULL,
    DisplayColor VARCHAR(20) NULL,
    IsFixed TINYINT(1) NOT NULL DEFAULT 0,
    IsAllowleaveType TINYINT(1) NOT NULL DEFAULT 0,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_AbsenceCode_Code (AbsenceCode),
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Warnings the calculation raises (WarningCode_GetAll; SystemSettings.Warning...Code hold the codes).
CREATE TABLE WarningCode (
    WarningCodeID INT PRIMARY KEY,
    WarningCode VARCHAR(50) NOT NULL,
    WarningName VARCHAR(100) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
INSERT INTO WarningCode (WarningCodeID, WarningCode, WarningName) VALUES
    (1, 'ABS', 'Absent'), (2, 'LATE', 'Late'), (3, 'EARLY', 'Early Out'),
    (4, 'BREAK', 'Break Exceeded'), (5, 'FORGOT', 'Forgotten Clocking');

-- One booking (AbsenceBookings_Booking) for one or more employees over FromDate..ToDate.
CREATE TABLE AbsenceBookingHeader (
    AbsenceBookingHeaderID INT AUTO_INCREMENT PRIMARY KEY,
    AbsenceBookingHeaderRequestID INT NULL,   -- LeaveRequestHeader it came from, if any
    AbsenceCodeIDref INT NOT NULL,
    FromDate DATETIME NULL,
    ToDate DATETIME NULL,
    BookingOption BIGINT NULL,
    IsFullDay TINYINT(1) NOT NULL DEFAULT 0,
    IsHalfDay TINYINT(1) NOT NULL DEFAULT 0,
    BookingInTime DATETIME NULL,
    Note TEXT NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (AbsenceCodeIDref) REFERENCES AbsenceCode (AbsenceCodeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Per employee per day rows of a booking.
CREATE TABLE AbsenceBookings (
    AbsenceBookingID INT AUTO_INCREMENT PRIMARY KEY,
    AbsenceBookingHeaderIDref INT NOT NULL,
    EmployeeIdref INT NOT NULL,
    AbsenceCodeIDref INT NOT NULL,
    AbsenceDate DATE NOT NULL,
    AbsenceStartDate DATETIME NULL,
    AbsenceEndDate DATETIME NULL,
    BookingOption BIGINT NULL,
    IsFullDay TINYINT(1) NOT NULL DEFAULT 0,
    IsHalfDay TINYINT(1) NOT NULL DEFAULT 0,
    BookingInTime DATETIME NULL,
    BookingMinutes INT NULL,
    Note TEXT NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    KEY IX_AbsenceBookings_Emp (EmployeeIdref, AbsenceDate),
    FOREIGN KEY (AbsenceBookingHeaderIDref) REFERENCES AbsenceBookingHeader (AbsenceBookingHeaderID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIdref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (AbsenceCodeIDref) REFERENCES AbsenceCode (AbsenceCodeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Leave requests (the _ForLeaveRequests procedures): same shape as bookings plus Status
-- (1 = pending, 2 = approved, 3 = rejected).
CREATE TABLE LeaveRequestHeader (
    AbsenceBookingHeaderID INT AUTO_INCREMENT PRIMARY KEY,
    AbsenceCodeIDref INT NOT NULL,
    FromDate DATETIME NULL,
    ToDate DATETIME NULL,
    BookingOption BIGINT NULL,
    IsFullDay TINYINT(1) NOT NULL DEFAULT 0,
    IsHalfDay TINYINT(1) NOT NULL DEFAULT 0,
    BookingInTime DATETIME NULL,
    Note TEXT NULL,
    Status INT NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (AbsenceCodeIDref) REFERENCES AbsenceCode (AbsenceCodeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE LeaveRequests (
    AbsenceBookingID INT AUTO_INCREMENT PRIMARY KEY,
    AbsenceBookingHeaderIDref INT NOT NULL,
    EmployeeIdref INT NOT NULL,
    AbsenceCodeIDref INT NOT NULL,
    AbsenceDate DATE NOT NULL,
    AbsenceStartDate DATETIME NULL,
    AbsenceEndDate DATETIME NULL,
    BookingOption BIGINT NULL,
    IsFullDay TINYINT(1) NOT NULL DEFAULT 0,
    IsHalfDay TINYINT(1) NOT NULL DEFAULT 0,
    BookingInTime DATETIME NULL,
    BookingMinutes INT NULL,
    Note TEXT NULL,
    Status INT NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    KEY IX_LeaveRequests_Emp (EmployeeIdref, AbsenceDate),
    FOREIGN KEY (AbsenceBookingHeaderIDref) REFERENCES LeaveRequestHeader (AbsenceBookingHeaderID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIdref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (AbsenceCodeIDref) REFERENCES AbsenceCode (AbsenceCodeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLLeaveEntitlementDetails: an employee's yearly entitlement to an absence code, from StartDate.
-- EntitlementUnit 'D' = days, 'H' = hours. EmployeeLeaveEntitlement_Generate adds the periods.
CREATE TABLE EmployeeLeaves (
    EmployeeLeaveID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeIDref INT NOT NULL,
    AbsenceCodeIDref INT NULL,
    StartDate DATETIME NULL,
    EndDate DATETIME NULL,
    Entitlement DECIMAL(18,4) NULL,
    EntitlementUnit VARCHAR(5) NULL,
    CarryForward DECIMAL(18,4) NULL,        -- most that may be carried into the next period
    PeriodMonths INT NOT NULL DEFAULT 12,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (AbsenceCodeIDref) REFERENCES AbsenceCode (AbsenceCodeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE EmployeeLeaveEntitlementPeriods (
    EmployeeLeavePeriodID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeLeaveIDref INT NOT NULL,
    EmployeeIDref INT NOT NULL,
    PeriodStartDate DATE NOT NULL,
    PeriodEndDate DATE NOT NULL,
    Entitlement DECIMAL(18,4) NULL,
    CarriedForward DECIMAL(18,4) NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL,
    UNIQUE KEY UQ_LeavePeriod (EmployeeLeaveIDref, PeriodStartDate),
    FOREIGN KEY (EmployeeLeaveIDref) REFERENCES EmployeeLeaves (EmployeeLeaveID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- clocking devices
-- Device types; the ids are the service's clsCommon.ClockingDevices values.
CREATE TABLE ClockingDevices (
    ClockingDeviceID INT PRIMARY KEY,
    ClockingDeviceName VARCHAR(100) NOT NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
INSERT INTO ClockingDevices (ClockingDeviceID, ClockingDeviceName) VALUES
    (1, 'Fingerprint Terminal'), (2, 'Face Scanner'), (3, 'Hand Reader'),
    (4, 'Proximity Card Terminal'), (5, 'CSV Reader');

-- File types a clocking file import accepts per device type (ClockingDevices_SelectSupportedFileTypes).
CREATE TABLE ClockingFileTypes (
    FileID INT PRIMARY KEY,
    FileType VARCHAR(50) NOT NULL,
    FileExtension VARCHAR(10) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
INSERT INTO ClockingFileTypes (FileID, FileType, FileExtension) VALUES (1, 'CSV', '.csv');

CREATE TABLE ClockingDeviceFileTypes (
    ClockingDeviceIDref INT NOT NULL,
    FileIDref INT NOT NULL,
    PRIMARY KEY (ClockingDeviceIDref, FileIDref),
    FOREIGN KEY (ClockingDeviceIDref) REFERENCES ClockingDevices (ClockingDeviceID),
    FOREIGN KEY (FileIDref) REFERENCES ClockingFileTypes (FileID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
INSERT INTO ClockingDeviceFileTypes (ClockingDeviceIDref, FileIDref) VALUES (1, 1), (2, 1), (3, 1), (4, 1), (5, 1);

-- One terminal (or CSV folder, FilePath) the service polls.
CREATE TABLE ClockingDeviceConfiguration (
    ClockingDeviceConfigurationID INT AUTO_INCREMENT PRIMARY KEY,
    ClockingDeviceIDref INT NOT NULL,
    DeviceID INT NULL,
    IPAddress VARCHAR(50) NULL,
    PortNumber VARCHAR(20) NULL,
    FilePath VARCHAR(500) NULL,
    TerminalName VARCHAR(200) NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (ClockingDeviceIDref) REFERENCES ClockingDevices (ClockingDeviceID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLEmployeeDeviceConfig: the terminals an employee is enrolled on.
CREATE TABLE EmployeeDeviceConfiguration (
    EmployeeDeviceConfigurationID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeIDref INT NOT NULL,
    ClockingDeviceConfigIDref INT NOT NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL,
    UNIQUE KEY UQ_EmployeeDevice (EmployeeIDref, ClockingDeviceConfigIDref),
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (ClockingDeviceConfigIDref) REFERENCES ClockingDeviceConfiguration (ClockingDeviceConfigurationID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Face template copies waiting for the service: from one configuration to ToMachineID
-- (configuration id(s) as text, comma separated).
CREATE TABLE ClockingDeviceTemplateManagement (
    ClockingDeviceTemplateManagementID INT AUTO_INCREMENT PRIMARY KEY,
    FromMachineID INT NOT NULL,
    ToMachineID VARCHAR(500) NOT NULL,
    IsSent TINYINT(1) NOT NULL DEFAULT 0,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- clockings
-- One row per import (OrignalClockings_ImportDataFile); ClockingDataStatus_SelectAll lists them.
CREATE TABLE ClockingDataStatus (
    ClockingDataStatusID INT AUTO_INCREMENT PRIMARY KEY,
    ImportDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    IsFromService TINYINT(1) NOT NULL DEFAULT 0,
    ClockingDeviceConfigurationIDref INT NULL,
    TotalRecords INT NOT NULL DEFAULT 0,
    ValidRecords INT NOT NULL DEFAULT 0,
    InvalidRecords INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Raw clockings as read from terminals / files (OriginalClockingID is the reader's GUID text).
CREATE TABLE OriginalClockings (
    OriginalClockingID VARCHAR(50) PRIMARY KEY,
    ClockingDataStatusIDref INT NULL,
    ClockingNumber VARCHAR(50) NULL,
    EmployeeIDref INT NULL,
    ClockingDateTime DATETIME NULL,
    ClockingTermailIDref VARCHAR(50) NULL,
    ClockingDeviceConfigurationIDref INT NULL,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    FOREIGN KEY (ClockingDataStatusIDref) REFERENCES ClockingDataStatus (ClockingDataStatusID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Rows an import rejected, with the reader's columns and the reason.
CREATE TABLE InvalidClockings (
    InvalidClockingID INT AUTO_INCREMENT PRIMARY KEY,
    ClockingDataStatusIDref INT NOT NULL,
    RowIndex INT NULL,
    OriginalClockingID VARCHAR(50) NULL,
    ClockingNumber VARCHAR(50) NULL,
    ClockingDateTime VARCHAR(50) NULL,
    ClockingTermailIDref VARCHAR(50) NULL,
    ClockingDeviceConfigurationIDref INT NULL,
    ErrorMessage VARCHAR(500) NULL,
    FOREIGN KEY (ClockingDataStatusIDref) REFERENCES ClockingDataStatus (ClockingDataStatusID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Clockings the calculation works on: imported, manual (IsManual) or mobile (Location_*).
-- ClockingType 'I' = in, 'O' = out (set by the calculation; NULL until then).
CREATE TABLE ActualClockings (
    ActualClockingID VARCHAR(50) PRIMARY KEY,
    OriginalClockingIDref VARCHAR(50) NULL,
    EmployeeIDref INT NOT NULL,
    ClockingNumber VARCHAR(50) NULL,
    ClockingDateTime DATETIME NOT NULL,
    OriginalClockingDateTime DATETIME NULL,   -- before a manual change
    ClockingType VARCHAR(5) NULL,
    ClockingTermailIDref VARCHAR(50) NULL,
    ClockingDeviceConfigurationIDref INT NULL,
    IsManual TINYINT(1) NOT NULL DEFAULT 0,
    IsMobileClocking TINYINT(1) NOT NULL DEFAULT 0,
    Location_Lat DECIMAL(18,10) NULL,
    Location_Long DECIMAL(18,10) NULL,
    Note VARCHAR(500) NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    KEY IX_ActualClockings_Emp (EmployeeIDref, ClockingDateTime),
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- timesheets
-- One row per employee per working-rule pay period, approved as a whole.
CREATE TABLE EmployeeTimeSheet (
    EmployeeTimeSheetID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeIDref INT NOT NULL,
    WorkingRuleIDref INT NOT NULL,
    PeriodStartDate DATE NOT NULL,
    PeriodEndDate DATE NOT NULL,
    IsApproved TINYINT(1) NOT NULL DEFAULT 0,
    ApprovedBy INT NULL, ApprovedDate DATETIME NULL,
    CreatedDate DATETIME NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_EmployeeTimeSheet (EmployeeIDref, WorkingRuleIDref, PeriodStartDate),
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Daily calculated row (Clocking_Calculation); minutes throughout.
CREATE TABLE EmployeeTimeSheetDetails (
    EmployeeTimeSheetDetailID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeTimeSheetIDref INT NULL,
    EmployeeIDref INT NOT NULL,
    WorkingRuleIDref INT NULL,
    ShiftDate DATE NOT NULL,
    ShiftScheduleIDref INT NULL,
    RoleIDref INT NULL,
    ExpectedStartTime DATETIME NULL,
    ExpectedEndTime DATETIME NULL,
    FirstIn DATETIME NULL,
    LastOut DATETIME NULL,
    ExpectedMinutes INT NOT NULL DEFAULT 0,
    WorkedMinutes INT NOT NULL DEFAULT 0,
    BreakMinutes INT NOT NULL DEFAULT 0,
    PaidMinutes INT NOT NULL DEFAULT 0,
    OvertimeMinutes INT NOT NULL DEFAULT 0,
    AbsenceMinutes INT NOT NULL DEFAULT 0,
    LateMinutes INT NOT NULL DEFAULT 0,
    EarlyOutMinutes INT NOT NULL DEFAULT 0,
    IsAbsent TINYINT(1) NOT NULL DEFAULT 0,
    IsLate TINYINT(1) NOT NULL DEFAULT 0,
    IsEarlyOut TINYINT(1) NOT NULL DEFAULT 0,
    IsBreakExceeded TINYINT(1) NOT NULL DEFAULT 0,
    IsForgotten TINYINT(1) NOT NULL DEFAULT 0,   -- odd number of clockings
    HasClockingError TINYINT(1) NOT NULL DEFAULT 0,
    ErrorMessage VARCHAR(500) NULL,
    IsManuallyAdjusted TINYINT(1) NOT NULL DEFAULT 0,
    CalculatedDate DATETIME NULL,
    UNIQUE KEY UQ_TimeSheetDay (EmployeeIDref, ShiftDate, ShiftScheduleIDref),
    FOREIGN KEY (EmployeeTimeSheetIDref) REFERENCES EmployeeTimeSheet (EmployeeTimeSheetID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (WorkingRuleIDref) REFERENCES WorkingRules (WorkingRuleID),
    FOREIGN KEY (ShiftScheduleIDref) REFERENCES ShiftSchedules (ShiftScheduleID) ON DELETE SET NULL,
    FOREIGN KEY (RoleIDref) REFERENCES Role (RoleId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Minutes per time category per day (normal rate, overtime, absence...); payroll export reads these.
CREATE TABLE EmployeeClockingCategories (
    EmployeeClockingCategoryID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeTimeSheetDetailIDref INT NULL,
    EmployeeIDref INT NOT NULL,
    ShiftDate DATE NOT NULL,
    TimeCategoryIDref INT NOT NULL,
    RoleIDref INT NULL,
    Minutes INT NOT NULL DEFAULT 0,
    KEY IX_EmployeeClockingCategories (EmployeeIDref, ShiftDate),
    FOREIGN KEY (EmployeeTimeSheetDetailIDref) REFERENCES EmployeeTimeSheetDetails (EmployeeTimeSheetDetailID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (TimeCategoryIDref) REFERENCES TimeCategory (TimeCategoryId),
    FOREIGN KEY (RoleIDref) REFERENCES Role (RoleId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE EmployeeWarnings (
    EmployeeWarningID INT AUTO_INCREMENT PRIMARY KEY,
    EmployeeTimeSheetDetailIDref INT NULL,
    EmployeeIDref INT NOT NULL,
    ShiftDate DATE NOT NULL,
    WarningCodeIDref INT NOT NULL,
    WarningMinutes INT NULL,
    IsClockingError TINYINT(1) NOT NULL DEFAULT 0,
    Description VARCHAR(500) NULL,
    KEY IX_EmployeeWarnings (EmployeeIDref, ShiftDate),
    FOREIGN KEY (EmployeeTimeSheetDetailIDref) REFERENCES EmployeeTimeSheetDetails (EmployeeTimeSheetDetailID) ON DELETE CASCADE,
    FOREIGN KEY (EmployeeIDref) REFERENCES Employee (EmployeeId) ON DELETE CASCADE,
    FOREIGN KEY (WarningCodeIDref) REFERENCES WarningCode (WarningCodeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- users and rights
CREATE TABLE Users (
    UserId INT AUTO_INCREMENT PRIMARY KEY,
    FirstName VARCHAR(100) NULL,
    LastName VARCHAR(100) NULL,
    EmailAddress VARCHAR(200) NULL,
    UserName VARCHAR(100) NOT NULL,
    Password VARCHAR(500) NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    UNIQUE KEY UQ_Users_UserName (UserName)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- UserCompanyList ... UserGradeList: what a user may see (the UserIdRef filters). A user with no
-- rows in one of these tables sees everything of that kind.
CREATE TABLE UserCompany (
    UserIdRef INT NOT NULL, CompanyIdRef INT NOT NULL, PRIMARY KEY (UserIdRef, CompanyIdRef),
    FOREIGN KEY (UserIdRef) REFERENCES Users (UserId) ON DELETE CASCADE,
    FOREIGN KEY (CompanyIdRef) REFERENCES Company (CompanyId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE UserBranch (
    UserIdRef INT NOT NULL, BranchIdRef INT NOT NULL, PRIMARY KEY (UserIdRef, BranchIdRef),
    FOREIGN KEY (UserIdRef) REFERENCES Users (UserId) ON DELETE CASCADE,
    FOREIGN KEY (BranchIdRef) REFERENCES Branch (BranchId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE UserDepartment (
    UserIdRef INT NOT NULL, DepartmentIdRef INT NOT NULL, PRIMARY KEY (UserIdRef, DepartmentIdRef),
    FOREIGN KEY (UserIdRef) REFERENCES Users (UserId) ON DELETE CASCADE,
    FOREIGN KEY (DepartmentIdRef) REFERENCES Department (DepartmentId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE UserDesignation (
    UserIdRef INT NOT NULL, DesignationIdRef INT NOT NULL, PRIMARY KEY (UserIdRef, DesignationIdRef),
    FOREIGN KEY (UserIdRef) REFERENCES Users (UserId) ON DELETE CASCADE,
    FOREIGN KEY (DesignationIdRef) REFERENCES Designation (DesignationId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
CREATE TABLE UserGrade (
    UserIdRef INT NOT NULL, GradeIdRef INT NOT NULL, PRIMARY KEY (UserIdRef, GradeIdRef),
    FOREIGN KEY (UserIdRef) REFERENCES Users (UserId) ON DELETE CASCADE,
    FOREIGN KEY (GradeIdRef) REFERENCES Grade (GradeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Menu_Insert passes MenuId, so ids may be given explicitly.
CREATE TABLE Menu (
    MenuId INT AUTO_INCREMENT PRIMARY KEY,
    ParentMenuIdRef INT NULL,
    MenuName VARCHAR(200) NOT NULL,
    Description VARCHAR(500) NULL,
    LevelNo INT NULL,
    MenuDisplayOrder INT NULL,
    PageUrl VARCHAR(500) NULL,
    PageTitle VARCHAR(200) NULL,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL,
    FOREIGN KEY (ParentMenuIdRef) REFERENCES Menu (MenuId) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLRightsDetail rows: MenuIdRef, IsView, IsAdd, IsEdit, IsDelete, IsQuickMenu.
CREATE TABLE UserRightsDetail (
    UserRightsDetailId INT AUTO_INCREMENT PRIMARY KEY,
    UserIdRef INT NOT NULL,
    MenuIdRef INT NOT NULL,
    IsView TINYINT(1) NOT NULL DEFAULT 0,
    IsAdd TINYINT(1) NOT NULL DEFAULT 0,
    IsEdit TINYINT(1) NOT NULL DEFAULT 0,
    IsDelete TINYINT(1) NOT NULL DEFAULT 0,
    IsQuickMenu TINYINT(1) NOT NULL DEFAULT 0,
    CreatedBy INT NULL, CreatedDate DATETIME NULL,
    UNIQUE KEY UQ_UserRights (UserIdRef, MenuIdRef),
    FOREIGN KEY (UserIdRef) REFERENCES Users (UserId) ON DELETE CASCADE,
    FOREIGN KEY (MenuIdRef) REFERENCES Menu (MenuId) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- licence, settings, e-mail, errors
-- Filled only by LicenseInfo_Registration; values arrive as (encrypted) text. No row is seeded.
CREATE TABLE LicenseInfo (
    LicenseInfoID INT AUTO_INCREMENT PRIMARY KEY,
    CustomerId VARCHAR(500) NULL, CustomerCode VARCHAR(500) NULL, CustomerName VARCHAR(500) NULL,
    CompanyName VARCHAR(500) NULL, Email VARCHAR(500) NULL, EmailDecrpted VARCHAR(500) NULL,
    Website VARCHAR(500) NULL, Key1 TEXT NULL, Key2 TEXT NULL, MacAddress VARCHAR(500) NULL,
    ExpiredInDays VARCHAR(500) NULL, LicenseMessage TEXT NULL, ExpiryDate VARCHAR(500) NULL,
    NoOfEmployee VARCHAR(500) NULL, NoOfDays VARCHAR(500) NULL, UserName VARCHAR(500) NULL,
    Password VARCHAR(500) NULL, Type VARCHAR(500) NULL, RegistrationDate VARCHAR(500) NULL,
    LicenseLastCheckDate VARCHAR(500) NULL, IncCount VARCHAR(500) NULL, LoginStatus VARCHAR(500) NULL,
    CompanyLoginDateTime VARCHAR(500) NULL, IsNotificationEnable VARCHAR(500) NULL,
    IsViewWhosIn VARCHAR(500) NULL, IsAllowEmployeeClocking VARCHAR(500) NULL,
    IsAllowEmployeeInformation VARCHAR(500) NULL, IsEnableRosterToRoll VARCHAR(500) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A single row, made by the first SystemSettings_InsertUpdate*.
CREATE TABLE SystemSettings (
    SystemsettingID INT AUTO_INCREMENT PRIMARY KEY,
    DurationDisplayUnit VARCHAR(20) NULL,
    H_S_Day_DisplayUnit VARCHAR(20) NULL,
    DateCulture VARCHAR(20) NULL,
    TimeFormat VARCHAR(20) NULL,
    PageSize SMALLINT NULL,
    WarningAbsentCode VARCHAR(50) NULL,
    WarningLateCode VARCHAR(50) NULL,
    WarningEarlyOutCode VARCHAR(50) NULL,
    WarningBreakExceededCode VARCHAR(50) NULL,
    WarningForgottenCode VARCHAR(50) NULL,
    IsCurrentLockDateEnable TINYINT(1) NOT NULL DEFAULT 0,
    CurrentLockDate DATETIME NULL,
    IsEnableLeaveRequests TINYINT(1) NOT NULL DEFAULT 0,
    IsEnableWhoseInScreenForManualClocking TINYINT(1) NOT NULL DEFAULT 0,
    IsEnableWhoseInScreenForMobileClocking TINYINT(1) NOT NULL DEFAULT 0,
    IsEnableSplitScheduleShifts TINYINT(1) NOT NULL DEFAULT 0,
    IsEnableEmployeeExport TINYINT(1) NOT NULL DEFAULT 0,
    EmployeeExportFilePath VARCHAR(500) NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE EmailTemplate (
    EmailTemplateId INT AUTO_INCREMENT PRIMARY KEY,
    TemplateName VARCHAR(200) NOT NULL,
    TemplateSubject VARCHAR(500) NULL,
    TemplateBody TEXT NULL,
    FromEmail VARCHAR(200) NULL,
    FromDisplayName VARCHAR(200) NULL,
    Description VARCHAR(500) NULL,
    CreatedBy INT NULL, CreatedDate DATETIME NULL, UpdatedBy INT NULL, UpdatedDate DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- EmailSendDuration: how often (the UI's choice, e.g. daily/weekly/monthly); EmailSendTime 'HH:mm'.
CREATE TABLE ScheduleReportEmail (
    ScheduleReportID INT AUTO_INCREMENT PRIMARY KEY,
    ScheduleName VARCHAR(200) NOT NULL,
    Report SMALLINT NULL,
    ScheduleStartDate DATETIME NULL,
    ScheduleEndDate DATETIME NULL,
    EmailSendDuration SMALLINT NULL,
    EmailSendTime VARCHAR(10) NULL,
    EmailRecipient TEXT NULL,
    IsScheduleReportSend TINYINT(1) NOT NULL DEFAULT 0,
    LastMailSendTime DATETIME NULL,   -- read as LastEmailSendDate by clsEmployeeEAL
    CreatedBy INT NULL, CreatedDate DATETIME NULL, ModifiedBy INT NULL, ModifiedDate DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- XMLReportParameters: name/value pairs of the report's filter.
CREATE TABLE ScheduleReportParameters (
    ScheduleReportParameterID INT AUTO_INCREMENT PRIMARY KEY,
    ScheduleReportIDref INT NOT NULL,
    ParameterName VARCHAR(100) NOT NULL,
    ParameterValue TEXT NULL,
    FOREIGN KEY (ScheduleReportIDref) REFERENCES ScheduleReportEmail (ScheduleReportID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE ErrorLog (
    ErrorLogId INT AUTO_INCREMENT PRIMARY KEY,
    ErrorDate DATETIME NULL,
    UserId INT NULL,
    URL VARCHAR(1000) NULL,
    ErrorMessage TEXT NULL,
    ErrorStackTrace TEXT NULL,
    ErrorSource VARCHAR(500) NULL,
    ErrorTargetSite VARCHAR(500) NULL,
    QueryString TEXT NULL,
    PostData TEXT NULL,
    SessionInfo TEXT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
