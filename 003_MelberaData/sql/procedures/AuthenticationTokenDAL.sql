DROP PROCEDURE IF EXISTS usp_GetAllTokens;
DELIMITER //
CREATE PROCEDURE usp_GetAllTokens()
BEGIN
    SELECT t.Token FROM AuthenticationToken t;
END //
DELIMITER ;
