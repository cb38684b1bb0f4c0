-- Companies and the attendance calculation dates (clsCompanyDAL).

DROP PROCEDURE IF EXISTS Company_SelectCustomRecords;
DROP PROCEDURE IF EXISTS Company_PagingData;
DROP PROCEDURE IF EXISTS Company_Insert;
DROP PROCEDURE IF EXISTS Company_Update;
DROP PROCEDURE IF EXISTS Company_Delete;
DROP PROCEDURE IF EXISTS Company_SelectLastCalculationDate;
DROP PROCEDURE IF EXISTS Company_InsertLastCalculationDate;
DELIMITER //

-- A user with no UserCompany rows sees every company.
CREATE PROCEDURE Company_SelectCustomRecords(UserIdRef INT, CompanyId INT, CompanyCode VARCHAR(100), CompanyName VARCHAR(200))
BEGIN
    SELECT c.CompanyId, c.CompanyCode, c.CompanyName, c.Comments, c.IsActive,
           (SELECT GROUP_CONCAT(cd.DepartmentIdRef ORDER BY cd.DepartmentIdRef) FROM CompanyDepartment cd
             WHERE cd.CompanyIdRef = c.CompanyId) AS DepartmentIdList,
           c.CreatedBy, c.CreatedDate, c.ModifiedBy, c.ModifiedDate
      FROM Company c
     WHERE (CompanyId IS NULL OR c.CompanyId = CompanyId)
       AND (CompanyCode IS NULL OR c.CompanyCode LIKE CONCAT('%', CompanyCode, '%'))
       AND (CompanyName IS NULL OR c.CompanyName LIKE CONCAT('%', CompanyName, '%'))
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserCompany u WHERE u.UserIdRef = UserIdRef)
            OR c.CompanyId IN (SELECT u.CompanyIdRef FROM UserCompany u WHERE u.UserIdRef = UserIdRef))
     ORDER BY c.CompanyCode;
END //

-- PageIndex counts from 1; the second result is the number of matching rows.
CREATE PROCEDURE Company_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    CompanyCode VARCHAR(100), CompanyName VARCHAR(200), UserIdRef INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpCompany;
    CREATE TEMPORARY TABLE tmpCompany AS
    SELECT c.CompanyId, c.CompanyCode, c.CompanyName, c.Comments, c.IsActive
      FROM Company c
     WHERE (CompanyCode IS NULL OR c.CompanyCode LIKE CONCAT('%', CompanyCode, '%'))
       AND (CompanyName IS NULL OR c.CompanyName LIKE CONCAT('%', CompanyName, '%'))
       AND (UserIdRef IS NULL OR NOT EXISTS (SELECT 1 FROM UserCompany u WHERE u.UserIdRef = UserIdRef)
            OR c.CompanyId IN (SELECT u.CompanyIdRef FROM UserCompany u WHERE u.UserIdRef = UserIdRef));
    SELECT * FROM tmpCompany t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'CompanyName' THEN t.CompanyName ELSE t.CompanyCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'CompanyName' THEN t.CompanyName ELSE t.CompanyCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpCompany;
    DROP TEMPORARY TABLE tmpCompany;
END //

CREATE PROCEDURE Company_Insert(CompanyCode VARCHAR(100), CompanyName VARCHAR(200), Comments TEXT,
    DepartmentIdList TEXT, CreatedBy INT, CreatedDate DATETIME)
BEGIN
    DECLARE newId INT;
    INSERT INTO Company (CompanyCode, CompanyName, Comments, CreatedBy, CreatedDate)
    VALUES (CompanyCode, CompanyName, Comments, CreatedBy, CreatedDate);
    SET newId = LAST_INSERT_ID();
    INSERT INTO CompanyDepartment (CompanyIdRef, DepartmentIdRef)
    SELECT newId, d.DepartmentId FROM Department d WHERE FIND_IN_SET(d.DepartmentId, DepartmentIdList);
    SELECT newId;
END //

CREATE PROCEDURE Company_Update(CompanyId INT, CompanyCode VARCHAR(100), CompanyName VARCHAR(200), Comments TEXT,
    DepartmentIdList TEXT, ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE Company c SET c.CompanyCode = CompanyCode, c.CompanyName = CompanyName, c.Comments = Comments,
           c.ModifiedBy = ModifiedBy, c.ModifiedDate = ModifiedDate
     WHERE c.CompanyId = CompanyId;
    DELETE FROM CompanyDepartment WHERE CompanyIdRef = CompanyId;
    INSERT INTO CompanyDepartment (CompanyIdRef, DepartmentIdRef)
    SELECT CompanyId, d.DepartmentId FROM Department d WHERE FIND_IN_SET(d.DepartmentId, DepartmentIdList);
    SELECT CompanyId;
END //

-- Refused (error 1451, SqlException 547 in the DAL) while employees or users refer to the company.
CREATE PROCEDURE Company_Delete(CompanyId INT)
BEGIN
    DELETE FROM Company WHERE Company.CompanyId = CompanyId;
END //

-- ExecutionTime is the hour of the day (default 0) from which the daily calculation is due.
-- IsCalculationDone is 1 while the calculation has already been stored since that hour today, or
-- the hour has not come yet; NewLastCalculationDate is the date the coming run is stored as.
CREATE PROCEDURE Company_SelectLastCalculationDate(ExecutionTime INT)
BEGIN
    DECLARE dueFrom DATETIME DEFAULT CURDATE() + INTERVAL IFNULL(ExecutionTime, 0) HOUR;
    SELECT (SELECT LastCalculationDate FROM CompanyCalculationDate ORDER BY CompanyCalculationDateID DESC LIMIT 1) AS LastCalculationDate,
           (SELECT RegistrationDate FROM LicenseInfo ORDER BY LicenseInfoID LIMIT 1) AS RegistrationDate,
           CURDATE() AS NewLastCalculationDate,
           (NOW() < dueFrom OR EXISTS (SELECT 1 FROM CompanyCalculationDate WHERE CreatedDate >= dueFrom)) AS IsCalculationDone;
END //

CREATE PROCEDURE Company_InsertLastCalculationDate(LastCalculationDate DATETIME)
BEGIN
    INSERT INTO CompanyCalculationDate (LastCalculationDate) VALUES (LastCalculationDate);
    SELECT LAST_INSERT_ID();
END //
DELIMITER ;
