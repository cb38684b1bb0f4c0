-- Shared helpers for the stored procedures.

DROP FUNCTION IF EXISTS fn_ParseDate;
DROP FUNCTION IF EXISTS fn_XmlAttr;
DELIMITER //
-- Turns a date text into a DATETIME: 'yyyy-MM-dd', 'yyyy/MM/dd', 'dd/MM/yyyy' (also 'dd.MM.yyyy') or
-- 'MM-dd-yyyy' (the CSV reader's month-day-year text), each optionally followed by ' HH:mm' or
-- ' HH:mm:ss' ('T' also separates, fractions of a second are dropped, a trailing AM/PM is honoured).
-- NULL or blank gives NULL, as does unreadable text or an impossible date.
CREATE FUNCTION fn_ParseDate(s VARCHAR(50)) RETURNS DATETIME DETERMINISTIC
BEGIN
    DECLARE d VARCHAR(50);
    DECLARE t VARCHAR(50) DEFAULT '';
    DECLARE p INT;
    DECLARE fmt VARCHAR(40);
    DECLARE EXIT HANDLER FOR 1292, 1411 RETURN NULL;
    IF s IS NULL OR TRIM(s) = '' THEN
        RETURN NULL;
    END IF;
    SET s = TRIM(REPLACE(s, 'T', ' '));
    SET p = LOCATE(' ', s);
    IF p > 0 THEN
        SET d = LEFT(s, p - 1);
        SET t = TRIM(SUBSTRING(s, p + 1));
    ELSE
        SET d = s;
    END IF;
    SET d = REPLACE(REPLACE(d, '-', '/'), '.', '/');
    IF d REGEXP '^[0-9]{4}/[0-9]{1,2}/[0-9]{1,2}$' THEN
        SET fmt = '%Y/%m/%d';
    ELSEIF d REGEXP '^[0-9]{1,2}/[0-9]{1,2}/[0-9]{4}$' THEN
        SET fmt = IF(s REGEXP '^[0-9]{1,2}-', '%m/%d/%Y', '%d/%m/%Y');
    ELSE
        RETURN NULL;
    END IF;
    IF t = '' THEN
        RETURN CAST(STR_TO_DATE(d, fmt) AS DATETIME);
    END IF;
    IF UPPER(RIGHT(t, 2)) IN ('AM', 'PM') THEN
        SET fmt = CONCAT(fmt, ' %h:%i:%s %p');
        SET t = TRIM(t);
        IF (LENGTH(t) - LENGTH(REPLACE(t, ':', ''))) = 1 THEN
            SET t = CONCAT(TRIM(LEFT(t, LENGTH(t) - 2)), ':00 ', UPPER(RIGHT(t, 2)));
        END IF;
    ELSE
        IF LOCATE('.', t) > 0 THEN
            SET t = LEFT(t, LOCATE('.', t) - 1);
        END IF;
        IF (LENGTH(t) - LENGTH(REPLACE(t, ':', ''))) = 1 THEN
            SET t = CONCAT(t, ':00');
        END IF;
        SET fmt = CONCAT(fmt, ' %H:%i:%s');
    END IF;
    RETURN STR_TO_DATE(CONCAT(d, ' ', t), fmt);
END //

-- Attribute a of the i-th Package row of an XML table (the DAL's DataTable as XML); blank gives NULL.
-- ExtractValue leaves entities in, so they are decoded here (&amp; last; a reference to '&' becomes
-- &amp; first so that it is not read again).
CREATE FUNCTION fn_XmlAttr(x LONGTEXT, i INT, a VARCHAR(64)) RETURNS LONGTEXT DETERMINISTIC
BEGIN
    DECLARE s LONGTEXT DEFAULT REPLACE(REPLACE(REPLACE(REPLACE(
        ExtractValue(x, CONCAT('//Package[', i, ']/@', a)), '&lt;', '<'), '&gt;', '>'), '&quot;', '"'), '&apos;', '''');
    DECLARE p INT DEFAULT LOCATE('&#', s);
    DECLARE e INT;
    DECLARE c BIGINT;
    WHILE p > 0 DO
        SET e = LOCATE(';', s, p);
        SET c = IF(e = 0, NULL, IF(SUBSTRING(s, p + 2, 1) IN ('x', 'X'), CONV(SUBSTRING(s, p + 3, e - p - 3), 16, 10),
                                   IF(SUBSTRING(s, p + 2, e - p - 2) REGEXP '^[0-9]+$', SUBSTRING(s, p + 2, e - p - 2), NULL)));
        IF c > 0 AND c <= 1114111 THEN
            SET s = INSERT(s, p, e - p + 1, IF(c = 38, '&amp;', CONVERT(CHAR(c USING utf32) USING utf8mb4)));
        END IF;
        SET p = LOCATE('&#', s, p + 1);
    END WHILE;
    RETURN NULLIF(TRIM(REPLACE(s, '&amp;', '&')), '');
END //
DELIMITER ;
