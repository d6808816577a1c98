-- Resumen de la descendencia del socio en el periodo: activos con puntos propios, nuevos registrados dentro del periodo
DROP PROCEDURE IF EXISTS usp_GetNetworkFeed;
DELIMITER //
CREATE PROCEDURE usp_GetNetworkFeed(IN UserId INT, IN NetworkPeriodId INT)
BEGIN
    WITH RECURSIVE net (Id) AS (
        SELECT un.UserId FROM UserNetwork un WHERE un.PatronId = UserId AND un.NetworkPeriodId = NetworkPeriodId
        UNION
        SELECT un.UserId FROM net INNER JOIN UserNetwork un ON un.PatronId = net.Id AND un.NetworkPeriodId = NetworkPeriodId
    )
    SELECT COUNT(*) AS TotalEntrepreneurs, IFNULL(SUM(un.RealPoints > 0), 0) AS ActiveEntrepreneurs,
        IFNULL(SUM(u.CreationTime BETWEEN np.StartDate AND np.EndDate), 0) AS NewEntrepreneurs,
        IFNULL(SUM(un.RealPoints <= 0), 0) AS InactiveEntrepreneurs
    FROM net
    INNER JOIN UserNetwork un ON un.UserId = net.Id AND un.NetworkPeriodId = NetworkPeriodId
    INNER JOIN Users u ON u.UserId = un.UserId
    INNER JOIN NetworkPeriod np ON np.NetworkPeriodId = un.NetworkPeriodId;
END //
DELIMITER ;
