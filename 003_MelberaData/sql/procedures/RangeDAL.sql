-- Del rango mayor al menor: el bucle de UserNetworkManager da al socio el primero que cumple
DROP PROCEDURE IF EXISTS usp_GetRangesForRecalculation;
DELIMITER //
CREATE PROCEDURE usp_GetRangesForRecalculation()
BEGIN
    SELECT r.RangeId, r.DirectAssets, r.TriggerPoints, r.MinimumPoints, r.PML, r.CountQualifiedLine FROM Ranges r ORDER BY r.RangeId DESC;
END //
DELIMITER ;
