-- Scheduled report e-mails (clsEmployeeDAL ScheduleReportEmail*, ScheduleReports*, SendEmailScheduleReports).
-- A schedule mails its report every EmailSendDuration days at EmailSendTime ('HH:mm'), from ScheduleStartDate
-- to ScheduleEndDate (none: no end). Its report's filter is kept as ParameterName/ParameterValue pairs: one
-- Package element of XMLReportParameters each. Sending the mail is not part of the back end.

DROP PROCEDURE IF EXISTS ScheduleReportEmail_Insert;
DROP PROCEDURE IF EXISTS ScheduleReportEmail_Update;
DROP PROCEDURE IF EXISTS ScheduleReportParameters_Save;
DROP PROCEDURE IF EXISTS ScheduleReports_Select;
DROP PROCEDURE IF EXISTS ScheduleReports_SelectById;
DROP PROCEDURE IF EXISTS ScheduleReport_Delete;
DROP PROCEDURE IF EXISTS SendEmailScheduleReports;

-- Each schedule with its last mail as LastEmailSendDate and its next one: the start date at the send
-- time until a mail has gone, then the last mail's day plus the duration.
CREATE OR REPLACE VIEW vScheduleReportEmail AS
SELECT s.ScheduleReportID, s.ScheduleName, s.Report, s.ScheduleStartDate, s.ScheduleEndDate, s.EmailSendDuration,
       s.EmailSendTime, s.EmailRecipient, s.IsScheduleReportSend, s.LastMailSendTime AS LastEmailSendDate,
       TIMESTAMP(IF(s.LastMailSendTime IS NULL, DATE(s.ScheduleStartDate), DATE(s.LastMailSendTime) + INTERVAL GREATEST(IFNULL(s.EmailSendDuration, 1), 1) DAY),
                 IFNULL(NULLIF(s.EmailSendTime, ''), '00:00')) AS NextEmailSendDate,
       s.CreatedBy, s.CreatedDate, s.ModifiedBy, s.ModifiedDate
  FROM ScheduleReportEmail s;

DELIMITER //

-- Replaces the schedule's report parameters with those in the XML (left as they are when none is sent).
CREATE PROCEDURE ScheduleReportParameters_Save(id INT, XMLReportParameters LONGTEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(IFNULL(XMLReportParameters, ''), 'count(//Package)');
    IF XMLReportParameters IS NOT NULL THEN
        DELETE FROM ScheduleReportParameters WHERE ScheduleReportIDref = id;
    END IF;
    WHILE i <= n DO
        INSERT INTO ScheduleReportParameters (ScheduleReportIDref, ParameterName, ParameterValue)
        VALUES (id, IFNULL(fn_XmlAttr(XMLReportParameters, i, 'ParameterName'), ''), fn_XmlAttr(XMLReportParameters, i, 'ParameterValue'));
        SET i = i + 1;
    END WHILE;
END //

CREATE PROCEDURE ScheduleReportEmail_Insert(ScheduleName VARCHAR(200), Report SMALLINT, ScheduleStartDate DATETIME, ScheduleEndDate DATETIME,
    EmailSendDuration SMALLINT, EmailSendTime VARCHAR(10), EmailRecipient TEXT, XMLReportParameters LONGTEXT)
BEGIN
    INSERT INTO ScheduleReportEmail (ScheduleName, Report, ScheduleStartDate, ScheduleEndDate, EmailSendDuration, EmailSendTime, EmailRecipient, CreatedDate)
    VALUES (ScheduleName, Report, ScheduleStartDate, ScheduleEndDate, EmailSendDuration, EmailSendTime, EmailRecipient, NOW());
    CALL ScheduleReportParameters_Save(LAST_INSERT_ID(), XMLReportParameters);
END //

-- A value left out (NULL) keeps the stored one. Returns the schedule's id.
CREATE PROCEDURE ScheduleReportEmail_Update(ScheduleReportID INT, ScheduleName VARCHAR(200), Report SMALLINT, ScheduleStartDate DATETIME,
    ScheduleEndDate DATETIME, EmailSendDuration SMALLINT, EmailSendTime VARCHAR(10), EmailRecipient TEXT, IsScheduleReportSend TINYINT(1),
    LastMailSendTime DATETIME, XMLReportParameters LONGTEXT)
BEGIN
    UPDATE ScheduleReportEmail s
       SET s.ScheduleName = IFNULL(ScheduleName, s.ScheduleName), s.Report = IFNULL(Report, s.Report),
           s.ScheduleStartDate = IFNULL(ScheduleStartDate, s.ScheduleStartDate), s.ScheduleEndDate = IFNULL(ScheduleEndDate, s.ScheduleEndDate),
           s.EmailSendDuration = IFNULL(EmailSendDuration, s.EmailSendDuration), s.EmailSendTime = IFNULL(EmailSendTime, s.EmailSendTime),
           s.EmailRecipient = IFNULL(EmailRecipient, s.EmailRecipient), s.IsScheduleReportSend = IFNULL(IsScheduleReportSend, s.IsScheduleReportSend),
           s.LastMailSendTime = IFNULL(LastMailSendTime, s.LastMailSendTime), s.ModifiedDate = NOW()
     WHERE s.ScheduleReportID = ScheduleReportID;
    CALL ScheduleReportParameters_Save(ScheduleReportID, XMLReportParameters);
    SELECT ScheduleReportID;
END //

-- One page of the schedules by name (part), report and the dates they run within, then TotalRecords.
CREATE PROCEDURE ScheduleReports_Select(PageIndex INT, PageRecord INT, SortExpression VARCHAR(100), SortDirection VARCHAR(10),
    ScheduleName VARCHAR(200), Report SMALLINT, FromDate DATETIME, ToDate DATETIME)
BEGIN
    DECLARE skipRows INT DEFAULT (GREATEST(IFNULL(PageIndex, 1), 1) - 1) * IFNULL(PageRecord, 10);
    DROP TEMPORARY TABLE IF EXISTS tmpSchedule;
    CREATE TEMPORARY TABLE tmpSchedule AS
    SELECT v.* FROM vScheduleReportEmail v
     WHERE (IFNULL(ScheduleName, '') = '' OR v.ScheduleName LIKE CONCAT('%', TRIM(ScheduleName), '%'))
       AND (Report IS NULL OR v.Report = Report)
       AND (ToDate IS NULL OR v.ScheduleStartDate <= ToDate)
       AND (FromDate IS NULL OR v.ScheduleEndDate IS NULL OR v.ScheduleEndDate >= FromDate);
    SELECT * FROM tmpSchedule t
     ORDER BY CASE WHEN UPPER(SortDirection) = 'DESC' THEN NULL
                   WHEN SortExpression = 'ScheduleStartDate' THEN DATE_FORMAT(t.ScheduleStartDate, '%Y%m%d%H%i')
                   WHEN SortExpression = 'NextEmailSendDate' THEN DATE_FORMAT(t.NextEmailSendDate, '%Y%m%d%H%i') ELSE t.ScheduleName END ASC,
              CASE WHEN UPPER(SortDirection) <> 'DESC' THEN NULL
                   WHEN SortExpression = 'ScheduleStartDate' THEN DATE_FORMAT(t.ScheduleStartDate, '%Y%m%d%H%i')
                   WHEN SortExpression = 'NextEmailSendDate' THEN DATE_FORMAT(t.NextEmailSendDate, '%Y%m%d%H%i') ELSE t.ScheduleName END DESC
     LIMIT skipRows, PageRecord;
    SELECT COUNT(*) AS TotalRecords FROM tmpSchedule;
    DROP TEMPORARY TABLE tmpSchedule;
END //

-- The schedule, then its report parameters.
CREATE PROCEDURE ScheduleReports_SelectById(ScheduleReportID INT)
BEGIN
    SELECT * FROM vScheduleReportEmail v WHERE v.ScheduleReportID = ScheduleReportID;
    SELECT p.ParameterName, p.ParameterValue FROM ScheduleReportParameters p WHERE p.ScheduleReportIDref = ScheduleReportID;
END //

CREATE PROCEDURE ScheduleReport_Delete(ScheduleReportID INT)
BEGIN
    DELETE FROM ScheduleReportEmail WHERE ScheduleReportEmail.ScheduleReportID = ScheduleReportID;
END //

-- The schedules (all, or the one given) whose next mail is due now and that have not ended, then
-- their report parameters.
CREATE PROCEDURE SendEmailScheduleReports(ScheduleReportID INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpDue;
    CREATE TEMPORARY TABLE tmpDue AS
    SELECT v.* FROM vScheduleReportEmail v
     WHERE (IFNULL(ScheduleReportID, 0) = 0 OR v.ScheduleReportID = ScheduleReportID)
       AND v.NextEmailSendDate <= NOW()
       AND (v.ScheduleEndDate IS NULL OR CURDATE() <= DATE(v.ScheduleEndDate));
    SELECT * FROM tmpDue;
    SELECT p.ScheduleReportIDref AS ScheduleReportID, p.ParameterName, p.ParameterValue
      FROM ScheduleReportParameters p JOIN tmpDue d ON d.ScheduleReportID = p.ScheduleReportIDref;
    DROP TEMPORARY TABLE tmpDue;
END //

DELIMITER ;
