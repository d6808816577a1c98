DROP PROCEDURE IF EXISTS usp_SaveUserNetwork;
DELIMITER //
CREATE PROCEDURE usp_SaveUserNetwork(IN UserId INT, IN PatronId INT, IN NetworkPeriodId INT, IN CreationTime DATETIME,
    IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT, IN Arm INT)
BEGIN
    INSERT INTO UserNetwork (UserId, PatronId, NetworkPeriodId, Arm, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    VALUES (UserId, PatronId, NetworkPeriodId, Arm, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetUserNetwork;
DELIMITER //
CREATE PROCEDURE usp_GetUserNetwork(IN UserId INT, IN NetworkPeriodId INT)
BEGIN
    SELECT un.UserId, un.PatronId, un.NetworkPeriodId, un.Arm, un.RangeId, un.RealPoints, un.PromotionPoints, un.VQ,
        un.CreationTime, un.LastModifierTime, un.CreationUser, un.LastModifierUser
    FROM UserNetwork un WHERE un.UserId = UserId AND un.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

-- Directos del patrocinador
DROP PROCEDURE IF EXISTS usp_GetPatronNetwork;
DELIMITER //
CREATE PROCEDURE usp_GetPatronNetwork(IN PatronId INT, IN NetworkPeriodId INT)
BEGIN
    SELECT un.UserId, un.PatronId, un.NetworkPeriodId, un.Arm, un.RangeId, un.RealPoints, un.PromotionPoints, un.VQ,
        un.CreationTime, un.LastModifierTime, un.CreationUser, un.LastModifierUser
    FROM UserNetwork un WHERE un.PatronId = PatronId AND un.NetworkPeriodId = NetworkPeriodId ORDER BY un.UserId;
END //
DELIMITER ;

-- Patrocinadores por encima del socio (sin el socio)
DROP PROCEDURE IF EXISTS usp_GetUserNetworkForRecalculationPointsByNetworkPeriod;
DELIMITER //
CREATE PROCEDURE usp_GetUserNetworkForRecalculationPointsByNetworkPeriod(IN UserID INT, IN NetworkPeriodId INT)
BEGIN
    WITH RECURSIVE up (Id) AS (
        SELECT un.PatronId FROM UserNetwork un WHERE un.UserId = UserID AND un.NetworkPeriodId = NetworkPeriodId
        UNION
        SELECT un.PatronId FROM up INNER JOIN UserNetwork un ON un.UserId = up.Id AND un.NetworkPeriodId = NetworkPeriodId
    )
    SELECT up.Id FROM up WHERE up.Id > 0;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetUserNetworkForRecalculationPoints;
DELIMITER //
CREATE PROCEDURE usp_GetUserNetworkForRecalculationPoints(IN UserID INT)
BEGIN
    DECLARE PeriodId INT DEFAULT (SELECT np.NetworkPeriodId FROM NetworkPeriod np WHERE np.Status = 'Active' ORDER BY np.NetworkPeriodId DESC LIMIT 1);
    CALL usp_GetUserNetworkForRecalculationPointsByNetworkPeriod(UserID, PeriodId);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateUserNetworkPointsByUserAndNetworkPeriod;
DELIMITER //
CREATE PROCEDURE usp_UpdateUserNetworkPointsByUserAndNetworkPeriod(IN UserId INT, IN PromotionPoints DOUBLE, IN RealPoints DOUBLE, IN NetworkPeriodId INT)
BEGIN
    UPDATE UserNetwork un
    SET un.RealPoints = un.RealPoints + RealPoints, un.PromotionPoints = un.PromotionPoints + PromotionPoints, un.LastModifierTime = NOW()
    WHERE un.UserId = UserId AND un.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriod;
DELIMITER //
CREATE PROCEDURE usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriod(IN UserId INT, IN PromotionPoints DOUBLE, IN NetworkPeriodId INT)
BEGIN
    UPDATE UserNetwork un
    SET un.PromotionPoints = un.PromotionPoints + PromotionPoints, un.LastModifierTime = NOW()
    WHERE un.UserId = UserId AND un.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

-- Sin periodo: el periodo de red activo
DROP PROCEDURE IF EXISTS usp_UpdateUserNetworkPointsByUser;
DELIMITER //
CREATE PROCEDURE usp_UpdateUserNetworkPointsByUser(IN UserId INT, IN RealPoints DOUBLE, IN PromotionPoints DOUBLE)
BEGIN
    DECLARE PeriodId INT DEFAULT (SELECT np.NetworkPeriodId FROM NetworkPeriod np WHERE np.Status = 'Active' ORDER BY np.NetworkPeriodId DESC LIMIT 1);
    CALL usp_UpdateUserNetworkPointsByUserAndNetworkPeriod(UserId, PromotionPoints, RealPoints, PeriodId);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateUserNetworkPointsByNetwork;
DELIMITER //
CREATE PROCEDURE usp_UpdateUserNetworkPointsByNetwork(IN UserId INT, IN PromotionPoints DOUBLE)
BEGIN
    DECLARE PeriodId INT DEFAULT (SELECT np.NetworkPeriodId FROM NetworkPeriod np WHERE np.Status = 'Active' ORDER BY np.NetworkPeriodId DESC LIMIT 1);
    CALL usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriod(UserId, PromotionPoints, PeriodId);
END //
DELIMITER ;

-- Compras del periodo relacionado: solo suman puntos de grupo en el periodo que se recalcula
DROP PROCEDURE IF EXISTS usp_UpdateUserNetworkPointsByUserAndNetworkPeriodRelated;
DELIMITER //
CREATE PROCEDURE usp_UpdateUserNetworkPointsByUserAndNetworkPeriodRelated(IN UserId INT, IN PromotionPoints DOUBLE, IN NetworkPeriodRelatedId INT)
BEGIN
    CALL usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriod(UserId, PromotionPoints, NetworkPeriodRelatedId);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriodRelated;
DELIMITER //
CREATE PROCEDURE usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriodRelated(IN UserId INT, IN PromotionPoints DOUBLE, IN NetworkPeriodRelatedId INT)
BEGIN
    CALL usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriod(UserId, PromotionPoints, NetworkPeriodRelatedId);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_CleanUserNetworkPointsByNetworkPeriodId;
DELIMITER //
CREATE PROCEDURE usp_CleanUserNetworkPointsByNetworkPeriodId(IN NetworkPeriodId INT)
BEGIN
    UPDATE UserNetwork un SET un.RealPoints = 0, un.PromotionPoints = 0 WHERE un.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

-- Del nivel más profundo hacia arriba: las líneas calificadas de los directos se conocen antes que las del patrocinador.
-- Directos activos: con puntos propios; VPA: puntos propios dentro del VG (VG menos el VG de los directos)
DROP PROCEDURE IF EXISTS usp_GetUsersForGeneralRecalculateRange;
DELIMITER //
CREATE PROCEDURE usp_GetUsersForGeneralRecalculateRange(IN NetworkPeriodId INT)
BEGIN
    WITH RECURSIVE tree (Id, Depth) AS (
        SELECT un.UserId, 0 FROM UserNetwork un
        WHERE un.NetworkPeriodId = NetworkPeriodId
            AND NOT EXISTS (SELECT 1 FROM UserNetwork p WHERE p.UserId = un.PatronId AND p.NetworkPeriodId = NetworkPeriodId)
        UNION
        SELECT un.UserId, tree.Depth + 1 FROM tree INNER JOIN UserNetwork un ON un.PatronId = tree.Id AND un.NetworkPeriodId = NetworkPeriodId
    )
    SELECT un.UserId AS UserID, un.RealPoints AS PP, un.PromotionPoints AS VG,
        (SELECT COUNT(*) FROM UserNetwork d WHERE d.PatronId = un.UserId AND d.NetworkPeriodId = un.NetworkPeriodId AND d.RealPoints > 0) AS CountDirectAssets,
        un.PromotionPoints - IFNULL((SELECT SUM(d.PromotionPoints) FROM UserNetwork d
            WHERE d.PatronId = un.UserId AND d.NetworkPeriodId = un.NetworkPeriodId), 0) AS VPA
    FROM tree INNER JOIN UserNetwork un ON un.UserId = tree.Id AND un.NetworkPeriodId = NetworkPeriodId
    ORDER BY tree.Depth DESC, un.UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDirectAssetsVG;
DELIMITER //
CREATE PROCEDURE usp_GetDirectAssetsVG(IN UserId INT, IN NetworkPeriodId INT)
BEGIN
    SELECT un.PromotionPoints FROM UserNetwork un WHERE un.PatronId = UserId AND un.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDirectAssetsUserId;
DELIMITER //
CREATE PROCEDURE usp_GetDirectAssetsUserId(IN UserId INT, IN NetworkPeriodId INT)
BEGIN
    SELECT un.UserId FROM UserNetwork un WHERE un.PatronId = UserId AND un.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateRangeInUserNetwork;
DELIMITER //
CREATE PROCEDURE usp_UpdateRangeInUserNetwork(IN RangeId INT, IN VQ DOUBLE, IN NetworkPeriodId INT, IN UserId INT)
BEGIN
    UPDATE UserNetwork un SET un.RangeId = RangeId, un.VQ = VQ, un.LastModifierTime = NOW()
    WHERE un.UserId = UserId AND un.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

-- Red de un socio (toda su descendencia; UserId 0: todos los del periodo)
DROP PROCEDURE IF EXISTS usp_GetCountUserNetworkForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountUserNetworkForAdmin(IN UserId INT, IN Names VARCHAR(200), IN NetworkPeriodId INT)
BEGIN
    WITH RECURSIVE net (Id) AS (
        SELECT un.UserId FROM UserNetwork un WHERE un.PatronId = UserId AND un.NetworkPeriodId = NetworkPeriodId
        UNION
        SELECT un.UserId FROM net INNER JOIN UserNetwork un ON un.PatronId = net.Id AND un.NetworkPeriodId = NetworkPeriodId
    )
    SELECT COUNT(*)
    FROM UserNetwork un INNER JOIN Users u ON u.UserId = un.UserId
    WHERE un.NetworkPeriodId = NetworkPeriodId AND (UserId = 0 OR un.UserId IN (SELECT net.Id FROM net))
        AND CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', IFNULL(Names, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetUserNetworkForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetUserNetworkForAdmin(IN Number INT, IN Size INT, IN UserId INT, IN Names VARCHAR(200), IN NetworkPeriodId INT)
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    WITH RECURSIVE net (Id) AS (
        SELECT un.UserId FROM UserNetwork un WHERE un.PatronId = UserId AND un.NetworkPeriodId = NetworkPeriodId
        UNION
        SELECT un.UserId FROM net INNER JOIN UserNetwork un ON un.PatronId = net.Id AND un.NetworkPeriodId = NetworkPeriodId
    )
    SELECT u.UserId, u.Names, u.LastName, CONCAT(p.Names, ' ', p.LastName) AS PatronName, r.RangeName,
        un.RealPoints AS PP, un.PromotionPoints AS VG
    FROM UserNetwork un
    INNER JOIN Users u ON u.UserId = un.UserId
    LEFT JOIN Users p ON p.UserId = un.PatronId
    LEFT JOIN Ranges r ON r.RangeId = un.RangeId
    WHERE un.NetworkPeriodId = NetworkPeriodId AND (UserId = 0 OR un.UserId IN (SELECT net.Id FROM net))
        AND CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', IFNULL(Names, ''), '%')
    ORDER BY un.UserId
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;
