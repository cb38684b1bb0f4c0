-- Users, roles, rights, menus, logins and employee logins (clsUserDAL, clsRoleDAL, clsUserRightsDetailDAL,
-- clsMenuDAL, clsLoginDAL, clsEmployeeLoginDAL); licence information, system settings, e-mail templates
-- (clsLicenseInfoDAL, clsSystemSettingsDAL, clsEmailTemplateDAL); the error log and the common helpers
-- (ErrorLog, clsCommonDAL). Passwords are compared case-sensitively; a missing password never matches.

DROP VIEW IF EXISTS vUserDetails;
DROP VIEW IF EXISTS vEmployeeLogin;
DROP PROCEDURE IF EXISTS Users_SaveScope;
DROP PROCEDURE IF EXISTS Users_Select;
DROP PROCEDURE IF EXISTS Users_PagingData;
DROP PROCEDURE IF EXISTS Users_SelectForDropdown;
DROP PROCEDURE IF EXISTS Users_Insert;
DROP PROCEDURE IF EXISTS Users_Update;
DROP PROCEDURE IF EXISTS Users_UpdateActiveInActive;
DROP PROCEDURE IF EXISTS Users_Delete;
DROP PROCEDURE IF EXISTS Users_CheckIfExists;
DROP PROCEDURE IF EXISTS Users_GetPassword;
DROP PROCEDURE IF EXISTS User_UpdatePassword;
DROP PROCEDURE IF EXISTS User_ValidateLogin;
DROP PROCEDURE IF EXISTS Users_VerifyLogin;
DROP PROCEDURE IF EXISTS Users_SelectByName;
DROP PROCEDURE IF EXISTS Users_SelectByUserId;
DROP PROCEDURE IF EXISTS Role_SelectAll;
DROP PROCEDURE IF EXISTS Role_SelectByCriteria;
DROP PROCEDURE IF EXISTS Role_PagingData;
DROP PROCEDURE IF EXISTS Role_Insert;
DROP PROCEDURE IF EXISTS Role_Update;
DROP PROCEDURE IF EXISTS Role_Delete;
DROP PROCEDURE IF EXISTS spReport_RoleTrackingAnalysis;
DROP PROCEDURE IF EXISTS UserRightsDetail_Select;
DROP PROCEDURE IF EXISTS UserRightsDetail_SelectByUserIdAndMenuId;
DROP PROCEDURE IF EXISTS UserRightsDetail_SelectQuickMenuRightsByUserIdAndMenuIdList;
DROP PROCEDURE IF EXISTS UserRightsDetail_InsertUpdate;
DROP PROCEDURE IF EXISTS Menu_Insert;
DROP PROCEDURE IF EXISTS Menu_Select;
DROP PROCEDURE IF EXISTS Menu_SelectByParentMenuIdRef;
DROP PROCEDURE IF EXISTS Menu_SelectAll;
DROP PROCEDURE IF EXISTS Menu_Update;
DROP PROCEDURE IF EXISTS Menu_Delete;
DROP PROCEDURE IF EXISTS Menu_DeleteByParentMenuIdRef;
DROP PROCEDURE IF EXISTS Employee_SelectByName;
DROP PROCEDURE IF EXISTS ActualClockings_SaveMobileClocking;
DROP PROCEDURE IF EXISTS Employee_SelectByEmployeeId;
DROP PROCEDURE IF EXISTS Employee_VerifyLogin;
DROP PROCEDURE IF EXISTS VerifyLoginForEmployeeInformation;
DROP PROCEDURE IF EXISTS Employee_SelectLocation;
DROP PROCEDURE IF EXISTS LicenseInfo_Delete;
DROP PROCEDURE IF EXISTS LicenseInfo_SelectAll;
DROP PROCEDURE IF EXISTS LicenseInfo_Registration;
DROP PROCEDURE IF EXISTS LicenseInfo_Update;
DROP PROCEDURE IF EXISTS LicenseInfo_ExistLoginTime;
DROP PROCEDURE IF EXISTS LicenseInfo_GetIsNotificationEnable;
DROP PROCEDURE IF EXISTS SystemSettings_Row;
DROP PROCEDURE IF EXISTS SystemSettings_Select;
DROP PROCEDURE IF EXISTS SystemSettings_InsertUpdate;
DROP PROCEDURE IF EXISTS SystemSettings_InsertUpdateGeneral;
DROP PROCEDURE IF EXISTS SystemSettings_InsertUpdateWarnings;
DROP PROCEDURE IF EXISTS SystemSettings_UpdateCurrentLockDate;
DROP PROCEDURE IF EXISTS EmailTemplate_Select;
DROP PROCEDURE IF EXISTS ErrorLog_Insert;
DROP PROCEDURE IF EXISTS ErrorLog_Select;
DROP PROCEDURE IF EXISTS ErrorLog_Delete;
DROP PROCEDURE IF EXISTS Common_UpdateActiveInactive;
DROP PROCEDURE IF EXISTS spGetServerDate;

-- A user without the password, with the comma lists of what the user may see.
CREATE VIEW vUserDetails AS
SELECT u.UserId, u.FirstName, u.LastName, u.EmailAddress, u.UserName, u.IsActive,
       (SELECT GROUP_CONCAT(x.CompanyIdRef ORDER BY x.CompanyIdRef) FROM UserCompany x WHERE x.UserIdRef = u.UserId) AS UserCompanyList,
       (SELECT GROUP_CONCAT(x.BranchIdRef ORDER BY x.BranchIdRef) FROM UserBranch x WHERE x.UserIdRef = u.UserId) AS UserBranchList,
       (SELECT GROUP_CONCAT(x.DepartmentIdRef ORDER BY x.DepartmentIdRef) FROM UserDepartment x WHERE x.UserIdRef = u.UserId) AS UserDepartmentList,
       (SELECT GROUP_CONCAT(x.DesignationIdRef ORDER BY x.DesignationIdRef) FROM UserDesignation x WHERE x.UserIdRef = u.UserId) AS UserDesignationList,
       (SELECT GROUP_CONCAT(x.GradeIdRef ORDER BY x.GradeIdRef) FROM UserGrade x WHERE x.UserIdRef = u.UserId) AS UserGradeList,
       u.CreatedBy, u.CreatedDate, u.ModifiedBy, u.ModifiedDate
  FROM Users u;

-- An employee as the employee portal and mobile clocking see it (no password).
CREATE VIEW vEmployeeLogin AS
SELECT v.EmployeeId, v.EmployeeCode, v.ClockingNumber, v.Title, v.FirstName, v.LastName, v.EmployeeName, v.Email, v.Mobile,
       v.UserName, v.IsAllowEmployeeClocking, v.IsAllowEmployeeInformation, v.EmployeeStatus, v.StartDate,
       v.CompanyIdRef, v.CompanyName, v.BranchIdRef, v.BranchName, v.DepartmentIdRef, v.DepartmentName,
       v.DesignationIdRef, v.DesignationName, v.GradeIdRef, v.GradeName
  FROM vEmployeeDetails v;

DELIMITER //

-- ---------------------------------------------------------------- users
-- Replaces what user u may see; a NULL list leaves that kind empty (the user sees all of it).
CREATE PROCEDURE Users_SaveScope(u INT, companies TEXT, branches TEXT, departments TEXT, designations TEXT, grades TEXT)
BEGIN
    DELETE FROM UserCompany WHERE UserIdRef = u;
    DELETE FROM UserBranch WHERE UserIdRef = u;
    DELETE FROM UserDepartment WHERE UserIdRef = u;
    DELETE FROM UserDesignation WHERE UserIdRef = u;
    DELETE FROM UserGrade WHERE UserIdRef = u;
    INSERT INTO UserCompany SELECT u, CompanyId FROM Company WHERE FIND_IN_SET(CompanyId, REPLACE(companies, ' ', ''));
    INSERT INTO UserBranch SELECT u, BranchId FROM Branch WHERE FIND_IN_SET(BranchId, REPLACE(branches, ' ', ''));
    INSERT INTO UserDepartment SELECT u, DepartmentId FROM Department WHERE FIND_IN_SET(DepartmentId, REPLACE(departments, ' ', ''));
    INSERT INTO UserDesignation SELECT u, DesignationId FROM Designation WHERE FIND_IN_SET(DesignationId, REPLACE(designations, ' ', ''));
    INSERT INTO UserGrade SELECT u, GradeId FROM Grade WHERE FIND_IN_SET(GradeId, REPLACE(grades, ' ', ''));
END //

CREATE PROCEDURE Users_Select(UserId INT)
BEGIN
    SELECT * FROM vUserDetails v WHERE UserId IS NULL OR v.UserId = UserId ORDER BY v.UserName;
END //

-- PageIndex counts from 1; the second result is the number of matching rows. IsActive NULL: all.
CREATE PROCEDURE Users_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    UserName VARCHAR(100), IsActive INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpUsers;
    CREATE TEMPORARY TABLE tmpUsers AS
    SELECT u.UserId, u.FirstName, u.LastName, u.EmailAddress, u.UserName, u.IsActive
      FROM Users u
     WHERE (UserName IS NULL OR u.UserName LIKE CONCAT('%', UserName, '%'))
       AND (IsActive IS NULL OR u.IsActive = IsActive);
    SELECT * FROM tmpUsers t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'FirstName' THEN t.FirstName WHEN SortExpression = 'LastName' THEN t.LastName
                   WHEN SortExpression = 'EmailAddress' THEN t.EmailAddress WHEN SortExpression = 'IsActive' THEN t.IsActive
                   ELSE t.UserName END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'FirstName' THEN t.FirstName WHEN SortExpression = 'LastName' THEN t.LastName
                   WHEN SortExpression = 'EmailAddress' THEN t.EmailAddress WHEN SortExpression = 'IsActive' THEN t.IsActive
                   ELSE t.UserName END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpUsers;
    DROP TEMPORARY TABLE tmpUsers;
END //

CREATE PROCEDURE Users_SelectForDropdown()
BEGIN
    SELECT UserId, UserName FROM Users WHERE IsActive = 1 ORDER BY UserName;
END //

CREATE PROCEDURE Users_Insert(FirstName VARCHAR(100), LastName VARCHAR(100), EmailAddress VARCHAR(200), UserName VARCHAR(100),
    Password VARCHAR(500), IsActive INT, CreatedBy INT, CreatedDate DATETIME, UserBranchList TEXT, UserCompanyList TEXT,
    UserDepartmentList TEXT, UserDesignationList TEXT, UserGradeList TEXT)
BEGIN
    DECLARE newId INT;
    INSERT INTO Users (FirstName, LastName, EmailAddress, UserName, Password, IsActive, CreatedBy, CreatedDate)
    VALUES (FirstName, LastName, EmailAddress, UserName, Password, IFNULL(IsActive, 1), CreatedBy, CreatedDate);
    SET newId = LAST_INSERT_ID();
    CALL Users_SaveScope(newId, UserCompanyList, UserBranchList, UserDepartmentList, UserDesignationList, UserGradeList);
    SELECT newId;
END //

-- A blank or missing password keeps the stored one.
CREATE PROCEDURE Users_Update(UserId INT, FirstName VARCHAR(100), LastName VARCHAR(100), EmailAddress VARCHAR(200), IsActive INT,
    Password VARCHAR(500), ModifiedBy INT, ModifiedDate DATETIME, UserBranchList TEXT, UserCompanyList TEXT,
    UserDepartmentList TEXT, UserDesignationList TEXT, UserGradeList TEXT)
BEGIN
    UPDATE Users u SET u.FirstName = FirstName, u.LastName = LastName, u.EmailAddress = EmailAddress,
           u.IsActive = IFNULL(IsActive, u.IsActive), u.Password = IFNULL(NULLIF(TRIM(Password), ''), u.Password),
           u.ModifiedBy = ModifiedBy, u.ModifiedDate = ModifiedDate
     WHERE u.UserId = UserId;
    CALL Users_SaveScope(UserId, UserCompanyList, UserBranchList, UserDepartmentList, UserDesignationList, UserGradeList);
END //

CREATE PROCEDURE Users_UpdateActiveInActive(IsActive INT, ModifiedBy INT, ModifiedDate DATETIME, UserId INT)
BEGIN
    UPDATE Users u SET u.IsActive = IsActive, u.ModifiedBy = ModifiedBy, u.ModifiedDate = ModifiedDate WHERE u.UserId = UserId;
END //

-- The user's scope, rights and login log go with the user.
CREATE PROCEDURE Users_Delete(UserId INT)
BEGIN
    DELETE FROM Users WHERE Users.UserId = UserId;
END //

CREATE PROCEDURE Users_CheckIfExists(UserName VARCHAR(100))
BEGIN
    SELECT EXISTS (SELECT 1 FROM Users u WHERE u.UserName = TRIM(UserName)) AS IsExists;
END //

-- For sending a user the password: the row of that user name.
CREATE PROCEDURE Users_GetPassword(UserName VARCHAR(100))
BEGIN
    SELECT u.UserId, u.UserName, u.Password, u.EmailAddress, u.FirstName, u.LastName, u.IsActive
      FROM Users u WHERE u.UserName = TRIM(UserName);
END //

-- Returns the user id changed, 0 for an unknown user or a blank password.
CREATE PROCEDURE User_UpdatePassword(UserId INT, Password VARCHAR(500))
BEGIN
    UPDATE Users u SET u.Password = Password WHERE u.UserId = UserId AND IFNULL(Password, '') <> '';
    SELECT IFNULL((SELECT u.UserId FROM Users u WHERE u.UserId = UserId AND BINARY u.Password = Password), 0) AS UserId;
END //

-- The active user whose password matches, found by id and/or name; no row when it does not match.
CREATE PROCEDURE User_ValidateLogin(UserId INT, UserName VARCHAR(100), Password VARCHAR(500))
BEGIN
    SELECT v.* FROM vUserDetails v JOIN Users u ON u.UserId = v.UserId
     WHERE (UserId IS NOT NULL OR UserName IS NOT NULL)
       AND (UserId IS NULL OR u.UserId = UserId)
       AND (UserName IS NULL OR u.UserName = UserName)
       AND u.IsActive = 1 AND BINARY u.Password = Password;
END //

-- ---------------------------------------------------------------- logins
-- 1 only for an active user with this name and password.
CREATE PROCEDURE Users_VerifyLogin(Username VARCHAR(100), Password VARCHAR(500))
BEGIN
    SELECT EXISTS (SELECT 1 FROM Users u WHERE u.UserName = Username AND u.IsActive = 1 AND BINARY u.Password = Password) AS IsValid;
END //

CREATE PROCEDURE Users_SelectByName(Username VARCHAR(100))
BEGIN
    SELECT * FROM vUserDetails v WHERE v.UserName = Username;
END //

-- The user, then the menus the user may view with the user's rights on them.
CREATE PROCEDURE Users_SelectByUserId(UserId INT)
BEGIN
    SELECT * FROM vUserDetails v WHERE v.UserId = UserId;
    SELECT m.MenuId, m.ParentMenuIdRef, m.MenuName, m.LevelNo, m.MenuDisplayOrder, m.PageUrl, m.PageTitle,
           r.IsView, r.IsAdd, r.IsEdit, r.IsDelete, r.IsQuickMenu
      FROM UserRightsDetail r JOIN Menu m ON m.MenuId = r.MenuIdRef
     WHERE r.UserIdRef = UserId AND r.IsView = 1 AND m.IsActive = 1
     ORDER BY m.LevelNo, m.MenuDisplayOrder;
END //

-- ---------------------------------------------------------------- roles
CREATE PROCEDURE Role_SelectAll()
BEGIN
    SELECT RoleId, RoleCode, RoleName, IsActive, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate FROM Role ORDER BY RoleName;
END //

-- Roles are not limited by user, so UserIdRef filters nothing.
CREATE PROCEDURE Role_SelectByCriteria(RoleId INT, RoleCode VARCHAR(100), RoleName VARCHAR(200), UserIdRef INT)
BEGIN
    SELECT r.RoleId, r.RoleCode, r.RoleName, r.IsActive, r.CreatedBy, r.CreatedDate, r.ModifiedBy, r.ModifiedDate
      FROM Role r
     WHERE (RoleId IS NULL OR r.RoleId = RoleId)
       AND (RoleCode IS NULL OR r.RoleCode LIKE CONCAT('%', RoleCode, '%'))
       AND (RoleName IS NULL OR r.RoleName LIKE CONCAT('%', RoleName, '%'))
     ORDER BY r.RoleCode;
END //

CREATE PROCEDURE Role_PagingData(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    RoleName VARCHAR(200), RoleCode VARCHAR(100), UserIdRef INT)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpRole;
    CREATE TEMPORARY TABLE tmpRole AS
    SELECT r.RoleId, r.RoleCode, r.RoleName, r.IsActive FROM Role r
     WHERE (RoleCode IS NULL OR r.RoleCode LIKE CONCAT('%', RoleCode, '%'))
       AND (RoleName IS NULL OR r.RoleName LIKE CONCAT('%', RoleName, '%'));
    SELECT * FROM tmpRole t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'RoleName' THEN t.RoleName ELSE t.RoleCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'RoleName' THEN t.RoleName ELSE t.RoleCode END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpRole;
    DROP TEMPORARY TABLE tmpRole;
END //

CREATE PROCEDURE Role_Insert(RoleCode VARCHAR(100), RoleName VARCHAR(200), CreatedBy INT, CreatedDate DATETIME)
BEGIN
    INSERT INTO Role (RoleCode, RoleName, CreatedBy, CreatedDate) VALUES (RoleCode, RoleName, CreatedBy, CreatedDate);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE Role_Update(RoleId INT, RoleCode VARCHAR(100), RoleName VARCHAR(200), ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE Role r SET r.RoleCode = RoleCode, r.RoleName = RoleName, r.ModifiedBy = ModifiedBy, r.ModifiedDate = ModifiedDate
     WHERE r.RoleId = RoleId;
    SELECT RoleId;
END //

-- Refused (error 1451, SqlException 547 in the DAL) while shifts or timesheets refer to the role.
CREATE PROCEDURE Role_Delete(RoleId INT)
BEGIN
    DELETE FROM Role WHERE Role.RoleId = RoleId;
END //

-- Hours worked per employee per role between the dates (calculated timesheet days), for the
-- employees the user may see. Employee matches code or name; Roles is a comma list of role ids.
CREATE PROCEDURE spReport_RoleTrackingAnalysis(UserIdRef INT, Employee VARCHAR(200), FromDate DATETIME, ToDate DATETIME,
    Roles TEXT, CompanyIDRef INT, DepartmentIDRef INT)
BEGIN
    SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.CompanyName, e.DepartmentName,
           r.RoleId, r.RoleCode, r.RoleName, COUNT(*) AS NoOfDays, ROUND(SUM(d.WorkedMinutes) / 60, 2) AS NoOfHours
      FROM EmployeeTimeSheetDetails d
      JOIN vEmployeeDetails e ON e.EmployeeId = d.EmployeeIDref
      JOIN Role r ON r.RoleId = d.RoleIDref
     WHERE (FromDate IS NULL OR d.ShiftDate >= DATE(FromDate))
       AND (ToDate IS NULL OR d.ShiftDate <= DATE(ToDate))
       AND (IFNULL(Roles, '') = '' OR FIND_IN_SET(r.RoleId, REPLACE(Roles, ' ', '')))
       AND (CompanyIDRef IS NULL OR e.CompanyIdRef = CompanyIDRef)
       AND (DepartmentIDRef IS NULL OR e.DepartmentIdRef = DepartmentIDRef)
       AND (IFNULL(Employee, '') = '' OR e.EmployeeCode LIKE CONCAT('%', Employee, '%') OR e.EmployeeName LIKE CONCAT('%', Employee, '%'))
       AND fn_EmployeeVisible(UserIdRef, e.CompanyIdRef, e.BranchIdRef, e.DepartmentIdRef, e.DesignationIdRef, e.GradeIdRef)
     GROUP BY e.EmployeeId, r.RoleId
     ORDER BY e.EmployeeCode, r.RoleName;
END //

-- ---------------------------------------------------------------- rights
-- Every active menu with the user's rights on it (none without a user), as the rights grid shows them.
CREATE PROCEDURE UserRightsDetail_Select(UserId INT)
BEGIN
    SELECT m.MenuId, m.MenuId AS MenuIdRef, m.ParentMenuIdRef, m.MenuName, m.LevelNo, m.MenuDisplayOrder, m.PageUrl, m.PageTitle,
           IFNULL(r.IsView, 0) AS IsView, IFNULL(r.IsAdd, 0) AS IsAdd, IFNULL(r.IsEdit, 0) AS IsEdit,
           IFNULL(r.IsDelete, 0) AS IsDelete, IFNULL(r.IsQuickMenu, 0) AS IsQuickMenu
      FROM Menu m LEFT JOIN UserRightsDetail r ON r.MenuIdRef = m.MenuId AND r.UserIdRef = UserId
     WHERE m.IsActive = 1
     ORDER BY IFNULL(m.ParentMenuIdRef, 0), m.MenuDisplayOrder, m.MenuId;
END //

CREATE PROCEDURE UserRightsDetail_SelectByUserIdAndMenuId(UserIdRef INT, MenuIdRef INT)
BEGIN
    SELECT r.UserRightsDetailId, r.UserIdRef, r.MenuIdRef, r.IsView, r.IsAdd, r.IsEdit, r.IsDelete, r.IsQuickMenu
      FROM UserRightsDetail r WHERE r.UserIdRef = UserIdRef AND r.MenuIdRef = MenuIdRef;
END //

-- The user's quick-menu entries among the listed menus (comma list of menu ids).
CREATE PROCEDURE UserRightsDetail_SelectQuickMenuRightsByUserIdAndMenuIdList(UserIdRef INT, MenuIdList TEXT)
BEGIN
    SELECT m.MenuId, m.MenuName, m.PageUrl, m.PageTitle, r.IsView, r.IsAdd, r.IsEdit, r.IsDelete, r.IsQuickMenu
      FROM UserRightsDetail r JOIN Menu m ON m.MenuId = r.MenuIdRef
     WHERE r.UserIdRef = UserIdRef AND r.IsQuickMenu = 1 AND m.IsActive = 1
       AND FIND_IN_SET(r.MenuIdRef, REPLACE(MenuIdList, ' ', ''))
     ORDER BY m.MenuDisplayOrder, m.MenuId;
END //

-- Replaces the user's rights with the XML rows (Package elements, attributes MenuIdRef, IsView,
-- IsAdd, IsEdit, IsDelete, IsQuickMenu; fn_XmlAttr reads them); returns the user id.
CREATE PROCEDURE UserRightsDetail_InsertUpdate(UserId INT, CreatedBy INT, CreatedDate DATETIME, XMLRightsDetail LONGTEXT)
BEGIN
    DELETE FROM UserRightsDetail WHERE UserIdRef = UserId;
    INSERT INTO UserRightsDetail (UserIdRef, MenuIdRef, IsView, IsAdd, IsEdit, IsDelete, IsQuickMenu, CreatedBy, CreatedDate)
    SELECT UserId, m.MenuId,
           IFNULL(fn_XmlAttr(XMLRightsDetail, s.seq, 'IsView'), '') IN ('true', '1'),
           IFNULL(fn_XmlAttr(XMLRightsDetail, s.seq, 'IsAdd'), '') IN ('true', '1'),
           IFNULL(fn_XmlAttr(XMLRightsDetail, s.seq, 'IsEdit'), '') IN ('true', '1'),
           IFNULL(fn_XmlAttr(XMLRightsDetail, s.seq, 'IsDelete'), '') IN ('true', '1'),
           IFNULL(fn_XmlAttr(XMLRightsDetail, s.seq, 'IsQuickMenu'), '') IN ('true', '1'),
           CreatedBy, CreatedDate
      FROM seq_1_to_100000 s
      JOIN Menu m ON m.MenuId = fn_XmlAttr(XMLRightsDetail, s.seq, 'MenuIdRef')
     WHERE s.seq <= ExtractValue(IFNULL(XMLRightsDetail, ''), 'count(//Package)');
    SELECT UserId;
END //

-- ---------------------------------------------------------------- menus
-- A MenuId or ParentMenuIdRef of 0 means none (a new id; a top-level menu).
CREATE PROCEDURE Menu_Insert(MenuId INT, ParentMenuIdRef INT, MenuName VARCHAR(200), Description VARCHAR(500), LevelNo INT,
    MenuDisplayOrder INT, PageUrl VARCHAR(500), PageTitle VARCHAR(200), IsActive TINYINT, CreatedBy INT, CreatedDate DATETIME,
    ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    INSERT INTO Menu (MenuId, ParentMenuIdRef, MenuName, Description, LevelNo, MenuDisplayOrder, PageUrl, PageTitle, IsActive,
                      CreatedBy, CreatedDate, ModifiedBy, ModifiedDate)
    VALUES (NULLIF(MenuId, 0), NULLIF(ParentMenuIdRef, 0), MenuName, Description, LevelNo, MenuDisplayOrder, PageUrl, PageTitle,
            IFNULL(IsActive, 1), CreatedBy, CreatedDate, ModifiedBy, ModifiedDate);
END //

CREATE PROCEDURE Menu_Select(MenuId INT)
BEGIN
    SELECT * FROM Menu m WHERE m.MenuId = MenuId;
END //

-- A ParentMenuIdRef of 0 (or none) lists the top-level menus.
CREATE PROCEDURE Menu_SelectByParentMenuIdRef(ParentMenuIdRef INT)
BEGIN
    SELECT * FROM Menu m WHERE m.ParentMenuIdRef <=> NULLIF(ParentMenuIdRef, 0) ORDER BY m.MenuDisplayOrder, m.MenuId;
END //

CREATE PROCEDURE Menu_SelectAll()
BEGIN
    SELECT * FROM Menu ORDER BY LevelNo, IFNULL(ParentMenuIdRef, 0), MenuDisplayOrder, MenuId;
END //

-- The stored creation fields are kept.
CREATE PROCEDURE Menu_Update(MenuId INT, ParentMenuIdRef INT, MenuName VARCHAR(200), Description VARCHAR(500), LevelNo INT,
    MenuDisplayOrder INT, PageUrl VARCHAR(500), PageTitle VARCHAR(200), IsActive TINYINT, CreatedBy INT, CreatedDate DATETIME,
    ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    UPDATE Menu m SET m.ParentMenuIdRef = NULLIF(ParentMenuIdRef, 0), m.MenuName = MenuName, m.Description = Description,
           m.LevelNo = LevelNo, m.MenuDisplayOrder = MenuDisplayOrder, m.PageUrl = PageUrl, m.PageTitle = PageTitle,
           m.IsActive = IFNULL(IsActive, m.IsActive), m.ModifiedBy = ModifiedBy, m.ModifiedDate = ModifiedDate
     WHERE m.MenuId = MenuId;
END //

-- Its sub-menus and the rights on them go with it.
CREATE PROCEDURE Menu_Delete(MenuId INT)
BEGIN
    DELETE FROM Menu WHERE Menu.MenuId = MenuId;
END //

-- Removes the menus under the parent (0: the top-level menus), each with its own sub-menus.
CREATE PROCEDURE Menu_DeleteByParentMenuIdRef(ParentMenuIdRef INT)
BEGIN
    DELETE FROM Menu WHERE Menu.ParentMenuIdRef <=> NULLIF(ParentMenuIdRef, 0);
END //

-- ---------------------------------------------------------------- employee logins
CREATE PROCEDURE Employee_SelectByName(Username VARCHAR(100))
BEGIN
    SELECT * FROM vEmployeeLogin v WHERE v.UserName = Username;
END //

CREATE PROCEDURE Employee_SelectByEmployeeId(EmployeeId INT)
BEGIN
    SELECT * FROM vEmployeeLogin v WHERE v.EmployeeId = EmployeeId;
END //

-- Mobile clocking logins: an active employee allowed to clock, with this name and password.
CREATE PROCEDURE Employee_VerifyLogin(Username VARCHAR(100), Password VARCHAR(500))
BEGIN
    SELECT EXISTS (SELECT 1 FROM Employee e WHERE e.UserName = Username AND BINARY e.Password = Password
                      AND e.EmployeeStatus = 'Active' AND e.IsAllowEmployeeClocking = 1) AS IsValid;
END //

-- Employee information logins: an active employee allowed to see the information, with this name and password.
CREATE PROCEDURE VerifyLoginForEmployeeInformation(Username VARCHAR(100), Password VARCHAR(500))
BEGIN
    SELECT EXISTS (SELECT 1 FROM Employee e WHERE e.UserName = Username AND BINARY e.Password = Password
                      AND e.EmployeeStatus = 'Active' AND e.IsAllowEmployeeInformation = 1) AS IsValid;
END //

-- Stores a phone clocking at the server's time with its position; returns 1, or 0 (nothing stored)
-- when the employee is not active or not allowed to clock.
CREATE PROCEDURE ActualClockings_SaveMobileClocking(ActualClockingID VARCHAR(50), EmployeeIDref INT, ClockingNumber VARCHAR(50),
    Location_Lat DECIMAL(18,10), Location_Long DECIMAL(18,10))
BEGIN
    INSERT INTO ActualClockings (ActualClockingID, EmployeeIDref, ClockingNumber, ClockingDateTime, OriginalClockingDateTime,
                                 IsMobileClocking, Location_Lat, Location_Long, CreatedBy, CreatedDate)
    SELECT IFNULL(NULLIF(TRIM(ActualClockingID), ''), UUID()), e.EmployeeId, IFNULL(NULLIF(ClockingNumber, ''), e.ClockingNumber),
           NOW(), NOW(), 1, Location_Lat, Location_Long, e.EmployeeId, NOW()
      FROM Employee e
     WHERE e.EmployeeId = EmployeeIDref AND e.EmployeeStatus = 'Active' AND e.IsAllowEmployeeClocking = 1;
    SELECT ROW_COUNT();
END //

CREATE PROCEDURE Employee_SelectLocation(ActualClockingID VARCHAR(50))
BEGIN
    SELECT a.ActualClockingID, a.EmployeeIDref, v.EmployeeCode, v.EmployeeName, a.ClockingDateTime, a.Location_Lat, a.Location_Long
      FROM ActualClockings a JOIN vEmployeeLogin v ON v.EmployeeId = a.EmployeeIDref
     WHERE a.ActualClockingID = ActualClockingID;
END //

-- ---------------------------------------------------------------- licence
-- Values are stored and returned as given (sealed text); nothing here makes or reads a licence.
CREATE PROCEDURE LicenseInfo_Delete()
BEGIN
    DELETE FROM LicenseInfo;
END //

-- Newest first, as the employee limit reads it.
CREATE PROCEDURE LicenseInfo_SelectAll()
BEGIN
    SELECT * FROM LicenseInfo ORDER BY LicenseInfoID DESC;
END //

-- Stores a registration as a new row; returns its id as text.
CREATE PROCEDURE LicenseInfo_Registration(CustomerId VARCHAR(500), CustomerCode VARCHAR(500), CompanyName VARCHAR(500),
    Email VARCHAR(500), Key1 TEXT, Key2 TEXT, MacAddress VARCHAR(500), ExpiredInDays VARCHAR(500), LicenseMessage TEXT,
    ExpiryDate VARCHAR(500), NoOfEmployee VARCHAR(500), NoOfDays VARCHAR(500), UserName VARCHAR(500), Password VARCHAR(500),
    EmailDecrpted VARCHAR(500), CustomerName VARCHAR(500), Website VARCHAR(500), Type VARCHAR(500), RegistrationDate VARCHAR(500),
    IsViewWhosIn VARCHAR(500), IsAllowEmployeeClocking VARCHAR(500), IsAllowEmployeeInformation VARCHAR(500),
    IsEnableRosterToRoll VARCHAR(500))
BEGIN
    INSERT INTO LicenseInfo (CustomerId, CustomerCode, CompanyName, Email, Key1, Key2, MacAddress, ExpiredInDays, LicenseMessage,
        ExpiryDate, NoOfEmployee, NoOfDays, UserName, Password, EmailDecrpted, CustomerName, Website, Type, RegistrationDate,
        IsViewWhosIn, IsAllowEmployeeClocking, IsAllowEmployeeInformation, IsEnableRosterToRoll)
    VALUES (CustomerId, CustomerCode, CompanyName, Email, Key1, Key2, MacAddress, ExpiredInDays, LicenseMessage,
        ExpiryDate, NoOfEmployee, NoOfDays, UserName, Password, EmailDecrpted, CustomerName, Website, Type, RegistrationDate,
        IsViewWhosIn, IsAllowEmployeeClocking, IsAllowEmployeeInformation, IsEnableRosterToRoll);
    SELECT CAST(LAST_INSERT_ID() AS CHAR);
END //

-- Writes the licence-check state of the customer's licence row.
CREATE PROCEDURE LicenseInfo_Update(CustomerId VARCHAR(500), ExpiredInDays VARCHAR(500), LicenseMessage TEXT,
    LicenseLastCheckDate VARCHAR(500), ExpiryDate VARCHAR(500), IncCount VARCHAR(500), LoginStatus VARCHAR(500),
    CompanyLoginDateTime VARCHAR(500), NoOfEmployee VARCHAR(500), NoOfDays VARCHAR(500), Type VARCHAR(500),
    IsNotificationEnable VARCHAR(500), IsViewWhosIn VARCHAR(500), IsAllowEmployeeClocking VARCHAR(500),
    IsEnableRosterToRoll VARCHAR(500))
BEGIN
    UPDATE LicenseInfo l SET l.ExpiredInDays = ExpiredInDays, l.LicenseMessage = LicenseMessage,
           l.LicenseLastCheckDate = LicenseLastCheckDate, l.ExpiryDate = ExpiryDate, l.IncCount = IncCount,
           l.LoginStatus = LoginStatus, l.CompanyLoginDateTime = CompanyLoginDateTime, l.NoOfEmployee = NoOfEmployee,
           l.NoOfDays = NoOfDays, l.Type = Type, l.IsNotificationEnable = IsNotificationEnable, l.IsViewWhosIn = IsViewWhosIn,
           l.IsAllowEmployeeClocking = IsAllowEmployeeClocking, l.IsEnableRosterToRoll = IsEnableRosterToRoll
     WHERE l.CustomerId = CustomerId;
END //

-- 1 when a stored licence holds this login time and status; with none stored, 0.
CREATE PROCEDURE LicenseInfo_ExistLoginTime(CompanyLoginDateTime VARCHAR(500), LoginStatus VARCHAR(500))
BEGIN
    SELECT EXISTS (SELECT 1 FROM LicenseInfo l WHERE l.CompanyLoginDateTime = CompanyLoginDateTime AND l.LoginStatus = LoginStatus) AS IsExists;
END //

CREATE PROCEDURE LicenseInfo_GetIsNotificationEnable()
BEGIN
    SELECT IsNotificationEnable FROM LicenseInfo ORDER BY LicenseInfoID DESC LIMIT 1;
END //

-- ---------------------------------------------------------------- system settings (a single row)
-- id: the settings row to write (the one stored, made when there is none); stamps who changed it.
CREATE PROCEDURE SystemSettings_Row(INOUT id INT, byUser INT, at DATETIME)
BEGIN
    SET id = IFNULL((SELECT SystemsettingID FROM SystemSettings WHERE SystemsettingID = id),
                    (SELECT MIN(SystemsettingID) FROM SystemSettings));
    IF id IS NULL THEN
        INSERT INTO SystemSettings (CreatedBy, CreatedDate) VALUES (byUser, at);
        SET id = LAST_INSERT_ID();
    ELSE
        UPDATE SystemSettings SET ModifiedBy = byUser, ModifiedDate = at WHERE SystemsettingID = id;
    END IF;
END //

CREATE PROCEDURE SystemSettings_Select()
BEGIN
    SELECT * FROM SystemSettings ORDER BY SystemsettingID;
END //

CREATE PROCEDURE SystemSettings_InsertUpdate(SystemsettingID INT, DurationDisplayUnit VARCHAR(20), WarningAbsentCode VARCHAR(50),
    WarningLateCode VARCHAR(50), WarningEarlyOutCode VARCHAR(50), WarningBreakExceededCode VARCHAR(50),
    WarningForgottenCode VARCHAR(50), H_S_Day_DisplayUnit VARCHAR(20), DateCulture VARCHAR(20), TimeFormat VARCHAR(20),
    CreatedBy INT, CreatedDate DATETIME)
BEGIN
    DECLARE id INT DEFAULT SystemsettingID;
    CALL SystemSettings_Row(id, CreatedBy, CreatedDate);
    UPDATE SystemSettings s SET s.DurationDisplayUnit = DurationDisplayUnit, s.H_S_Day_DisplayUnit = H_S_Day_DisplayUnit,
           s.DateCulture = DateCulture, s.TimeFormat = TimeFormat, s.WarningAbsentCode = WarningAbsentCode,
           s.WarningLateCode = WarningLateCode, s.WarningEarlyOutCode = WarningEarlyOutCode,
           s.WarningBreakExceededCode = WarningBreakExceededCode, s.WarningForgottenCode = WarningForgottenCode
     WHERE s.SystemsettingID = id;
    SELECT id;
END //

CREATE PROCEDURE SystemSettings_InsertUpdateGeneral(SystemsettingID INT, DurationDisplayUnit VARCHAR(20),
    H_S_Day_DisplayUnit VARCHAR(20), DateCulture VARCHAR(20), TimeFormat VARCHAR(20), CreatedBy INT, CreatedDate DATETIME,
    PageSize SMALLINT, IsCurrentLockDateEnable TINYINT, IsEnableLeaveRequests TINYINT, IsEnableWhoseInScreenForManualClocking TINYINT,
    IsEnableWhoseInScreenForMobileClocking TINYINT, IsEnableSplitScheduleShifts TINYINT, IsEnableEmployeeExport TINYINT,
    EmployeeExportFilePath VARCHAR(500))
BEGIN
    DECLARE id INT DEFAULT SystemsettingID;
    CALL SystemSettings_Row(id, CreatedBy, CreatedDate);
    UPDATE SystemSettings s SET s.DurationDisplayUnit = DurationDisplayUnit, s.H_S_Day_DisplayUnit = H_S_Day_DisplayUnit,
           s.DateCulture = DateCulture, s.TimeFormat = TimeFormat, s.PageSize = PageSize,
           s.IsCurrentLockDateEnable = IFNULL(IsCurrentLockDateEnable, 0), s.IsEnableLeaveRequests = IFNULL(IsEnableLeaveRequests, 0),
           s.IsEnableWhoseInScreenForManualClocking = IFNULL(IsEnableWhoseInScreenForManualClocking, 0),
           s.IsEnableWhoseInScreenForMobileClocking = IFNULL(IsEnableWhoseInScreenForMobileClocking, 0),
           s.IsEnableSplitScheduleShifts = IFNULL(IsEnableSplitScheduleShifts, 0), s.IsEnableEmployeeExport = IFNULL(IsEnableEmployeeExport, 0),
           s.EmployeeExportFilePath = EmployeeExportFilePath
     WHERE s.SystemsettingID = id;
    SELECT id;
END //

CREATE PROCEDURE SystemSettings_InsertUpdateWarnings(SystemsettingID INT, WarningAbsentCode VARCHAR(50), WarningLateCode VARCHAR(50),
    WarningEarlyOutCode VARCHAR(50), WarningBreakExceededCode VARCHAR(50), WarningForgottenCode VARCHAR(50),
    CreatedBy INT, CreatedDate DATETIME)
BEGIN
    DECLARE id INT DEFAULT SystemsettingID;
    CALL SystemSettings_Row(id, CreatedBy, CreatedDate);
    UPDATE SystemSettings s SET s.WarningAbsentCode = WarningAbsentCode, s.WarningLateCode = WarningLateCode,
           s.WarningEarlyOutCode = WarningEarlyOutCode, s.WarningBreakExceededCode = WarningBreakExceededCode,
           s.WarningForgottenCode = WarningForgottenCode
     WHERE s.SystemsettingID = id;
    SELECT id;
END //

CREATE PROCEDURE SystemSettings_UpdateCurrentLockDate(CurrentLockDate DATETIME, ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    DECLARE id INT;
    CALL SystemSettings_Row(id, ModifiedBy, ModifiedDate);
    UPDATE SystemSettings s SET s.CurrentLockDate = CurrentLockDate WHERE s.SystemsettingID = id;
    SELECT id;
END //

-- ---------------------------------------------------------------- e-mail templates, error log, common
CREATE PROCEDURE EmailTemplate_Select(EmailTemplateId INT)
BEGIN
    SELECT * FROM EmailTemplate t WHERE t.EmailTemplateId = EmailTemplateId;
END //

CREATE PROCEDURE ErrorLog_Insert(ErrorDate DATETIME, UserId INT, URL VARCHAR(1000), ErrorMessage TEXT, ErrorStackTrace TEXT,
    ErrorSource VARCHAR(500), ErrorTargetSite VARCHAR(500), QueryString TEXT, PostData TEXT, SessionInfo TEXT)
BEGIN
    INSERT INTO ErrorLog (ErrorDate, UserId, URL, ErrorMessage, ErrorStackTrace, ErrorSource, ErrorTargetSite, QueryString,
                          PostData, SessionInfo)
    VALUES (IFNULL(ErrorDate, NOW()), NULLIF(UserId, 0), URL, ErrorMessage, ErrorStackTrace, ErrorSource, ErrorTargetSite,
            QueryString, PostData, SessionInfo);
    SELECT LAST_INSERT_ID();
END //

-- Newest first, with the name of the user it happened to.
CREATE PROCEDURE ErrorLog_Select()
BEGIN
    SELECT l.*, u.UserName FROM ErrorLog l LEFT JOIN Users u ON u.UserId = l.UserId ORDER BY l.ErrorDate DESC, l.ErrorLogId DESC;
END //

CREATE PROCEDURE ErrorLog_Delete()
BEGIN
    DELETE FROM ErrorLog;
END //

-- Sets IsActive of one row of a table that has that key and an IsActive column (names checked
-- against the schema; values bound), with ModifiedBy/Date or UpdatedBy/Date where the table has them.
CREATE PROCEDURE Common_UpdateActiveInactive(TableName VARCHAR(64), PrimaryKeyFieldName VARCHAR(64), RecordId INT, IsActive TINYINT,
    UpdatedBy VARCHAR(100), UpdatedDate DATETIME)
BEGIN
    DECLARE tbl, pk, audit VARCHAR(64);
    SELECT c.TABLE_NAME, c.COLUMN_NAME INTO tbl, pk FROM information_schema.COLUMNS c
     WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = TableName AND c.COLUMN_NAME = PrimaryKeyFieldName AND c.COLUMN_KEY = 'PRI'
       AND EXISTS (SELECT 1 FROM information_schema.COLUMNS a
                    WHERE a.TABLE_SCHEMA = DATABASE() AND a.TABLE_NAME = c.TABLE_NAME AND a.COLUMN_NAME = 'IsActive');
    IF tbl IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'No such table with this key and an IsActive column';
    END IF;
    SELECT MIN(LEFT(COLUMN_NAME, LENGTH(COLUMN_NAME) - 2)) INTO audit FROM information_schema.COLUMNS
     WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = tbl AND COLUMN_NAME IN ('ModifiedBy', 'UpdatedBy');
    SET @cuaActive = IsActive, @cuaId = RecordId, @cuaDate = UpdatedDate,
        @cuaBy = IF(UpdatedBy REGEXP '^[0-9]+$', UpdatedBy, NULL);
    IF audit IS NULL THEN
        SET @cuaSql = CONCAT('UPDATE `', tbl, '` SET IsActive = ? WHERE `', pk, '` = ?');
        PREPARE cua FROM @cuaSql;
        EXECUTE cua USING @cuaActive, @cuaId;
    ELSE
        SET @cuaSql = CONCAT('UPDATE `', tbl, '` SET IsActive = ?, `', audit, 'By` = ?, `', audit, 'Date` = ? WHERE `', pk, '` = ?');
        PREPARE cua FROM @cuaSql;
        EXECUTE cua USING @cuaActive, @cuaBy, @cuaDate, @cuaId;
    END IF;
    DEALLOCATE PREPARE cua;
END //

CREATE PROCEDURE spGetServerDate()
BEGIN
    SELECT NOW() AS ServerDate;
END //
DELIMITER ;
