DROP PROCEDURE IF EXISTS usp_GetDetailQualifiedLineRecalculating;
DELIMITER //
CREATE PROCEDURE usp_GetDetailQualifiedLineRecalculating()
BEGIN
    SELECT d.RangeId, d.RangeQualifiedLine, d.QuantityRanges FROM DetailQualifiedLine d;
END //
DELIMITER ;
