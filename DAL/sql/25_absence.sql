-- Absence codes, warning codes, absence bookings and leave requests (clsAbsenceCodeDAL, clsAbsenceBookingsDAL),
-- and the leave parts of clsEmployeeDAL (holiday planning, leave totals, entitlement periods, rejection).

DROP PROCEDURE IF EXISTS AbsenceCode_SelectCustomRecords;
DROP PROCEDURE IF EXISTS AbsenceCode_SelectCustomRecords_ForLeaverequests;
DROP PROCEDURE IF EXISTS AbsenceCode_PagingData;
DROP PROCEDURE IF EXISTS AbsenceCode_Insert;
DROP PROCEDURE IF EXISTS AbsenceCode_Update;
DROP PROCEDURE IF EXISTS AbsenceCode_Delete;
DROP PROCEDURE IF EXISTS WarningCode_GetAll;
DROP PROCEDURE IF EXISTS WarningCode_ForSchedulReportEmail;
DROP PROCEDURE IF EXISTS Absence_Save;
DROP PROCEDURE IF EXISTS Absence_List;
DROP PROCEDURE IF EXISTS AbsenceBookings_Booking;
DROP PROCEDURE IF EXISTS AbsenceBookings_Booking_ForLeaveRequests;
DROP PROCEDURE IF EXISTS AbsenceBookings_UnBooking;
DROP PROCEDURE IF EXISTS AbsenceBookings_UnBooking_ForLeaveRequests;
DROP PROCEDURE IF EXISTS AbsenceBookings_SelectById;
DROP PROCEDURE IF EXISTS AbsenceBookings_SelectByHeaderId;
DROP PROCEDURE IF EXISTS AbsenceBookings_SelectByHeaderId_ForLeaveRequests;
DROP PROCEDURE IF EXISTS AbsenceBookings_SelectBookedAbsenceDetails;
DROP PROCEDURE IF EXISTS AbsenceBookings_SelectBookedAbsenceDetails_ForLeaveRequests;
DROP PROCEDURE IF EXISTS AbsenceBookings_SelectBookedAbsenceDetails_ForDashboard;
DROP PROCEDURE IF EXISTS Employee_SelectHolidayPlanningDetails;
DROP PROCEDURE IF EXISTS Employee_SelectHolidayPlanningDetails_ForEmployeePortal;
DROP PROCEDURE IF EXISTS EmployeeLeaveRequests_SelectCustomRecords;
DROP PROCEDURE IF EXISTS EmployeeLeaveSelectByEmployeeIDAndDateRange;
DROP PROCEDURE IF EXISTS EmployeeLeaves_SelectByEmployeeIdList;
DROP PROCEDURE IF EXISTS Employee_SelectLeaveEntitlementPeriodsByEmployeeId;
DROP PROCEDURE IF EXISTS Employee_LeaveRequestRejected;
DROP FUNCTION IF EXISTS fn_LeaveTaken;

-- Every absence day: booked days (Status 2) and leave request days that were not booked from the request
-- (pending 1, rejected 3). Source 'B' = booking, 'R' = request.
CREATE OR REPLACE VIEW vAbsenceDays AS
SELECT 'B' AS Source, h.AbsenceBookingHeaderID, h.AbsenceBookingHeaderRequestID, b.AbsenceBookingID, b.EmployeeIdref, b.AbsenceCodeIDref,
       b.AbsenceDate, b.AbsenceStartDate, b.AbsenceEndDate, b.IsFullDay, b.IsHalfDay, b.BookingMinutes, 2 AS Status,
       h.FromDate, h.ToDate, h.BookingOption, h.BookingInTime, h.Note, h.CreatedDate
  FROM AbsenceBookingHeader h JOIN AbsenceBookings b ON b.AbsenceBookingHeaderIDref = h.AbsenceBookingHeaderID
UNION ALL
SELECT 'R', h.AbsenceBookingHeaderID, NULL, r.AbsenceBookingID, r.EmployeeIdref, r.AbsenceCodeIDref,
       r.AbsenceDate, r.AbsenceStartDate, r.AbsenceEndDate, r.IsFullDay, r.IsHalfDay, r.BookingMinutes, r.Status,
       h.FromDate, h.ToDate, h.BookingOption, h.BookingInTime, h.Note, h.CreatedDate
  FROM LeaveRequestHeader h JOIN LeaveRequests r ON r.AbsenceBookingHeaderIDref = h.AbsenceBookingHeaderID
 WHERE NOT EXISTS (SELECT 1 FROM AbsenceBookingHeader x WHERE x.AbsenceBookingHeaderRequestID = h.AbsenceBookingHeaderID);

DELIMITER //

-- Leave an employee has used of a code between two dates, in days (half days 0.5) or hours ('H'):
-- bookings and pending requests; a rejected request no longer counts.
CREATE FUNCTION fn_LeaveTaken(emp INT, code INT, unit VARCHAR(5), d1 DATE, d2 DATE) RETURNS DECIMAL(18,4) READS SQL DATA
RETURN (SELECT IFNULL(SUM(CASE WHEN unit = 'H' THEN IFNULL(v.BookingMinutes, 0) / 60 WHEN v.IsHalfDay = 1 THEN 0.5 ELSE 1 END), 0)
          FROM vAbsenceDays v WHERE v.EmployeeIdref = emp AND v.AbsenceCodeIDref = code AND v.Status IN (1, 2)
           AND v.AbsenceDate BETWEEN d1 AND d2) //

-- DisplayAll 0 leaves out inactive codes.
CREATE PROCEDURE AbsenceCode_SelectCustomRecords(AbsenceCodeId INT, AbsenceCode VARCHAR(100), TimeCategoryIDref INT, DisplayAll TINYINT(1))
BEGIN
    SELECT a.*, t.CategoryName AS TimeCategoryName FROM AbsenceCode a LEFT JOIN TimeCategory t ON t.TimeCategoryId = a.TimeCategoryIDref
     WHERE (AbsenceCodeId IS NULL OR a.AbsenceCodeId = AbsenceCodeId) AND (AbsenceCode IS NULL OR a.AbsenceCode = AbsenceCode)
       AND (TimeCategoryIDref IS NULL OR a.TimeCategoryIDref = TimeCategoryIDref) AND (IFNULL(DisplayAll, 1) = 1 OR a.IsActive = 1)
     ORDER BY a.AbsenceCode;
END //

-- Only the codes that employees may request as leave.
CREATE PROCEDURE AbsenceCode_SelectCustomRecords_ForLeaverequests(AbsenceCodeId INT, AbsenceCode VARCHAR(100), TimeCategoryIDref INT, DisplayAll TINYINT(1))
BEGIN
    SELECT a.* FROM AbsenceCode a
     WHERE a.IsAllowleaveType = 1 AND (AbsenceCodeId IS NULL OR a.AbsenceCodeId = AbsenceCodeId) AND (AbsenceCode IS NULL OR a.AbsenceCode = AbsenceCode)
       AND (TimeCategoryIDref IS NULL OR a.TimeCategoryIDref = TimeCategoryIDref) AND (IFNULL(DisplayAll, 1) = 1 OR a.IsActive = 1)
     ORDER BY a.AbsenceCode;
END //

-- PageIndex counts from 1; the second result is the number of matching rows.
CREATE PROCEDURE AbsenceCode_PagingData(PageIndex INT, PageRecord VARCHAR(20), SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    AbsenceCode VARCHAR(100), TimeCategoryIDref INT)
BEGIN
    DECLARE n INT DEFAULT IFNULL(NULLIF(CAST(PageRecord AS UNSIGNED), 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * n;
    SELECT a.*, t.CategoryName AS TimeCategoryName FROM AbsenceCode a LEFT JOIN TimeCategory t ON t.TimeCategoryId = a.TimeCategoryIDref
     WHERE (AbsenceCode IS NULL OR a.AbsenceCode LIKE CONCAT('%', AbsenceCode, '%')) AND (TimeCategoryIDref IS NULL OR a.TimeCategoryIDref = TimeCategoryIDref)
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL WHEN SortExpression = 'Description' THEN a.Description
                   WHEN SortExpression = 'TimeCategoryName' THEN t.CategoryName ELSE a.AbsenceCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL WHEN SortExpression = 'Description' THEN a.Description
                   WHEN SortExpression = 'TimeCategoryName' THEN t.CategoryName ELSE a.AbsenceCode END DESC
     LIMIT skipRows, n;
    SELECT COUNT(*) AS TotalRecords FROM AbsenceCode a
     WHERE (AbsenceCode IS NULL OR a.AbsenceCode LIKE CONCAT('%', AbsenceCode, '%')) AND (TimeCategoryIDref IS NULL OR a.TimeCategoryIDref = TimeCategoryIDref);
END //

-- Returns the new id, or 0 when the code is taken. BookingHours left out ("00:00") is stored as not set.
CREATE PROCEDURE AbsenceCode_Insert(AbsenceCode VARCHAR(100), Description VARCHAR(500), TimeCategoryIDref INT, AbsenceBookingOption SMALLINT,
    Reduce_E_H_S_DayUnit SMALLINT, BookingHours VARCHAR(20), DisplayColor VARCHAR(20), IsAllowleaveType TINYINT(1), CreatedBy INT, CreatedDate DATETIME)
BEGIN
    IF EXISTS (SELECT 1 FROM AbsenceCode a WHERE a.AbsenceCode = AbsenceCode) THEN
        SELECT 0;
    ELSE
        INSERT INTO AbsenceCode (AbsenceCode, Description, TimeCategoryIDref, AbsenceBookingOption, Reduce_E_H_S_DayUnit, BookingHours,
            DisplayColor, IsAllowleaveType, CreatedBy, CreatedDate)
        VALUES (AbsenceCode, Description, NULLIF(TimeCategoryIDref, 0), AbsenceBookingOption, Reduce_E_H_S_DayUnit, BookingHours,
            DisplayColor, IFNULL(IsAllowleaveType, 0), CreatedBy, CreatedDate);
        SELECT LAST_INSERT_ID();
    END IF;
END //

-- Returns the id, or 0 when another code has the same code.
CREATE PROCEDURE AbsenceCode_Update(AbsenceCodeId INT, AbsenceCode VARCHAR(100), Description VARCHAR(500), TimeCategoryIDref INT,
    AbsenceBookingOption SMALLINT, Reduce_E_H_S_DayUnit SMALLINT, BookingHours VARCHAR(20), DisplayColor VARCHAR(20),
    IsAllowleaveType TINYINT(1), ModifiedBy INT, ModifiedDate DATETIME)
BEGIN
    IF EXISTS (SELECT 1 FROM AbsenceCode a WHERE a.AbsenceCode = AbsenceCode AND a.AbsenceCodeId <> AbsenceCodeId) THEN
        SELECT 0;
    ELSE
        UPDATE AbsenceCode a SET a.AbsenceCode = AbsenceCode, a.Description = Description, a.TimeCategoryIDref = NULLIF(TimeCategoryIDref, 0),
               a.AbsenceBookingOption = AbsenceBookingOption, a.Reduce_E_H_S_DayUnit = Reduce_E_H_S_DayUnit, a.BookingHours = BookingHours,
               a.DisplayColor = DisplayColor, a.IsAllowleaveType = IFNULL(IsAllowleaveType, 0), a.ModifiedBy = ModifiedBy, a.ModifiedDate = ModifiedDate
         WHERE a.AbsenceCodeId = AbsenceCodeId;
        SELECT AbsenceCodeId;
    END IF;
END //

-- Refused (error 1451, SqlException 547 in the DAL) while bookings, requests or entitlements use the code.
CREATE PROCEDURE AbsenceCode_Delete(AbsenceCodeId INT)
BEGIN
    DELETE FROM AbsenceCode WHERE AbsenceCode.AbsenceCodeId = AbsenceCodeId;
END //

CREATE PROCEDURE WarningCode_GetAll()
BEGIN
    SELECT w.WarningCodeID, w.WarningCode, w.WarningName FROM WarningCode w ORDER BY w.WarningCodeID;
END //

-- Every warning code can be reported in a scheduled e-mail.
CREATE PROCEDURE WarningCode_ForSchedulReportEmail()
BEGIN
    SELECT w.WarningCodeID, w.WarningCode, w.WarningName FROM WarningCode w ORDER BY w.WarningName;
END //

-- Saves a booking (IsRequest 0) or a leave request (1): the header (new, or the given one replaced), then one
-- row per XMLEmployeeDetail employee (attribute EmployeeIDref or EmployeeId) per day FromDate..ToDate.
-- BookingOption 1 = full day, 2 = half day, 3 = hours (IsFullDay / IsHalfDay, when sent, decide instead). A full
-- day is the code's BookingHours (default 08:00), a half day half of it; an hours booking is the time of
-- BookingInTime, starting at the day's start. Booking a request (RequestID) approves it.
CREATE PROCEDURE Absence_Save(IsRequest TINYINT(1), HeaderID INT, RequestID INT, AbsenceCodeIDref INT, FromDate DATETIME, ToDate DATETIME,
    BookingOption BIGINT, IsFullDay TINYINT(1), IsHalfDay TINYINT(1), BookingInTime DATETIME, Note TEXT, CreatedBy INT, CreatedDate DATETIME,
    XMLEmployeeDetail LONGTEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(IFNULL(XMLEmployeeDetail, ''), 'count(//Package)');
    DECLARE emp INT;
    DECLARE mins INT;
    DECLARE fullMins INT DEFAULT IFNULL((SELECT TIME_TO_SEC(NULLIF(a.BookingHours, '')) DIV 60 FROM AbsenceCode a WHERE a.AbsenceCodeId = AbsenceCodeIDref), 480);
    SET IsFullDay = IFNULL(IsFullDay, IFNULL(BookingOption, 1) = 1), IsHalfDay = IFNULL(IsHalfDay, IFNULL(BookingOption, 1) = 2) AND NOT IsFullDay;
    SET mins = CASE WHEN IsFullDay THEN fullMins WHEN IsHalfDay THEN fullMins DIV 2 ELSE IFNULL(TIME_TO_SEC(BookingInTime) DIV 60, fullMins) END;
    IF IsRequest = 1 THEN
        DELETE FROM LeaveRequestHeader WHERE AbsenceBookingHeaderID = HeaderID;
        INSERT INTO LeaveRequestHeader (AbsenceBookingHeaderID, AbsenceCodeIDref, FromDate, ToDate, BookingOption, IsFullDay, IsHalfDay, BookingInTime, Note, CreatedBy, CreatedDate)
        VALUES (HeaderID, AbsenceCodeIDref, FromDate, ToDate, BookingOption, IsFullDay, IsHalfDay, BookingInTime, Note, CreatedBy, CreatedDate);
    ELSE
        DELETE FROM AbsenceBookingHeader WHERE AbsenceBookingHeaderID = HeaderID;
        INSERT INTO AbsenceBookingHeader (AbsenceBookingHeaderID, AbsenceBookingHeaderRequestID, AbsenceCodeIDref, FromDate, ToDate, BookingOption,
            IsFullDay, IsHalfDay, BookingInTime, Note, CreatedBy, CreatedDate)
        VALUES (HeaderID, RequestID, AbsenceCodeIDref, FromDate, ToDate, BookingOption, IsFullDay, IsHalfDay, BookingInTime, Note, CreatedBy, CreatedDate);
        UPDATE LeaveRequestHeader SET Status = 2 WHERE AbsenceBookingHeaderID = RequestID;
        UPDATE LeaveRequests SET Status = 2 WHERE AbsenceBookingHeaderIDref = RequestID AND Status = 1;
    END IF;
    SET HeaderID = IFNULL(HeaderID, LAST_INSERT_ID());
    DROP TEMPORARY TABLE IF EXISTS tmpAbsDays;
    CREATE TEMPORARY TABLE tmpAbsDays (EmployeeIdref INT, AbsenceDate DATE);
    WHILE i <= n DO
        SET emp = COALESCE(NULLIF(ExtractValue(XMLEmployeeDetail, '//Package[$i]/@EmployeeIDref'), ''),
                           NULLIF(ExtractValue(XMLEmployeeDetail, '//Package[$i]/@EmployeeId'), ''));
        INSERT INTO tmpAbsDays
        WITH RECURSIVE d (dt) AS (SELECT DATE(FromDate) UNION ALL SELECT dt + INTERVAL 1 DAY FROM d WHERE dt < DATE(ToDate))
        SELECT emp, dt FROM d WHERE emp IS NOT NULL;
        SET i = i + 1;
    END WHILE;
    IF IsRequest = 1 THEN
        INSERT INTO LeaveRequests (AbsenceBookingHeaderIDref, EmployeeIdref, AbsenceCodeIDref, AbsenceDate, AbsenceStartDate, AbsenceEndDate,
            BookingOption, IsFullDay, IsHalfDay, BookingInTime, BookingMinutes, Note, CreatedBy, CreatedDate)
        SELECT HeaderID, t.EmployeeIdref, AbsenceCodeIDref, t.AbsenceDate, t.AbsenceDate, t.AbsenceDate + INTERVAL mins MINUTE,
               BookingOption, IsFullDay, IsHalfDay, BookingInTime, mins, Note, CreatedBy, CreatedDate FROM tmpAbsDays t;
    ELSE
        INSERT INTO AbsenceBookings (AbsenceBookingHeaderIDref, EmployeeIdref, AbsenceCodeIDref, AbsenceDate, AbsenceStartDate, AbsenceEndDate,
            BookingOption, IsFullDay, IsHalfDay, BookingInTime, BookingMinutes, Note, CreatedBy, CreatedDate)
        SELECT HeaderID, t.EmployeeIdref, AbsenceCodeIDref, t.AbsenceDate, t.AbsenceDate, t.AbsenceDate + INTERVAL mins MINUTE,
               BookingOption, IsFullDay, IsHalfDay, BookingInTime, mins, Note, CreatedBy, CreatedDate FROM tmpAbsDays t;
    END IF;
    DROP TEMPORARY TABLE tmpAbsDays;
END //

-- BookingInTime is the "HH:mm" text (blank = none), kept as that time of 1 Jan 1900.
CREATE PROCEDURE AbsenceBookings_Booking(AbsenceBookingHeaderID INT, AbsenceBookingHeaderRequestID INT, AbsenceCodeIDref INT, FromDate DATETIME,
    ToDate DATETIME, BookingOption BIGINT, IsFullDay TINYINT(1), IsHalfDay TINYINT(1), BookingInTime VARCHAR(20), Note TEXT, CreatedBy INT,
    CreatedDate DATETIME, XMLEmployeeDetail LONGTEXT)
BEGIN
    CALL Absence_Save(0, AbsenceBookingHeaderID, AbsenceBookingHeaderRequestID, AbsenceCodeIDref, FromDate, ToDate, BookingOption, IsFullDay,
        IsHalfDay, TIMESTAMP('1900-01-01', TIME(NULLIF(BookingInTime, ''))), Note, CreatedBy, CreatedDate, XMLEmployeeDetail);
END //

-- A new or changed request is pending (Status 1). BookingInTime as for AbsenceBookings_Booking.
CREATE PROCEDURE AbsenceBookings_Booking_ForLeaveRequests(AbsenceBookingHeaderID INT, AbsenceCodeIDref INT, FromDate DATETIME, ToDate DATETIME,
    BookingOption BIGINT, IsFullDay TINYINT(1), IsHalfDay TINYINT(1), BookingInTime VARCHAR(20), Note TEXT, CreatedBy INT, CreatedDate DATETIME,
    XMLEmployeeDetail LONGTEXT)
BEGIN
    CALL Absence_Save(1, AbsenceBookingHeaderID, NULL, AbsenceCodeIDref, FromDate, ToDate, BookingOption, IsFullDay,
        IsHalfDay, TIMESTAMP('1900-01-01', TIME(NULLIF(BookingInTime, ''))), Note, CreatedBy, CreatedDate, XMLEmployeeDetail);
END //

-- Removes the booking with its days; a request it came from is pending again.
CREATE PROCEDURE AbsenceBookings_UnBooking(AbsenceBookingHeaderID INT)
BEGIN
    DECLARE req INT DEFAULT (SELECT h.AbsenceBookingHeaderRequestID FROM AbsenceBookingHeader h WHERE h.AbsenceBookingHeaderID = AbsenceBookingHeaderID);
    DELETE FROM AbsenceBookingHeader WHERE AbsenceBookingHeader.AbsenceBookingHeaderID = AbsenceBookingHeaderID;
    UPDATE LeaveRequestHeader SET Status = 1 WHERE LeaveRequestHeader.AbsenceBookingHeaderID = req;
    UPDATE LeaveRequests SET Status = 1 WHERE AbsenceBookingHeaderIDref = req AND Status = 2;
END //

-- Withdraws the request, with any booking made from it.
CREATE PROCEDURE AbsenceBookings_UnBooking_ForLeaveRequests(AbsenceBookingHeaderID INT)
BEGIN
    DELETE FROM AbsenceBookingHeader WHERE AbsenceBookingHeaderRequestID = AbsenceBookingHeaderID;
    DELETE FROM LeaveRequestHeader WHERE LeaveRequestHeader.AbsenceBookingHeaderID = AbsenceBookingHeaderID;
END //

CREATE PROCEDURE AbsenceBookings_SelectById(AbsenceBookingID INT)
BEGIN
    SELECT b.*, h.FromDate, h.ToDate FROM AbsenceBookings b JOIN AbsenceBookingHeader h ON h.AbsenceBookingHeaderID = b.AbsenceBookingHeaderIDref
     WHERE b.AbsenceBookingID = AbsenceBookingID;
END //

-- The header once per employee booked on it.
CREATE PROCEDURE AbsenceBookings_SelectByHeaderId(AbsenceBookingHeaderID INT)
BEGIN
    SELECT DISTINCT v.Source, v.AbsenceBookingHeaderID, v.AbsenceBookingHeaderRequestID, v.EmployeeIdref, e.EmployeeCode,
           CONCAT(e.FirstName, ' ', e.LastName) AS EmployeeName, v.AbsenceCodeIDref, v.FromDate, v.ToDate, v.BookingOption, v.IsFullDay, v.IsHalfDay, v.BookingInTime, v.Note
      FROM vAbsenceDays v JOIN Employee e ON e.EmployeeId = v.EmployeeIdref
     WHERE v.Source = 'B' AND v.AbsenceBookingHeaderID = AbsenceBookingHeaderID;
END //

CREATE PROCEDURE AbsenceBookings_SelectByHeaderId_ForLeaveRequests(AbsenceBookingHeaderID INT)
BEGIN
    SELECT DISTINCT h.AbsenceBookingHeaderID, r.EmployeeIdref, e.EmployeeCode, CONCAT(e.FirstName, ' ', e.LastName) AS EmployeeName, h.AbsenceCodeIDref,
           h.FromDate, h.ToDate, h.BookingOption, h.IsFullDay, h.IsHalfDay, h.BookingInTime, h.Note, h.Status
      FROM LeaveRequestHeader h JOIN LeaveRequests r ON r.AbsenceBookingHeaderIDref = h.AbsenceBookingHeaderID JOIN Employee e ON e.EmployeeId = r.EmployeeIdref
     WHERE h.AbsenceBookingHeaderID = AbsenceBookingHeaderID;
END //

-- One page of bookings ('B') or requests ('R', with booked ones) per header and employee, filtered, then the count.
-- A booked request's row carries the request's header id and the employee's first request day id.
CREATE PROCEDURE Absence_List(Src CHAR(1), UserIdRef INT, FromDate DATETIME, ToDate DATETIME, Employee VARCHAR(200), EmployeeId INT,
    CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT, DesignationIdRef INT, GradeIdRef INT, AbsenceCodeList TEXT, Status INT,
    PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10))
BEGIN
    DECLARE n INT DEFAULT IFNULL(NULLIF(PageRecord, 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * n;
    DROP TEMPORARY TABLE IF EXISTS tmpAbsList;
    CREATE TEMPORARY TABLE tmpAbsList AS
    SELECT IF(Src = 'R', IFNULL(v.AbsenceBookingHeaderRequestID, v.AbsenceBookingHeaderID), v.AbsenceBookingHeaderID) AS AbsenceBookingHeaderID,
           IF(Src = 'R' AND v.Source = 'B', (SELECT MIN(r.AbsenceBookingID) FROM LeaveRequests r
               WHERE r.AbsenceBookingHeaderIDref = v.AbsenceBookingHeaderRequestID AND r.EmployeeIdref = v.EmployeeIdref), MIN(v.AbsenceBookingID)) AS AbsenceBookingID,
           v.EmployeeIdref, e.EmployeeCode,
           CONCAT(e.FirstName, ' ', e.LastName) AS EmployeeName, v.AbsenceCodeIDref, a.AbsenceCode, a.Description, a.DisplayColor,
           v.FromDate, v.ToDate, v.BookingOption, v.BookingInTime, v.Note, MIN(v.Status) AS Status,
           SUM(IF(v.IsHalfDay = 1, 0.5, 1)) AS Days, SUM(IFNULL(v.BookingMinutes, 0)) AS BookingMinutes, MAX(v.CreatedDate) AS CreatedDate
      FROM vAbsenceDays v JOIN Employee e ON e.EmployeeId = v.EmployeeIdref JOIN AbsenceCode a ON a.AbsenceCodeId = v.AbsenceCodeIDref
     WHERE (v.Source = Src OR (Src = 'R' AND v.AbsenceBookingHeaderRequestID IS NOT NULL))
       AND fn_EmployeeVisible(UserIdRef, e.CompanyIdRef, e.BranchIdRef, e.DepartmentIdRef, e.DesignationIdRef, e.GradeIdRef)
       AND (FromDate IS NULL OR v.AbsenceDate >= DATE(FromDate)) AND (ToDate IS NULL OR v.AbsenceDate <= DATE(ToDate))
       AND (Employee IS NULL OR e.EmployeeCode LIKE CONCAT('%', Employee, '%') OR CONCAT(e.FirstName, ' ', e.LastName) LIKE CONCAT('%', Employee, '%'))
       AND (IFNULL(EmployeeId, 0) = 0 OR e.EmployeeId = EmployeeId)
       AND (CompanyIdRef IS NULL OR e.CompanyIdRef = CompanyIdRef) AND (BranchIdRef IS NULL OR e.BranchIdRef = BranchIdRef)
       AND (DepartmentIdRef IS NULL OR e.DepartmentIdRef = DepartmentIdRef) AND (DesignationIdRef IS NULL OR e.DesignationIdRef = DesignationIdRef)
       AND (GradeIdRef IS NULL OR e.GradeIdRef = GradeIdRef) AND (IFNULL(AbsenceCodeList, '') = '' OR FIND_IN_SET(v.AbsenceCodeIDref, AbsenceCodeList))
     GROUP BY v.Source, v.AbsenceBookingHeaderID, v.EmployeeIdref
    HAVING IFNULL(Status, 0) = 0 OR MIN(v.Status) = Status;
    SELECT * FROM tmpAbsList t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL WHEN SortExpression = 'EmployeeName' THEN t.EmployeeName
                   WHEN SortExpression = 'AbsenceCode' THEN t.AbsenceCode ELSE DATE_FORMAT(t.FromDate, '%Y%m%d%H%i') END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL WHEN SortExpression = 'EmployeeName' THEN t.EmployeeName
                   WHEN SortExpression = 'AbsenceCode' THEN t.AbsenceCode ELSE DATE_FORMAT(t.FromDate, '%Y%m%d%H%i') END DESC, t.AbsenceBookingID
     LIMIT skipRows, n;
    SELECT COUNT(*) AS TotalRecords FROM tmpAbsList;
    DROP TEMPORARY TABLE tmpAbsList;
END //

CREATE PROCEDURE AbsenceBookings_SelectBookedAbsenceDetails(UserIdRef INT, FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT,
    SortExpression VARCHAR(100), SortDirection VARCHAR(10), Employee VARCHAR(200), CompanyIdRef INT, DepartmentIdRef INT, AbsenceCodeList TEXT)
BEGIN
    CALL Absence_List('B', UserIdRef, FromDate, ToDate, Employee, NULL, CompanyIdRef, NULL, DepartmentIdRef, NULL, NULL, AbsenceCodeList, NULL,
        PageIndex, PageRecord, SortExpression, SortDirection);
END //

CREATE PROCEDURE AbsenceBookings_SelectBookedAbsenceDetails_ForLeaveRequests(UserIdRef INT, FromDate DATETIME, ToDate DATETIME, PageIndex INT,
    PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10), Status INT, AbsenceCodeList TEXT, EmployeeId VARCHAR(20))
BEGIN
    CALL Absence_List('R', UserIdRef, FromDate, ToDate, NULL, EmployeeId, NULL, NULL, NULL, NULL, NULL, AbsenceCodeList, Status,
        PageIndex, PageRecord, SortExpression, SortDirection);
END //

-- Bookings still to come or under way.
CREATE PROCEDURE AbsenceBookings_SelectBookedAbsenceDetails_ForDashboard(UserIdRef INT, PageIndex INT, PageRecord INT,
    SortExpression VARCHAR(100), SortDirection VARCHAR(10), EmployeeId VARCHAR(20))
BEGIN
    CALL Absence_List('B', UserIdRef, CURDATE(), NULL, NULL, EmployeeId, NULL, NULL, NULL, NULL, NULL, NULL, NULL,
        PageIndex, PageRecord, SortExpression, SortDirection);
END //

CREATE PROCEDURE EmployeeLeaveRequests_SelectCustomRecords(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    UserIdRef INT, Status INT, EmployeeIDref INT, FromDate DATETIME, ToDate DATETIME, CompanyIdRef INT, BranchIdRef INT, DepartmentIdRef INT,
    DesignationIdRef INT, GradeIdRef INT)
BEGIN
    CALL Absence_List('R', UserIdRef, FromDate, ToDate, NULL, EmployeeIDref, CompanyIdRef, BranchIdRef, DepartmentIdRef, DesignationIdRef, GradeIdRef,
        NULL, Status, PageIndex, PageRecord, SortExpression, SortDirection);
END //

-- The planner: one page of visible employees (company, department, status list, employee), their count, then their
-- booked and requested (not rejected) absence days between FromDate and ToDate, of the listed codes.
CREATE PROCEDURE Employee_SelectHolidayPlanningDetails_ForEmployeePortal(FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT,
    SortExpression VARCHAR(100), SortDirection VARCHAR(10), UserIdRef INT, CompanyIdRef INT, DepartmentIdRef INT, AbsenceCodeList TEXT,
    EmployeeStatus VARCHAR(200), EmployeeId VARCHAR(20))
BEGIN
    DECLARE n INT DEFAULT IFNULL(NULLIF(PageRecord, 0), 10);
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * n;
    DROP TEMPORARY TABLE IF EXISTS tmpHolEmp;
    CREATE TEMPORARY TABLE tmpHolEmp AS
    SELECT e.EmployeeId, e.EmployeeCode, e.FirstName, e.LastName, CONCAT(e.FirstName, ' ', e.LastName) AS EmployeeName,
           e.CompanyIdRef, e.DepartmentIdRef, e.EmployeeStatus
      FROM Employee e
     WHERE fn_EmployeeVisible(UserIdRef, e.CompanyIdRef, e.BranchIdRef, e.DepartmentIdRef, e.DesignationIdRef, e.GradeIdRef)
       AND (CompanyIdRef IS NULL OR e.CompanyIdRef = CompanyIdRef) AND (DepartmentIdRef IS NULL OR e.DepartmentIdRef = DepartmentIdRef)
       AND (IFNULL(EmployeeStatus, '') = '' OR FIND_IN_SET(e.EmployeeStatus, EmployeeStatus)) AND (IFNULL(EmployeeId, 0) = 0 OR e.EmployeeId = EmployeeId)
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL WHEN SortExpression = 'EmployeeName' THEN CONCAT(e.FirstName, ' ', e.LastName)
                   WHEN SortExpression = 'LastName' THEN e.LastName ELSE e.EmployeeCode END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL WHEN SortExpression = 'EmployeeName' THEN CONCAT(e.FirstName, ' ', e.LastName)
                   WHEN SortExpression = 'LastName' THEN e.LastName ELSE e.EmployeeCode END DESC, e.EmployeeId
     LIMIT 1000000000;
    SELECT COUNT(*) INTO @holCount FROM tmpHolEmp;
    DROP TEMPORARY TABLE IF EXISTS tmpHolPage;
    CREATE TEMPORARY TABLE tmpHolPage AS SELECT * FROM tmpHolEmp LIMIT skipRows, n;
    SELECT * FROM tmpHolPage;
    SELECT @holCount AS TotalRecords;
    SELECT v.EmployeeIdref, v.AbsenceDate, v.Source, v.AbsenceBookingHeaderID, v.AbsenceBookingID, v.AbsenceCodeIDref, a.AbsenceCode,
           a.Description, a.DisplayColor, v.IsFullDay, v.IsHalfDay, v.BookingMinutes, v.Status, v.Note
      FROM tmpHolPage p JOIN vAbsenceDays v ON v.EmployeeIdref = p.EmployeeId JOIN AbsenceCode a ON a.AbsenceCodeId = v.AbsenceCodeIDref
     WHERE v.Status IN (1, 2) AND (FromDate IS NULL OR v.AbsenceDate >= DATE(FromDate)) AND (ToDate IS NULL OR v.AbsenceDate <= DATE(ToDate))
       AND (IFNULL(AbsenceCodeList, '') = '' OR FIND_IN_SET(v.AbsenceCodeIDref, AbsenceCodeList))
     ORDER BY v.EmployeeIdref, v.AbsenceDate;
    DROP TEMPORARY TABLE tmpHolPage;
    DROP TEMPORARY TABLE tmpHolEmp;
END //

CREATE PROCEDURE Employee_SelectHolidayPlanningDetails(FromDate DATETIME, ToDate DATETIME, PageIndex INT, PageRecord INT, SortExpression VARCHAR(100),
    SortDirection VARCHAR(10), UserIdRef INT, CompanyIdRef INT, DepartmentIdRef INT, AbsenceCodeList TEXT, EmployeeStatus VARCHAR(200))
BEGIN
    CALL Employee_SelectHolidayPlanningDetails_ForEmployeePortal(FromDate, ToDate, PageIndex, PageRecord, SortExpression, SortDirection,
        UserIdRef, CompanyIdRef, DepartmentIdRef, AbsenceCodeList, EmployeeStatus, NULL);
END //

-- Per employee in the comma list and leave entitlement active in StartDate..EndDate: the entitlement of its periods
-- overlapping the range (with carried forward; the yearly entitlement when none is generated), the leave taken in the
-- range (fn_LeaveTaken) and the balance. CurrentBookingHours (the booking being made, "HH:mm" text, blank = none) comes back in hours.
CREATE PROCEDURE EmployeeLeaves_SelectByEmployeeIdList(EmployeeIDList TEXT, StartDate DATETIME, EndDate DATETIME, CurrentBookingHours VARCHAR(20))
BEGIN
    SELECT t.*, t.Entitlement - t.Taken AS Balance FROM (
        SELECT l.EmployeeLeaveID, l.EmployeeIDref, l.AbsenceCodeIDref, a.AbsenceCode, a.Description, l.EntitlementUnit,
               IFNULL((SELECT SUM(IFNULL(p.Entitlement, 0) + IFNULL(p.CarriedForward, 0)) FROM EmployeeLeaveEntitlementPeriods p
                        WHERE p.EmployeeLeaveIDref = l.EmployeeLeaveID AND p.PeriodStartDate <= DATE(EndDate) AND p.PeriodEndDate >= DATE(StartDate)),
                      IFNULL(l.Entitlement, 0)) AS Entitlement,
               fn_LeaveTaken(l.EmployeeIDref, l.AbsenceCodeIDref, l.EntitlementUnit, DATE(StartDate), DATE(EndDate)) AS Taken,
               TIME_TO_SEC(NULLIF(CurrentBookingHours, '')) / 3600 AS CurrentBookingHours
          FROM EmployeeLeaves l LEFT JOIN AbsenceCode a ON a.AbsenceCodeId = l.AbsenceCodeIDref
         WHERE FIND_IN_SET(l.EmployeeIDref, REPLACE(EmployeeIDList, ' ', '')) AND l.IsActive = 1
           AND IFNULL(l.StartDate, StartDate) <= EndDate AND IFNULL(l.EndDate, EndDate) >= StartDate) t
     ORDER BY t.EmployeeIDref, t.AbsenceCode;
END //

-- The employee's leave totals in the range, then the absence days in it (rejected requests included, with their Status).
CREATE PROCEDURE EmployeeLeaveSelectByEmployeeIDAndDateRange(EmployeeIDRef INT, StartDate DATETIME, EndDate DATETIME)
BEGIN
    CALL EmployeeLeaves_SelectByEmployeeIdList(EmployeeIDRef, StartDate, EndDate, NULL);
    SELECT v.*, a.AbsenceCode, a.Description FROM vAbsenceDays v JOIN AbsenceCode a ON a.AbsenceCodeId = v.AbsenceCodeIDref
     WHERE v.EmployeeIdref = EmployeeIDRef AND v.AbsenceDate BETWEEN DATE(StartDate) AND DATE(EndDate) ORDER BY v.AbsenceDate;
END //

-- Each generated entitlement period with the leave taken in it and what is left.
CREATE PROCEDURE Employee_SelectLeaveEntitlementPeriodsByEmployeeId(EmployeeId INT, EmployeeLeaveID INT)
BEGIN
    SELECT t.*, IFNULL(t.Entitlement, 0) + IFNULL(t.CarriedForward, 0) - t.Taken AS Balance FROM (
        SELECT p.EmployeeLeavePeriodID, p.EmployeeLeaveIDref, p.EmployeeIDref, l.AbsenceCodeIDref, a.AbsenceCode, l.EntitlementUnit,
               p.PeriodStartDate, p.PeriodEndDate, p.Entitlement, p.CarriedForward,
               fn_LeaveTaken(p.EmployeeIDref, l.AbsenceCodeIDref, l.EntitlementUnit, p.PeriodStartDate, p.PeriodEndDate) AS Taken
          FROM EmployeeLeaveEntitlementPeriods p JOIN EmployeeLeaves l ON l.EmployeeLeaveID = p.EmployeeLeaveIDref
          LEFT JOIN AbsenceCode a ON a.AbsenceCodeId = l.AbsenceCodeIDref
         WHERE p.EmployeeIDref = EmployeeId AND (IFNULL(EmployeeLeaveID, 0) = 0 OR p.EmployeeLeaveIDref = EmployeeLeaveID)) t
     ORDER BY t.AbsenceCode, t.PeriodStartDate;
END //

-- Rejects the request of the given request day's employee (all its days; Status 3), removes what was booked from
-- it for that employee, and marks the request rejected when no employee's days remain open. Returns 1, or 0 if not found.
CREATE PROCEDURE Employee_LeaveRequestRejected(AbsenceBookingId INT)
BEGIN
    DECLARE hdr INT;
    DECLARE emp INT;
    SELECT r.AbsenceBookingHeaderIDref, r.EmployeeIdref INTO hdr, emp FROM LeaveRequests r WHERE r.AbsenceBookingID = AbsenceBookingId;
    UPDATE LeaveRequests SET Status = 3 WHERE AbsenceBookingHeaderIDref = hdr AND EmployeeIdref = emp;
    DELETE b FROM AbsenceBookings b JOIN AbsenceBookingHeader h ON h.AbsenceBookingHeaderID = b.AbsenceBookingHeaderIDref
     WHERE h.AbsenceBookingHeaderRequestID = hdr AND b.EmployeeIdref = emp;
    DELETE FROM AbsenceBookingHeader WHERE AbsenceBookingHeaderRequestID = hdr
       AND NOT EXISTS (SELECT 1 FROM AbsenceBookings b WHERE b.AbsenceBookingHeaderIDref = AbsenceBookingHeader.AbsenceBookingHeaderID);
    UPDATE LeaveRequestHeader h SET h.Status = 3
     WHERE h.AbsenceBookingHeaderID = hdr AND NOT EXISTS (SELECT 1 FROM LeaveRequests r WHERE r.AbsenceBookingHeaderIDref = hdr AND r.Status <> 3);
    SELECT IF(hdr IS NULL, 0, 1);
END //

DELIMITER ;
