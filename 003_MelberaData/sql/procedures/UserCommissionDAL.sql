-- Comisiones de los socios. Comisión total = PatronBonus + RetirementBonus + RtiBonus + ExtraBonus + TeamBonus
DROP PROCEDURE IF EXISTS usp_SaveUserCommission;
DELIMITER //
CREATE PROCEDURE usp_SaveUserCommission(IN UserId INT, IN CommissionPeriodId INT, IN PatronBonus DOUBLE, IN RetirementBonus DOUBLE, IN RtiBonus DOUBLE,
  IN CreationTime DATETIME, IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT)
BEGIN
  INSERT IGNORE INTO UserCommission (UserId, CommissionPeriodId, PatronBonus, RetirementBonus, RtiBonus, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
  VALUES (UserId, CommissionPeriodId, PatronBonus, RetirementBonus, RtiBonus, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetHistoricalCommissionByUser;
DELIMITER //
CREATE PROCEDURE usp_GetHistoricalCommissionByUser(IN UserId INT)
BEGIN
  SELECT IFNULL(SUM(uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus), 0)
  FROM UserCommission uc WHERE uc.UserId = UserId;
END //
DELIMITER ;

-- Comisión del periodo de comisión activo
DROP PROCEDURE IF EXISTS usp_GetCurrentCommissionByUser;
DELIMITER //
CREATE PROCEDURE usp_GetCurrentCommissionByUser(IN UserId INT)
BEGIN
  SELECT IFNULL(SUM(uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus), 0)
  FROM UserCommission uc JOIN CommissionPeriod cp ON cp.CommissionPeriodId = uc.CommissionPeriodId
  WHERE uc.UserId = UserId AND cp.Status = 'Active';
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCommissionByUser;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionByUser(IN UserId INT, IN CommissionPeriodId INT)
BEGIN
  SELECT uc.CommissionId, uc.PatronBonus, uc.RetirementBonus, uc.RtiBonus, uc.ExtraBonus,
    uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus AS TotalCommission
  FROM UserCommission uc WHERE uc.UserId = UserId AND uc.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailPatronBonusByUser;
DELIMITER //
CREATE PROCEDURE usp_GetDetailPatronBonusByUser(IN CommissionId INT)
BEGIN
  SELECT d.Level1, d.Level2, d.Level3, d.Level4, d.Level5, d.Level6, d.Level7 FROM DetailPatronBonus d WHERE d.CommissionId = CommissionId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailRetirementBonusByUser;
DELIMITER //
CREATE PROCEDURE usp_GetDetailRetirementBonusByUser(IN CommissionId INT)
BEGIN
  SELECT d.Level1, d.Level2, d.Level3, d.Level4, d.Level5, d.Level6, d.Level7, d.Level8, d.Level9, d.Level10
  FROM DetailRetirementBonus d WHERE d.CommissionId = CommissionId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_CleanPatronBonusByPeriod;
DELIMITER //
CREATE PROCEDURE usp_CleanPatronBonusByPeriod(IN CommissionPeriodId INT)
BEGIN
  DELETE d FROM DetailPatronBonus d JOIN UserCommission uc ON uc.CommissionId = d.CommissionId WHERE uc.CommissionPeriodId = CommissionPeriodId;
  UPDATE UserCommission uc SET uc.PatronBonus = 0 WHERE uc.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

-- Patrocinadores del usuario en la red del periodo: nivel 1 = su patrocinador directo (hasta 5 niveles)
DROP PROCEDURE IF EXISTS usp_GetUserNetworkForPatronBonus;
DELIMITER //
CREATE PROCEDURE usp_GetUserNetworkForPatronBonus(IN UserID INT, IN CommissionPeriodId INT)
BEGIN
  WITH RECURSIVE up AS (
    SELECT un.PatronId AS Id, 1 AS Lvl, un.NetworkPeriodId FROM UserNetwork un
    JOIN CommissionPeriod cp ON cp.NetworkPeriodId = un.NetworkPeriodId AND cp.CommissionPeriodId = CommissionPeriodId
    WHERE un.UserId = UserID
    UNION ALL
    SELECT un.PatronId, up.Lvl + 1, up.NetworkPeriodId FROM up
    JOIN UserNetwork un ON un.UserId = up.Id AND un.NetworkPeriodId = up.NetworkPeriodId WHERE up.Lvl < 5
  )
  SELECT up.Id AS UserID, IFNULL(un.RangeId, 0) AS RangeId, u.PackageId FROM up
  JOIN Users u ON u.UserId = up.Id
  LEFT JOIN UserNetwork un ON un.UserId = up.Id AND un.NetworkPeriodId = up.NetworkPeriodId
  ORDER BY up.Lvl;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdatePatronBonusByPeriod;
DELIMITER //
CREATE PROCEDURE usp_UpdatePatronBonusByPeriod(IN PatronBonus DOUBLE, IN CommissionPeriodId INT, IN UserId INT, IN Level1 DOUBLE, IN Level2 DOUBLE,
  IN Level3 DOUBLE, IN Level4 DOUBLE, IN Level5 DOUBLE, IN Level6 DOUBLE, IN Level7 DOUBLE)
BEGIN
  DECLARE vCommissionId INT;
  INSERT IGNORE INTO UserCommission (UserId, CommissionPeriodId, CreationTime, LastModifierTime) VALUES (UserId, CommissionPeriodId, NOW(), NOW());
  UPDATE UserCommission uc SET uc.PatronBonus = uc.PatronBonus + PatronBonus, uc.LastModifierTime = NOW()
  WHERE uc.UserId = UserId AND uc.CommissionPeriodId = CommissionPeriodId;
  SELECT uc.CommissionId INTO vCommissionId FROM UserCommission uc WHERE uc.UserId = UserId AND uc.CommissionPeriodId = CommissionPeriodId;
  INSERT IGNORE INTO DetailPatronBonus (CommissionId) VALUES (vCommissionId);
  UPDATE DetailPatronBonus d SET d.Level1 = d.Level1 + Level1, d.Level2 = d.Level2 + Level2, d.Level3 = d.Level3 + Level3, d.Level4 = d.Level4 + Level4,
    d.Level5 = d.Level5 + Level5, d.Level6 = d.Level6 + Level6, d.Level7 = d.Level7 + Level7
  WHERE d.CommissionId = vCommissionId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_CleanRetirementBonusByPeriod;
DELIMITER //
CREATE PROCEDURE usp_CleanRetirementBonusByPeriod(IN CommissionPeriodId INT)
BEGIN
  DELETE d FROM DetailRetirementBonus d JOIN UserCommission uc ON uc.CommissionId = d.CommissionId WHERE uc.CommissionPeriodId = CommissionPeriodId;
  UPDATE UserCommission uc SET uc.RetirementBonus = 0 WHERE uc.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

-- Como la de patrocinio, hasta 9 niveles
DROP PROCEDURE IF EXISTS usp_GetUserNetworkForRetirementBonus;
DELIMITER //
CREATE PROCEDURE usp_GetUserNetworkForRetirementBonus(IN UserID INT, IN CommissionPeriodId INT)
BEGIN
  WITH RECURSIVE up AS (
    SELECT un.PatronId AS Id, 1 AS Lvl, un.NetworkPeriodId FROM UserNetwork un
    JOIN CommissionPeriod cp ON cp.NetworkPeriodId = un.NetworkPeriodId AND cp.CommissionPeriodId = CommissionPeriodId
    WHERE un.UserId = UserID
    UNION ALL
    SELECT un.PatronId, up.Lvl + 1, up.NetworkPeriodId FROM up
    JOIN UserNetwork un ON un.UserId = up.Id AND un.NetworkPeriodId = up.NetworkPeriodId WHERE up.Lvl < 9
  )
  SELECT up.Id AS UserID, IFNULL(un.RangeId, 0) AS RangeId FROM up
  JOIN Users u ON u.UserId = up.Id
  LEFT JOIN UserNetwork un ON un.UserId = up.Id AND un.NetworkPeriodId = up.NetworkPeriodId
  ORDER BY up.Lvl;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateRetirementBonusByPeriod;
DELIMITER //
CREATE PROCEDURE usp_UpdateRetirementBonusByPeriod(IN RetirementBonus DOUBLE, IN CommissionPeriodId INT, IN UserId INT, IN Level1 DOUBLE, IN Level2 DOUBLE,
  IN Level3 DOUBLE, IN Level4 DOUBLE, IN Level5 DOUBLE, IN Level6 DOUBLE, IN Level7 DOUBLE, IN Level8 DOUBLE, IN Level9 DOUBLE, IN Level10 DOUBLE)
BEGIN
  DECLARE vCommissionId INT;
  INSERT IGNORE INTO UserCommission (UserId, CommissionPeriodId, CreationTime, LastModifierTime) VALUES (UserId, CommissionPeriodId, NOW(), NOW());
  UPDATE UserCommission uc SET uc.RetirementBonus = uc.RetirementBonus + RetirementBonus, uc.LastModifierTime = NOW()
  WHERE uc.UserId = UserId AND uc.CommissionPeriodId = CommissionPeriodId;
  SELECT uc.CommissionId INTO vCommissionId FROM UserCommission uc WHERE uc.UserId = UserId AND uc.CommissionPeriodId = CommissionPeriodId;
  INSERT IGNORE INTO DetailRetirementBonus (CommissionId) VALUES (vCommissionId);
  UPDATE DetailRetirementBonus d SET d.Level1 = d.Level1 + Level1, d.Level2 = d.Level2 + Level2, d.Level3 = d.Level3 + Level3, d.Level4 = d.Level4 + Level4,
    d.Level5 = d.Level5 + Level5, d.Level6 = d.Level6 + Level6, d.Level7 = d.Level7 + Level7, d.Level8 = d.Level8 + Level8,
    d.Level9 = d.Level9 + Level9, d.Level10 = d.Level10 + Level10
  WHERE d.CommissionId = vCommissionId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_CleanRTIBonusByPeriod;
DELIMITER //
CREATE PROCEDURE usp_CleanRTIBonusByPeriod(IN CommissionPeriodId INT)
BEGIN
  UPDATE UserCommission uc SET uc.RtiBonus = 0 WHERE uc.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

-- Bono RTI: 5 % del VG del periodo para quien tiene rango Bronce (2) o mayor
DROP PROCEDURE IF EXISTS usp_UpdateRTIBonusByPeriod;
DELIMITER //
CREATE PROCEDURE usp_UpdateRTIBonusByPeriod(IN CommissionPeriodId INT)
BEGIN
  INSERT IGNORE INTO UserCommission (UserId, CommissionPeriodId, CreationTime, LastModifierTime)
  SELECT un.UserId, cp.CommissionPeriodId, NOW(), NOW() FROM UserNetwork un
  JOIN CommissionPeriod cp ON cp.NetworkPeriodId = un.NetworkPeriodId WHERE cp.CommissionPeriodId = CommissionPeriodId AND un.RangeId >= 2;
  UPDATE UserCommission uc JOIN CommissionPeriod cp ON cp.CommissionPeriodId = uc.CommissionPeriodId
  JOIN UserNetwork un ON un.UserId = uc.UserId AND un.NetworkPeriodId = cp.NetworkPeriodId
  SET uc.RtiBonus = ROUND(un.PromotionPoints * 0.05, 2), uc.LastModifierTime = NOW()
  WHERE uc.CommissionPeriodId = CommissionPeriodId AND un.RangeId >= 2;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountCommissionForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountCommissionForAdmin(IN UserId INT, IN Names VARCHAR(200), IN CommissionPeriodId INT)
BEGIN
  SELECT COUNT(*) FROM UserCommission uc JOIN Users u ON u.UserId = uc.UserId
  WHERE (IFNULL(UserId, 0) = 0 OR uc.UserId = UserId) AND (IFNULL(CommissionPeriodId, 0) = 0 OR uc.CommissionPeriodId = CommissionPeriodId)
    AND CONCAT(IFNULL(u.Names, ''), ' ', IFNULL(u.LastName, '')) LIKE CONCAT('%', IFNULL(Names, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCommissionForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionForAdmin(IN Number INT, IN Size INT, IN UserId INT, IN Names VARCHAR(200), IN CommissionPeriodId INT)
BEGIN
  DECLARE vOffset INT DEFAULT GREATEST(Number - 1, 0) * Size;
  SELECT uc.CommissionId, uc.UserId, u.Names, u.LastName, cp.PeriodName, uc.PatronBonus, uc.RetirementBonus, uc.RtiBonus, uc.ExtraBonus,
    uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus AS TotalCommission
  FROM UserCommission uc JOIN Users u ON u.UserId = uc.UserId
  LEFT JOIN CommissionPeriod cp ON cp.CommissionPeriodId = uc.CommissionPeriodId
  WHERE (IFNULL(UserId, 0) = 0 OR uc.UserId = UserId) AND (IFNULL(CommissionPeriodId, 0) = 0 OR uc.CommissionPeriodId = CommissionPeriodId)
    AND CONCAT(IFNULL(u.Names, ''), ' ', IFNULL(u.LastName, '')) LIKE CONCAT('%', IFNULL(Names, ''), '%')
  ORDER BY uc.CommissionPeriodId DESC, uc.UserId LIMIT Size OFFSET vOffset;
END //
DELIMITER ;

-- Todos los socios de la red del periodo, con sus puntos y su comisión
DROP PROCEDURE IF EXISTS usp_GetReportNetworkWithCommission;
DELIMITER //
CREATE PROCEDURE usp_GetReportNetworkWithCommission(IN CommissionPeriodId INT)
BEGIN
  SELECT cp.PeriodName, u.UserId, u.Names, u.LastName, un.RealPoints AS PP, un.PromotionPoints AS VG, u.AccountStatus AS Status,
    IFNULL(uc.PatronBonus, 0) AS PatronBonus, IFNULL(uc.RetirementBonus, 0) AS RetirementBonus, IFNULL(uc.RtiBonus, 0) AS RtiBonus,
    IFNULL(uc.ExtraBonus, 0) AS ExtraBonus,
    IFNULL(uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus, 0) AS TotalCommission
  FROM CommissionPeriod cp JOIN UserNetwork un ON un.NetworkPeriodId = cp.NetworkPeriodId
  JOIN Users u ON u.UserId = un.UserId
  LEFT JOIN UserCommission uc ON uc.UserId = un.UserId AND uc.CommissionPeriodId = cp.CommissionPeriodId
  WHERE cp.CommissionPeriodId = CommissionPeriodId ORDER BY u.UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetReportGeneralCommission;
DELIMITER //
CREATE PROCEDURE usp_GetReportGeneralCommission(IN CommissionPeriodId INT)
BEGIN
  SELECT cp.PeriodName, u.UserId, u.Names, u.LastName, uc.PatronBonus, uc.RetirementBonus, uc.RtiBonus, uc.ExtraBonus,
    uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus AS TotalCommission
  FROM UserCommission uc JOIN CommissionPeriod cp ON cp.CommissionPeriodId = uc.CommissionPeriodId
  JOIN Users u ON u.UserId = uc.UserId
  WHERE uc.CommissionPeriodId = CommissionPeriodId ORDER BY u.UserId;
END //
DELIMITER ;

-- Saldo de la billetera: ingresos menos salidas
DROP PROCEDURE IF EXISTS usp_GetCommissionToBeCollected;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionToBeCollected(IN UserId INT)
BEGIN
  SELECT IFNULL(SUM(IF(m.TypeOfMovement = 'Ingreso', m.Amount, -m.Amount)), 0) FROM MovementOfCommittees m WHERE m.UserId = UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailCommissionByCommissionId;
DELIMITER //
CREATE PROCEDURE usp_GetDetailCommissionByCommissionId(IN CommissionId INT)
BEGIN
  SELECT uc.CommissionId, uc.PatronBonus, uc.RetirementBonus, uc.RtiBonus, uc.ExtraBonus FROM UserCommission uc WHERE uc.CommissionId = CommissionId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateCommissionUserByCommissionId;
DELIMITER //
CREATE PROCEDURE usp_UpdateCommissionUserByCommissionId(IN CommissionId INT, IN PatronBonus DOUBLE, IN RetirementBonus DOUBLE, IN RtiBonus DOUBLE, IN ExtraBonus DOUBLE)
BEGIN
  UPDATE UserCommission uc SET uc.PatronBonus = PatronBonus, uc.RetirementBonus = RetirementBonus, uc.RtiBonus = RtiBonus,
    uc.ExtraBonus = ExtraBonus, uc.LastModifierTime = NOW()
  WHERE uc.CommissionId = CommissionId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetUsersWithComission;
DELIMITER //
CREATE PROCEDURE usp_GetUsersWithComission(IN CommissionPeriodId INT)
BEGIN
  SELECT uc.UserId, cp.PeriodName, uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus AS AmountCommission
  FROM UserCommission uc JOIN CommissionPeriod cp ON cp.CommissionPeriodId = uc.CommissionPeriodId
  WHERE uc.CommissionPeriodId = CommissionPeriodId AND uc.PatronBonus + uc.RetirementBonus + uc.RtiBonus + uc.ExtraBonus + uc.TeamBonus > 0;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_CleanTeamBonus;
DELIMITER //
CREATE PROCEDURE usp_CleanTeamBonus(IN CommissionPeriodId INT)
BEGIN
  UPDATE UserCommission uc SET uc.TeamBonus = 0 WHERE uc.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

-- Socios con rango que tiene regla de bono de equipo; Elite = directos con 200 PP o más en el periodo
DROP PROCEDURE IF EXISTS usp_GetUserEvaluationForTeamBonus;
DELIMITER //
CREATE PROCEDURE usp_GetUserEvaluationForTeamBonus(IN CommissionPeriodId INT)
BEGIN
  SELECT un.UserId, un.RangeId,
    (SELECT COUNT(*) FROM UserNetwork d WHERE d.NetworkPeriodId = un.NetworkPeriodId AND d.PatronId = un.UserId AND d.RealPoints >= 200) AS Elite
  FROM UserNetwork un JOIN CommissionPeriod cp ON cp.NetworkPeriodId = un.NetworkPeriodId
  WHERE cp.CommissionPeriodId = CommissionPeriodId AND un.RangeId IN (SELECT r.RangeId FROM RulesTeamBonus r);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetRulesTeamBonus;
DELIMITER //
CREATE PROCEDURE usp_GetRulesTeamBonus()
BEGIN
  SELECT r.RangeId, r.VIP200, r.`Limit` FROM RulesTeamBonus r;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateTeamBonusCommission;
DELIMITER //
CREATE PROCEDURE usp_UpdateTeamBonusCommission(IN UserId INT, IN CommissionPeriodId INT, IN Amount DOUBLE)
BEGIN
  INSERT IGNORE INTO UserCommission (UserId, CommissionPeriodId, CreationTime, LastModifierTime) VALUES (UserId, CommissionPeriodId, NOW(), NOW());
  UPDATE UserCommission uc SET uc.TeamBonus = Amount, uc.LastModifierTime = NOW() WHERE uc.UserId = UserId AND uc.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

-- Bono de patrocinio que ganaron en el periodo los directos del socio
DROP PROCEDURE IF EXISTS usp_GetPatronBonusCommissionByPatronId;
DELIMITER //
CREATE PROCEDURE usp_GetPatronBonusCommissionByPatronId(IN UserId INT, IN CommissionPeriodId INT)
BEGIN
  SELECT IFNULL(SUM(uc.PatronBonus), 0) FROM UserCommission uc
  JOIN CommissionPeriod cp ON cp.CommissionPeriodId = uc.CommissionPeriodId
  JOIN UserNetwork un ON un.UserId = uc.UserId AND un.NetworkPeriodId = cp.NetworkPeriodId
  WHERE uc.CommissionPeriodId = CommissionPeriodId AND un.PatronId = UserId;
END //
DELIMITER ;
