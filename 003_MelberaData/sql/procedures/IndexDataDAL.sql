-- Puntos y rango del socio en el periodo de red activo
DROP PROCEDURE IF EXISTS usp_GetIndexDataByUser;
DELIMITER //
CREATE PROCEDURE usp_GetIndexDataByUser(IN UserId INT)
BEGIN
    SELECT u.Names, r.RangeName, IFNULL(un.RealPoints, 0) AS PP, IFNULL(un.PromotionPoints, 0) AS VG
    FROM Users u
    LEFT JOIN UserNetwork un ON un.UserId = u.UserId AND un.NetworkPeriodId =
        (SELECT np.NetworkPeriodId FROM NetworkPeriod np WHERE np.Status = 'Active' ORDER BY np.NetworkPeriodId DESC LIMIT 1)
    LEFT JOIN Ranges r ON r.RangeId = un.RangeId
    WHERE u.UserId = UserId;
END //
DELIMITER ;
