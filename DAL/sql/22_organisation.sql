-- Branches, departments, designations, grades and payroll calendars (clsBranchDAL, clsDepartmentDAL,
-- clsDesignationDAL, clsGradeDAL, clsPayrollCalendarDAL). NULL or '' in a filter means no filter; a user
-- with no rows in UserBranch/UserDepartment/UserDesignation/UserGrade sees every row of that kind.
-- Deletes of rows still in use are refused by the foreign keys (error 1451, SqlException 547 in the DAL).

DROP PROCEDURE IF EXISTS Branch_SelectAll;
DROP PROCEDURE IF EXISTS Branch_SelectByCriteria;
DROP PROCEDURE IF EXISTS Branch_PagingData;
DROP PROCEDURE IF EXISTS Branch_Insert;
DROP PROCEDURE IF EXISTS Branch_Update;
DROP PROCEDURE IF EXISTS Branch_Delete;
DROP PROCEDURE IF EXISTS Department_SelectAll;
DROP PROCEDURE IF EXISTS Department_SelectByCriteria;
DROP PROCEDURE IF EXISTS Department_SelectByCompanyId;
DROP PROCEDURE IF EXISTS Department_PagingData;
DROP PROCEDURE IF EXISTS Department_Insert;
DROP PROCEDURE IF EXISTS Department_Update;
DROP PROCEDURE IF EXISTS Department_Delete;
DROP PROCEDURE IF EXISTS Designation_SelectAll;
DROP PROCEDURE IF EXISTS Designation_SelectByCriteria;
DROP PROCEDURE IF EXISTS Designation_PagingData;
DROP PROCEDURE IF EXISTS Designation_Insert;
DROP PROCEDURE IF EXISTS Designation_Update;
DROP PROCEDURE IF EXISTS Designation_Delete;
DROP PROCEDURE IF EXISTS Grade_SelectAll;
DROP PROCEDURE IF EXISTS Grade_SelectByCriteria;
DROP PROCEDURE IF EXISTS Grade_PagingData;
DROP PROCEDURE IF EXISTS Grade_Insert;
DROP PROCEDURE IF EXISTS Grade_Update;
DROP PROCEDURE IF EXISTS Grade_Delete;
DROP PROCEDURE IF EXISTS PayrollCalendar_SelectByCriteria;
DROP PROCEDURE IF EXISTS PayrollCalendar_PagingData;
DROP PROCEDURE IF EXISTS PayrollCalendar_Insert;
DROP PROCEDURE IF EXISTS PayrollCalendar_Update;
DROP PROCEDURE IF EXISTS PayrollCalendar_Delete;
DELIMITER //

-- ---------------------------------------------------------------- branches
CREATE PROCEDURE Branch_SelectByCriteria(UserIdRef INT, BranchId INT, BranchCode VARCHAR(100), BranchName VARCHAR(200))
BEGIN
    SELECT b.BranchId, b.BranchCode, b.BranchName, b.IsActive, b.CreatedBy, b.CreatedDate, b.ModifiedBy, b.ModifiedDate
      FROM Branch b
     WHERE (BranchId IS NULL OR b.BranchId = BranchId)
       AND (IFNULL(BranchCode, '') = '' OR b.BranchCode = BranchCode)
       AND (IFNULL(BranchName, '') = '' OR b.BranchName = BranchName)
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserBranch u WHERE u.UserIdRef = UserIdRef)
            OR b.BranchId IN (SELECT u.BranchIdRef FROM UserBranch u WHERE u.UserIdRef = UserIdRef))
     ORDER BY b.BranchName;
END //

CREATE PROCEDURE Branch_SelectAll(UserIdRef INT)
BEGIN
    CALL Branch_SelectByCriteria(UserIdRef, NULL, NULL, NULL);
END //

-- PageIndex counts from 1; code and name match in part; the second result is the number of matching rows.
CREATE PROCEDURE Branch_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    BranchName VARCHAR(200), BranchCode VARCHAR(100), UserIdRef INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpBranch;
    CREATE TEMPORARY TABLE tmpBranch AS
    SELECT b.BranchId, b.BranchCode, b.BranchName, b.IsActive
      FROM Branch b
     WHERE (IFNULL(BranchCode, '') = '' OR b.BranchCode LIKE CONCAT('%', BranchCode, '%'))
       AND (IFNULL(BranchName, '') = '' OR b.BranchName LIKE CONCAT('%', BranchName, '%'))
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserBranch u WHERE u.UserIdRef = UserIdRef)
            OR b.BranchId IN (SELECT u.BranchIdRef FROM UserBranch u WHERE u.UserIdRef = UserIdRef));
    SELECT * FROM tmpBranch t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'BranchName' THEN t.BranchName ELSE t.BranchCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'BranchName' THEN t.BranchName ELSE t.BranchCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpBranch;
    DROP TEMPORARY TABLE tmpBranch;
END //

CREATE PROCEDURE Branch_Insert(BranchCode VARCHAR(100), BranchName VARCHAR(200), CreatedBy INT, CreatedDate DATETIME)
BEGIN
    INSERT INTO Branch (BranchCode, BranchName, CreatedBy, CreatedDate) VALUES (BranchCode, BranchName, CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE Branch_Update(BranchId INT, BranchCode VARCHAR(100), BranchName VARCHAR(200), ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE Branch b SET b.BranchCode = BranchCode, b.BranchName = BranchName, b.ModifiedBy = ModifiedBy, b.ModifiedDate = ModifiedDate
     WHERE b.BranchId = BranchId;
    SELECT BranchId;
END //

CREATE PROCEDURE Branch_Delete(BranchId INT)
BEGIN
    DELETE FROM Branch WHERE Branch.BranchId = BranchId;
END //

-- ---------------------------------------------------------------- departments
CREATE PROCEDURE Department_SelectByCriteria(UserIdRef INT, DepartmentId INT, DepartmentCode VARCHAR(100), DepartmentName VARCHAR(200))
BEGIN
    SELECT d.DepartmentId, d.DepartmentCode, d.DepartmentName, d.IsActive, d.CreatedBy, d.CreatedDate, d.ModifiedBy, d.ModifiedDate
      FROM Department d
     WHERE (DepartmentId IS NULL OR d.DepartmentId = DepartmentId)
       AND (IFNULL(DepartmentCode, '') = '' OR d.DepartmentCode = DepartmentCode)
       AND (IFNULL(DepartmentName, '') = '' OR d.DepartmentName = DepartmentName)
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserDepartment u WHERE u.UserIdRef = UserIdRef)
            OR d.DepartmentId IN (SELECT u.DepartmentIdRef FROM UserDepartment u WHERE u.UserIdRef = UserIdRef))
     ORDER BY d.DepartmentName;
END //

CREATE PROCEDURE Department_SelectAll(UserIdRef INT)
BEGIN
    CALL Department_SelectByCriteria(UserIdRef, NULL, NULL, NULL);
END //

-- CompanyId is a comma-separated list of company ids: the departments of any of them (CompanyDepartment).
CREATE PROCEDURE Department_SelectByCompanyId(CompanyId TEXT, UserIdRef INT)
BEGIN
    SELECT d.DepartmentId, d.DepartmentCode, d.DepartmentName, d.IsActive
      FROM Department d
     WHERE (IFNULL(CompanyId, '') = '' OR EXISTS (SELECT 1 FROM CompanyDepartment cd
             WHERE cd.DepartmentIdRef = d.DepartmentId AND FIND_IN_SET(cd.CompanyIdRef, REPLACE(CompanyId, ' ', ''))))
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserDepartment u WHERE u.UserIdRef = UserIdRef)
            OR d.DepartmentId IN (SELECT u.DepartmentIdRef FROM UserDepartment u WHERE u.UserIdRef = UserIdRef))
     ORDER BY d.DepartmentName;
END //

CREATE PROCEDURE Department_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    DepartmentName VARCHAR(200), DepartmentCode VARCHAR(100), UserIdRef INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpDepartment;
    CREATE TEMPORARY TABLE tmpDepartment AS
    SELECT d.DepartmentId, d.DepartmentCode, d.DepartmentName, d.IsActive
      FROM Department d
     WHERE (IFNULL(DepartmentCode, '') = '' OR d.DepartmentCode LIKE CONCAT('%', DepartmentCode, '%'))
       AND (IFNULL(DepartmentName, '') = '' OR d.DepartmentName LIKE CONCAT('%', DepartmentName, '%'))
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserDepartment u WHERE u.UserIdRef = UserIdRef)
            OR d.DepartmentId IN (SELECT u.DepartmentIdRef FROM UserDepartment u WHERE u.UserIdRef = UserIdRef));
    SELECT * FROM tmpDepartment t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'DepartmentName' THEN t.DepartmentName ELSE t.DepartmentCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'DepartmentName' THEN t.DepartmentName ELSE t.DepartmentCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpDepartment;
    DROP TEMPORARY TABLE tmpDepartment;
END //

CREATE PROCEDURE Department_Insert(DepartmentCode VARCHAR(100), DepartmentName VARCHAR(200), CreatedBy INT, CreatedDate DATETIME)
BEGIN
    INSERT INTO Department (DepartmentCode, DepartmentName, CreatedBy, CreatedDate)
    VALUES (DepartmentCode, DepartmentName, CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE Department_Update(DepartmentId INT, DepartmentCode VARCHAR(100), DepartmentName VARCHAR(200),
    ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE Department d SET d.DepartmentCode = DepartmentCode, d.DepartmentName = DepartmentName,
           d.ModifiedBy = ModifiedBy, d.ModifiedDate = ModifiedDate
     WHERE d.DepartmentId = DepartmentId;
    SELECT DepartmentId;
END //

CREATE PROCEDURE Department_Delete(DepartmentId INT)
BEGIN
    DELETE FROM Department WHERE Department.DepartmentId = DepartmentId;
END //

-- ---------------------------------------------------------------- designations
-- DepartmentIdRef is a comma-separated list of department ids; with none given, every designation is
-- listed when DisplayAllIfNoDepartment is set (or NULL), otherwise none.
CREATE PROCEDURE Designation_SelectByCriteria(DesignationId INT, DepartmentIdRef TEXT, DesignationCode VARCHAR(100),
    DesignationName VARCHAR(200), UserIdRef INT, DisplayAllIfNoDepartment TINYINT)
BEGIN
    SELECT g.DesignationId, g.DesignationCode, g.DesignationName, g.DepartmentIdRef, d.DepartmentName, g.IsActive,
           g.CreatedBy, g.CreatedDate, g.ModifiedBy, g.ModifiedDate
      FROM Designation g LEFT JOIN Department d ON d.DepartmentId = g.DepartmentIdRef
     WHERE (DesignationId IS NULL OR g.DesignationId = DesignationId)
       AND (IF(IFNULL(DepartmentIdRef, '') = '', IFNULL(DisplayAllIfNoDepartment, 1),
               FIND_IN_SET(g.DepartmentIdRef, REPLACE(DepartmentIdRef, ' ', ''))))
       AND (IFNULL(DesignationCode, '') = '' OR g.DesignationCode = DesignationCode)
       AND (IFNULL(DesignationName, '') = '' OR g.DesignationName = DesignationName)
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserDesignation u WHERE u.UserIdRef = UserIdRef)
            OR g.DesignationId IN (SELECT u.DesignationIdRef FROM UserDesignation u WHERE u.UserIdRef = UserIdRef))
     ORDER BY g.DesignationName;
END //

CREATE PROCEDURE Designation_SelectAll(UserIdRef INT)
BEGIN
    CALL Designation_SelectByCriteria(NULL, NULL, NULL, NULL, UserIdRef, 1);
END //

-- DepartmentIdRef 0 (or NULL) means any department.
CREATE PROCEDURE Designation_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    DesignationName VARCHAR(200), DesignationCode VARCHAR(100), DepartmentIdRef INT, UserIdRef INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpDesignation;
    CREATE TEMPORARY TABLE tmpDesignation AS
    SELECT g.DesignationId, g.DesignationCode, g.DesignationName, g.DepartmentIdRef, d.DepartmentName, g.IsActive
      FROM Designation g LEFT JOIN Department d ON d.DepartmentId = g.DepartmentIdRef
     WHERE (IFNULL(DesignationCode, '') = '' OR g.DesignationCode LIKE CONCAT('%', DesignationCode, '%'))
       AND (IFNULL(DesignationName, '') = '' OR g.DesignationName LIKE CONCAT('%', DesignationName, '%'))
       AND (IFNULL(DepartmentIdRef, 0) = 0 OR g.DepartmentIdRef = DepartmentIdRef)
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserDesignation u WHERE u.UserIdRef = UserIdRef)
            OR g.DesignationId IN (SELECT u.DesignationIdRef FROM UserDesignation u WHERE u.UserIdRef = UserIdRef));
    SELECT * FROM tmpDesignation t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'DesignationName' THEN t.DesignationName
                   WHEN SortExpression = 'DepartmentName' THEN t.DepartmentName ELSE t.DesignationCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'DesignationName' THEN t.DesignationName
                   WHEN SortExpression = 'DepartmentName' THEN t.DepartmentName ELSE t.DesignationCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpDesignation;
    DROP TEMPORARY TABLE tmpDesignation;
END //

CREATE PROCEDURE Designation_Insert(DesignationCode VARCHAR(100), DesignationName VARCHAR(200), CreatedBy INT,
    CreatedDate DATETIME, DepartmentIdRef INT)
BEGIN
    INSERT INTO Designation (DesignationCode, DesignationName, DepartmentIdRef, CreatedBy, CreatedDate)
    VALUES (DesignationCode, DesignationName, NULLIF(DepartmentIdRef, 0), CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE Designation_Update(DesignationId INT, DesignationCode VARCHAR(100), DesignationName VARCHAR(200),
    ModifiedBy INT, ModifiedDate DATETIME, DepartmentIdRef INT)
BEGIN
    UPDATE Designation g SET g.DesignationCode = DesignationCode, g.DesignationName = DesignationName,
           g.DepartmentIdRef = NULLIF(DepartmentIdRef, 0), g.ModifiedBy = ModifiedBy, g.ModifiedDate = ModifiedDate
     WHERE g.DesignationId = DesignationId;
    SELECT DesignationId;
END //

CREATE PROCEDURE Designation_Delete(DesignationId INT)
BEGIN
    DELETE FROM Designation WHERE Designation.DesignationId = DesignationId;
END //

-- ---------------------------------------------------------------- grades
CREATE PROCEDURE Grade_SelectByCriteria(GradeId INT, GradeCode VARCHAR(100), GradeName VARCHAR(200), UserIdRef INT)
BEGIN
    SELECT g.GradeId, g.GradeCode, g.GradeName, g.IsActive, g.CreatedBy, g.CreatedDate, g.ModifiedBy, g.ModifiedDate
      FROM Grade g
     WHERE (GradeId IS NULL OR g.GradeId = GradeId)
       AND (IFNULL(GradeCode, '') = '' OR g.GradeCode = GradeCode)
       AND (IFNULL(GradeName, '') = '' OR g.GradeName = GradeName)
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserGrade u WHERE u.UserIdRef = UserIdRef)
            OR g.GradeId IN (SELECT u.GradeIdRef FROM UserGrade u WHERE u.UserIdRef = UserIdRef))
     ORDER BY g.GradeName;
END //

CREATE PROCEDURE Grade_SelectAll(UserIdRef INT)
BEGIN
    CALL Grade_SelectByCriteria(NULL, NULL, NULL, UserIdRef);
END //

CREATE PROCEDURE Grade_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    GradeName VARCHAR(200), GradeCode VARCHAR(100), UserIdRef INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpGrade;
    CREATE TEMPORARY TABLE tmpGrade AS
    SELECT g.GradeId, g.GradeCode, g.GradeName, g.IsActive
      FROM Grade g
     WHERE (IFNULL(GradeCode, '') = '' OR g.GradeCode LIKE CONCAT('%', GradeCode, '%'))
       AND (IFNULL(GradeName, '') = '' OR g.GradeName LIKE CONCAT('%', GradeName, '%'))
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserGrade u WHERE u.UserIdRef = UserIdRef)
            OR g.GradeId IN (SELECT u.GradeIdRef FROM UserGrade u WHERE u.UserIdRef = UserIdRef));
    SELECT * FROM tmpGrade t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'GradeName' THEN t.GradeName ELSE t.GradeCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'GradeName' THEN t.GradeName ELSE t.GradeCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpGrade;
    DROP TEMPORARY TABLE tmpGrade;
END //

CREATE PROCEDURE Grade_Insert(GradeCode VARCHAR(100), GradeName VARCHAR(200), CreatedBy INT, CreatedDate DATETIME)
BEGIN
    INSERT INTO Grade (GradeCode, GradeName, CreatedBy, CreatedDate) VALUES (GradeCode, GradeName, CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE Grade_Update(GradeId INT, GradeCode VARCHAR(100), GradeName VARCHAR(200), ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE Grade g SET g.GradeCode = GradeCode, g.GradeName = GradeName, g.ModifiedBy = ModifiedBy, g.ModifiedDate = ModifiedDate
     WHERE g.GradeId = GradeId;
    SELECT GradeId;
END //

CREATE PROCEDURE Grade_Delete(GradeId INT)
BEGIN
    DELETE FROM Grade WHERE Grade.GradeId = GradeId;
END //

-- ---------------------------------------------------------------- payroll calendars
CREATE PROCEDURE PayrollCalendar_SelectByCriteria(PayrollCalendarId INT)
BEGIN
    SELECT p.PayrollCalendarId, p.PayrollCalendarCode, p.PayrollCalendarName, p.PayrollCalendarType, t.PayrollPeriodTypeName,
           p.StartDate, p.EndDate, p.IsActive, p.CreatedBy, p.CreatedDate, p.ModifiedBy, p.ModifiedDate
      FROM PayrollCalendar p LEFT JOIN PayrollPeriodType t ON t.PayrollPeriodTypeID = p.PayrollCalendarType
     WHERE PayrollCalendarId IS NULL OR p.PayrollCalendarId = PayrollCalendarId
     ORDER BY p.PayrollCalendarName;
END //

CREATE PROCEDURE PayrollCalendar_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    PayrollCalendarName VARCHAR(200), PayrollCalendarCode VARCHAR(100))
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpPayrollCalendar;
    CREATE TEMPORARY TABLE tmpPayrollCalendar AS
    SELECT p.PayrollCalendarId, p.PayrollCalendarCode, p.PayrollCalendarName, p.PayrollCalendarType, t.PayrollPeriodTypeName,
           p.StartDate, p.EndDate, p.IsActive
      FROM PayrollCalendar p LEFT JOIN PayrollPeriodType t ON t.PayrollPeriodTypeID = p.PayrollCalendarType
     WHERE (IFNULL(PayrollCalendarCode, '') = '' OR p.PayrollCalendarCode LIKE CONCAT('%', PayrollCalendarCode, '%'))
       AND (IFNULL(PayrollCalendarName, '') = '' OR p.PayrollCalendarName LIKE CONCAT('%', PayrollCalendarName, '%'));
    SELECT * FROM tmpPayrollCalendar t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'PayrollCalendarName' THEN t.PayrollCalendarName ELSE t.PayrollCalendarCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'PayrollCalendarName' THEN t.PayrollCalendarName ELSE t.PayrollCalendarCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpPayrollCalendar;
    DROP TEMPORARY TABLE tmpPayrollCalendar;
END //

CREATE PROCEDURE PayrollCalendar_Insert(PayrollCalendarCode VARCHAR(100), PayrollCalendarName VARCHAR(200), PayrollCalendarType INT,
    StartDate DATETIME, EndDate DATETIME, CreatedBy INT, CreatedDate DATETIME)
BEGIN
    INSERT INTO PayrollCalendar (PayrollCalendarCode, PayrollCalendarName, PayrollCalendarType, StartDate, EndDate, CreatedBy, CreatedDate)
    VALUES (PayrollCalendarCode, PayrollCalendarName, NULLIF(PayrollCalendarType, 0), StartDate, EndDate, CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE PayrollCalendar_Update(PayrollCalendarId INT, PayrollCalendarCode VARCHAR(100), PayrollCalendarName VARCHAR(200),
    PayrollCalendarType INT, StartDate DATETIME, EndDate DATETIME, ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE PayrollCalendar p SET p.PayrollCalendarCode = PayrollCalendarCode, p.PayrollCalendarName = PayrollCalendarName,
           p.PayrollCalendarType = NULLIF(PayrollCalendarType, 0), p.StartDate = StartDate, p.EndDate = EndDate,
           p.ModifiedBy = ModifiedBy, p.ModifiedDate = ModifiedDate
     WHERE p.PayrollCalendarId = PayrollCalendarId;
    SELECT PayrollCalendarId;
END //

CREATE PROCEDURE PayrollCalendar_Delete(PayrollCalendarId INT)
BEGIN
    DELETE FROM PayrollCalendar WHERE PayrollCalendar.PayrollCalendarId = PayrollCalendarId;
END //
DELIMITER ;
