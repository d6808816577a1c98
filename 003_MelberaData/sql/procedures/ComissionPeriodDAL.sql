-- Periodos de comisión. Status: 'Active' (el vigente), 'Inactive'
DROP PROCEDURE IF EXISTS usp_GetComissionPeriodForComission;
DELIMITER //
CREATE PROCEDURE usp_GetComissionPeriodForComission()
BEGIN
  SELECT cp.CommissionPeriodId, cp.PeriodName FROM CommissionPeriod cp
  WHERE cp.StartDate <= NOW() ORDER BY cp.StartDate DESC;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_ListAllCommissionPeriod;
DELIMITER //
CREATE PROCEDURE usp_ListAllCommissionPeriod()
BEGIN
  SELECT cp.CommissionPeriodId, cp.PeriodName FROM CommissionPeriod cp ORDER BY cp.StartDate DESC;
END //
DELIMITER ;

-- Periodos en los que entra un usuario nuevo: el vigente y los siguientes
DROP PROCEDURE IF EXISTS usp_GetCommissionPeriodForUser;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionPeriodForUser()
BEGIN
  SELECT cp.CommissionPeriodId FROM CommissionPeriod cp WHERE cp.EndDate >= NOW() ORDER BY cp.StartDate;
END //
DELIMITER ;

-- El periodo activo y el que le sigue, en ese orden
DROP PROCEDURE IF EXISTS usp_GetCommissionPeriodForActive;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionPeriodForActive()
BEGIN
  DECLARE vStart DATETIME;
  SELECT cp.StartDate INTO vStart FROM CommissionPeriod cp WHERE cp.Status = 'Active' ORDER BY cp.StartDate LIMIT 1;
  (SELECT cp.CommissionPeriodId, cp.NetworkPeriodId, cp.EndDate, 0 AS Position FROM CommissionPeriod cp
   WHERE cp.Status = 'Active' ORDER BY cp.StartDate LIMIT 1)
  UNION ALL
  (SELECT cp.CommissionPeriodId, cp.NetworkPeriodId, cp.EndDate, 1 FROM CommissionPeriod cp
   WHERE cp.StartDate > vStart ORDER BY cp.StartDate LIMIT 1)
  ORDER BY Position;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_ActivePeriods;
DELIMITER //
CREATE PROCEDURE usp_ActivePeriods(IN CommissionPeriodIdActive INT, IN CommissionPeriodIdInactive INT, IN NetworkPeriodActive INT, IN NetworkPeriodInactive INT)
BEGIN
  UPDATE CommissionPeriod cp SET cp.Status = 'Inactive', cp.LastModifierTime = NOW() WHERE cp.CommissionPeriodId = CommissionPeriodIdInactive;
  UPDATE CommissionPeriod cp SET cp.Status = 'Active', cp.LastModifierTime = NOW() WHERE cp.CommissionPeriodId = CommissionPeriodIdActive;
  UPDATE NetworkPeriod np SET np.Status = 'Inactive', np.LastModifierTime = NOW() WHERE np.NetworkPeriodId = NetworkPeriodInactive;
  UPDATE NetworkPeriod np SET np.Status = 'Active', np.LastModifierTime = NOW() WHERE np.NetworkPeriodId = NetworkPeriodActive;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountCommissionPeriodForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountCommissionPeriodForAdmin(IN PeriodName VARCHAR(100))
BEGIN
  SELECT COUNT(*) FROM CommissionPeriod cp WHERE cp.PeriodName LIKE CONCAT('%', IFNULL(PeriodName, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCommissionPeriodForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionPeriodForAdmin(IN Number INT, IN Size INT, IN PeriodName VARCHAR(100))
BEGIN
  DECLARE vOffset INT DEFAULT GREATEST(Number - 1, 0) * Size;
  SELECT cp.CommissionPeriodId, cp.PeriodName, cp.StartDate, cp.EndDate, cp.Status FROM CommissionPeriod cp
  WHERE cp.PeriodName LIKE CONCAT('%', IFNULL(PeriodName, ''), '%')
  ORDER BY cp.StartDate DESC, cp.CommissionPeriodId DESC LIMIT Size OFFSET vOffset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_CreateCommissionPeriod;
DELIMITER //
CREATE PROCEDURE usp_CreateCommissionPeriod(IN PeriodName VARCHAR(100), IN StartDate DATETIME, IN EndDate DATETIME, IN Status VARCHAR(20),
  IN CreationTime DATETIME, IN CreationUser INT, IN NetworkPeriodId INT)
BEGIN
  DECLARE NewId INT;
  INSERT INTO CommissionPeriod (PeriodName, NetworkPeriodId, StartDate, EndDate, Status, CreationTime, CreationUser)
  VALUES (PeriodName, NetworkPeriodId, StartDate, EndDate, Status, CreationTime, CreationUser);
  SET NewId = LAST_INSERT_ID();
  -- Cada socio de la red lleva su fila de comisión en el periodo nuevo
  INSERT INTO UserCommission (UserId, CommissionPeriodId, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
  SELECT DISTINCT un.UserId, NewId, CreationTime, CreationTime, CreationUser, CreationUser FROM UserNetwork un;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateCommissionPeriod;
DELIMITER //
CREATE PROCEDURE usp_UpdateCommissionPeriod(IN PeriodName VARCHAR(100), IN StartDate DATETIME, IN EndDate DATETIME, IN Status VARCHAR(20),
  IN LastModifierTime DATETIME, IN LastModifierUser INT, IN NetworkPeriodId INT, IN CommissionPeriodId INT)
BEGIN
  UPDATE CommissionPeriod cp SET cp.PeriodName = PeriodName, cp.NetworkPeriodId = NetworkPeriodId, cp.StartDate = StartDate,
    cp.EndDate = EndDate, cp.Status = Status, cp.LastModifierTime = LastModifierTime, cp.LastModifierUser = LastModifierUser
  WHERE cp.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCommissionPeriodDetailForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionPeriodDetailForAdmin(IN CommissionPeriodId INT)
BEGIN
  SELECT cp.CommissionPeriodId, cp.PeriodName, cp.NetworkPeriodId, cp.StartDate, cp.EndDate, cp.Status
  FROM CommissionPeriod cp WHERE cp.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCommissionPeriodActive;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionPeriodActive()
BEGIN
  SELECT cp.* FROM CommissionPeriod cp WHERE cp.Status = 'Active' ORDER BY cp.StartDate LIMIT 1;
END //
DELIMITER ;
