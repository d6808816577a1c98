-- Periodos ya empezados, para ver la red
DROP PROCEDURE IF EXISTS usp_GetNetworkPeriodForMLM;
DELIMITER //
CREATE PROCEDURE usp_GetNetworkPeriodForMLM()
BEGIN
    SELECT np.NetworkPeriodId, np.PeriodName FROM NetworkPeriod np WHERE np.StartDate <= NOW() ORDER BY np.StartDate DESC;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_ListAllNetworkPeriod;
DELIMITER //
CREATE PROCEDURE usp_ListAllNetworkPeriod()
BEGIN
    SELECT np.NetworkPeriodId, np.PeriodName FROM NetworkPeriod np ORDER BY np.NetworkPeriodId DESC;
END //
DELIMITER ;

-- Periodos abiertos (el vigente y los siguientes): el socio nuevo entra en la red de cada uno
DROP PROCEDURE IF EXISTS usp_GetNetworksPeriodForUser;
DELIMITER //
CREATE PROCEDURE usp_GetNetworksPeriodForUser()
BEGIN
    SELECT np.NetworkPeriodId FROM NetworkPeriod np WHERE np.EndDate >= NOW() ORDER BY np.StartDate;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetNetworkPeriodsForRecalculatePoints;
DELIMITER //
CREATE PROCEDURE usp_GetNetworkPeriodsForRecalculatePoints(IN NetworkPeriodId INT)
BEGIN
    SELECT IFNULL(np.NetworkPeriodRelated, 0) FROM NetworkPeriod np WHERE np.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetNetworkPeriodActive;
DELIMITER //
CREATE PROCEDURE usp_GetNetworkPeriodActive()
BEGIN
    SELECT np.NetworkPeriodId, np.PeriodName, np.NetworkPeriodRelated, np.StartDate, np.EndDate, np.Status, np.CreationTime,
        np.LastModifierTime, np.CreationUser, np.LastModifierUser
    FROM NetworkPeriod np WHERE np.Status = 'Active' ORDER BY np.NetworkPeriodId DESC LIMIT 1;
END //
DELIMITER ;

-- El periodo nuevo copia la red (patrocinador y brazo) del último periodo de cada socio
DROP PROCEDURE IF EXISTS usp_CreateNetworkPeriod;
DELIMITER //
CREATE PROCEDURE usp_CreateNetworkPeriod(IN PeriodName VARCHAR(100), IN StartDate DATETIME, IN EndDate DATETIME, IN Status VARCHAR(20),
    IN CreationTime DATETIME, IN CreationUser INT, IN NetworkPeriodRelated INT)
BEGIN
    DECLARE NewId INT;
    INSERT INTO NetworkPeriod (PeriodName, StartDate, EndDate, Status, CreationTime, CreationUser, NetworkPeriodRelated)
    VALUES (PeriodName, StartDate, EndDate, Status, CreationTime, CreationUser, NetworkPeriodRelated);
    SET NewId = LAST_INSERT_ID();
    INSERT INTO UserNetwork (UserId, PatronId, NetworkPeriodId, Arm, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    SELECT un.UserId, un.PatronId, NewId, un.Arm, CreationTime, CreationTime, CreationUser, CreationUser
    FROM UserNetwork un
    INNER JOIN (SELECT x.UserId, MAX(x.NetworkPeriodId) AS LastPeriodId FROM UserNetwork x GROUP BY x.UserId) l
        ON l.UserId = un.UserId AND l.LastPeriodId = un.NetworkPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateNetworkPeriod;
DELIMITER //
CREATE PROCEDURE usp_UpdateNetworkPeriod(IN NetworkPeriodId INT, IN PeriodName VARCHAR(100), IN StartDate DATETIME, IN EndDate DATETIME,
    IN Status VARCHAR(20), IN LastModifierUser INT, IN LastModifierTime DATETIME, IN NetworkPeriodRelated INT)
BEGIN
    UPDATE NetworkPeriod np
    SET np.PeriodName = PeriodName, np.StartDate = StartDate, np.EndDate = EndDate, np.Status = Status,
        np.LastModifierUser = LastModifierUser, np.LastModifierTime = LastModifierTime, np.NetworkPeriodRelated = NetworkPeriodRelated
    WHERE np.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountNetworkPeriodForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountNetworkPeriodForAdmin(IN PeriodName VARCHAR(100))
BEGIN
    SELECT COUNT(*) FROM NetworkPeriod np WHERE np.PeriodName LIKE CONCAT('%', IFNULL(PeriodName, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetNetworkPeriodForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetNetworkPeriodForAdmin(IN Number INT, IN Size INT, IN PeriodName VARCHAR(100))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT np.NetworkPeriodId, np.PeriodName, np.StartDate, np.EndDate, np.Status
    FROM NetworkPeriod np
    WHERE np.PeriodName LIKE CONCAT('%', IFNULL(PeriodName, ''), '%')
    ORDER BY np.NetworkPeriodId DESC
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetNetworkPeriodDetailForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetNetworkPeriodDetailForAdmin(IN NetworkPeriodId INT)
BEGIN
    SELECT np.NetworkPeriodId, np.PeriodName, np.NetworkPeriodRelated, np.StartDate, np.EndDate, np.Status
    FROM NetworkPeriod np WHERE np.NetworkPeriodId = NetworkPeriodId;
END //
DELIMITER ;
