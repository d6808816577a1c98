-- Billetera de comisiones: 'Ingreso' suma, 'Salida' resta; PendingAmount = saldo del socio tras el movimiento
DROP PROCEDURE IF EXISTS usp_GetCountMovementOfCommitteesForUser;
DELIMITER //
CREATE PROCEDURE usp_GetCountMovementOfCommitteesForUser(IN UserId INT)
BEGIN
  SELECT COUNT(*) FROM MovementOfCommittees m WHERE m.UserId = UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetMovementOfCommitteesForUser;
DELIMITER //
CREATE PROCEDURE usp_GetMovementOfCommitteesForUser(IN Number INT, IN Size INT, IN UserId INT)
BEGIN
  DECLARE vOffset INT DEFAULT GREATEST(Number - 1, 0) * Size;
  SELECT m.MovementOfCommitteesId, m.TypeOfMovement, m.Concept, m.Receipt, m.FileName, m.Amount,
    SUM(IF(m.TypeOfMovement = 'Ingreso', m.Amount, -m.Amount)) OVER (ORDER BY m.CreationTime, m.MovementOfCommitteesId) AS PendingAmount,
    m.Status, m.Observation, m.CreationTime
  FROM MovementOfCommittees m WHERE m.UserId = UserId
  ORDER BY m.CreationTime DESC, m.MovementOfCommitteesId DESC LIMIT Size OFFSET vOffset;
END //
DELIMITER ;

-- Solicitud del socio (o canje en una compra): queda en el periodo de comisión activo
DROP PROCEDURE IF EXISTS usp_SaveMovementOfCommittees;
DELIMITER //
CREATE PROCEDURE usp_SaveMovementOfCommittees(IN UserId INT, IN TypeOfMovement VARCHAR(20), IN Concept VARCHAR(300), IN Receipt VARCHAR(100),
  IN FileName VARCHAR(300), IN Amount DOUBLE, IN Status VARCHAR(20), IN Observation VARCHAR(500), IN CreationTime DATETIME,
  IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT, IN PurchaseId INT)
BEGIN
  INSERT INTO MovementOfCommittees (UserId, CommissionPeriodId, PurchaseId, TypeOfMovement, Concept, Receipt, FileName, Amount, Status, Observation,
    CreationTime, LastModifierTime, CreationUser, LastModifierUser)
  VALUES (UserId, (SELECT cp.CommissionPeriodId FROM CommissionPeriod cp WHERE cp.Status = 'Active' ORDER BY cp.StartDate LIMIT 1), PurchaseId,
    TypeOfMovement, Concept, Receipt, FileName, Amount, Status, Observation, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountMovementOfCommitteesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountMovementOfCommitteesForAdmin(IN UserId INT, IN CommissionPeriodId INT, IN TypeOfMovement VARCHAR(20))
BEGIN
  SELECT COUNT(*) FROM MovementOfCommittees m
  WHERE (IFNULL(UserId, 0) = 0 OR m.UserId = UserId) AND (IFNULL(CommissionPeriodId, 0) = 0 OR m.CommissionPeriodId = CommissionPeriodId)
    AND (IFNULL(TypeOfMovement, '') = '' OR m.TypeOfMovement = TypeOfMovement);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetMovementOfCommitteesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetMovementOfCommitteesForAdmin(IN Number INT, IN Size INT, IN UserId INT, IN CommissionPeriodId INT, IN TypeOfMovement VARCHAR(20))
BEGIN
  DECLARE vOffset INT DEFAULT GREATEST(Number - 1, 0) * Size;
  SELECT t.* FROM (
    SELECT m.MovementOfCommitteesId, m.UserId, m.CommissionPeriodId, CONCAT(IFNULL(u.Names, ''), ' ', IFNULL(u.LastName, '')) AS NamesUser,
      m.TypeOfMovement, m.Concept, m.Receipt, m.FileName, m.Amount,
      SUM(IF(m.TypeOfMovement = 'Ingreso', m.Amount, -m.Amount)) OVER (PARTITION BY m.UserId ORDER BY m.CreationTime, m.MovementOfCommitteesId) AS PendingAmount,
      m.Status, m.Observation, m.CreationTime
    FROM MovementOfCommittees m JOIN Users u ON u.UserId = m.UserId
  ) t
  WHERE (IFNULL(UserId, 0) = 0 OR t.UserId = UserId) AND (IFNULL(CommissionPeriodId, 0) = 0 OR t.CommissionPeriodId = CommissionPeriodId)
    AND (IFNULL(TypeOfMovement, '') = '' OR t.TypeOfMovement = TypeOfMovement)
  ORDER BY t.CreationTime DESC, t.MovementOfCommitteesId DESC LIMIT Size OFFSET vOffset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SaveMovementOfCommitteesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_SaveMovementOfCommitteesForAdmin(IN UserId INT, IN TypeOfMovement VARCHAR(20), IN Concept VARCHAR(300), IN Amount DOUBLE,
  IN Status VARCHAR(20), IN CommissionPeriodId INT, IN CreationTime DATETIME, IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT)
BEGIN
  INSERT INTO MovementOfCommittees (UserId, CommissionPeriodId, TypeOfMovement, Concept, Amount, Status, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
  VALUES (UserId, CommissionPeriodId, TypeOfMovement, Concept, Amount, Status, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateMovementOfCommitteesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_UpdateMovementOfCommitteesForAdmin(IN UserId INT, IN MovementOfCommitteesId INT, IN CommissionPeriodId INT, IN Concept VARCHAR(300),
  IN Amount DOUBLE, IN Status VARCHAR(20), IN FileName VARCHAR(300), IN Observation VARCHAR(500), IN LastModifierTime DATETIME, IN LastModifierUser INT)
BEGIN
  UPDATE MovementOfCommittees m SET m.UserId = UserId, m.CommissionPeriodId = CommissionPeriodId, m.Concept = Concept, m.Amount = Amount,
    m.Status = Status, m.FileName = FileName, m.Observation = Observation, m.LastModifierTime = LastModifierTime, m.LastModifierUser = LastModifierUser
  WHERE m.MovementOfCommitteesId = MovementOfCommitteesId;
END //
DELIMITER ;

-- Borra los ingresos del periodo antes de volver a registrarlos
DROP PROCEDURE IF EXISTS usp_CleanMovementOfCommitteesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_CleanMovementOfCommitteesForAdmin(IN CommissionPeriodId INT)
BEGIN
  DELETE m FROM MovementOfCommittees m WHERE m.CommissionPeriodId = CommissionPeriodId AND m.TypeOfMovement = 'Ingreso';
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailMovementOfCommittees;
DELIMITER //
CREATE PROCEDURE usp_GetDetailMovementOfCommittees(IN MovementOfCommitteesId INT)
BEGIN
  SELECT m.MovementOfCommitteesId, IFNULL(m.CommissionPeriodId, 0) AS CommissionPeriodId, m.UserId,
    CONCAT(IFNULL(u.Names, ''), ' ', IFNULL(u.LastName, '')) AS NamesUser, m.TypeOfMovement, m.Concept, m.Receipt, m.Amount,
    (SELECT SUM(IF(p.TypeOfMovement = 'Ingreso', p.Amount, -p.Amount)) FROM MovementOfCommittees p WHERE p.UserId = m.UserId
      AND (p.CreationTime < m.CreationTime OR (p.CreationTime = m.CreationTime AND p.MovementOfCommitteesId <= m.MovementOfCommitteesId))) AS PendingAmount,
    m.Status, m.Observation, m.CreationTime
  FROM MovementOfCommittees m JOIN Users u ON u.UserId = m.UserId WHERE m.MovementOfCommitteesId = MovementOfCommitteesId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetMovementOfCommitteesForReport;
DELIMITER //
CREATE PROCEDURE usp_GetMovementOfCommitteesForReport(IN UserId INT, IN CommissionPeriodId INT)
BEGIN
  SELECT t.UserId, t.NamesUser, t.PeriodName, t.TypeOfMovement, t.Concept, t.Receipt, t.Amount, t.PendingAmount, t.Status, t.Observation, t.CreationTime
  FROM (
    SELECT m.UserId, m.CommissionPeriodId, m.MovementOfCommitteesId, CONCAT(IFNULL(u.Names, ''), ' ', IFNULL(u.LastName, '')) AS NamesUser,
      cp.PeriodName, m.TypeOfMovement, m.Concept, m.Receipt, m.Amount,
      SUM(IF(m.TypeOfMovement = 'Ingreso', m.Amount, -m.Amount)) OVER (PARTITION BY m.UserId ORDER BY m.CreationTime, m.MovementOfCommitteesId) AS PendingAmount,
      m.Status, m.Observation, m.CreationTime
    FROM MovementOfCommittees m JOIN Users u ON u.UserId = m.UserId
    LEFT JOIN CommissionPeriod cp ON cp.CommissionPeriodId = m.CommissionPeriodId
  ) t
  WHERE (IFNULL(UserId, 0) = 0 OR t.UserId = UserId) AND (IFNULL(CommissionPeriodId, 0) = 0 OR t.CommissionPeriodId = CommissionPeriodId)
  ORDER BY t.UserId, t.CreationTime, t.MovementOfCommitteesId;
END //
DELIMITER ;
