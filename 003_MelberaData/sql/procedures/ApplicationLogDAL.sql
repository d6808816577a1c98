DROP PROCEDURE IF EXISTS usp_InsertApplicationLog;
DELIMITER //
CREATE PROCEDURE usp_InsertApplicationLog(IN TypeLog SMALLINT, IN Message TEXT, IN CreationTime DATETIME)
BEGIN
    INSERT INTO ApplicationLog (TypeLog, Message, CreationTime) VALUES (TypeLog, Message, CreationTime);
END //
DELIMITER ;
