DROP PROCEDURE IF EXISTS usp_GetHistoryCommissionWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetHistoryCommissionWholesale(IN StoreId INT)
BEGIN
    SELECT IFNULL(SUM(c.Commission), 0) FROM CommissionWholesale c WHERE c.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCurrentCommissionWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetCurrentCommissionWholesale(IN StoreId INT, IN CommissionPeriodId INT)
BEGIN
    SELECT IFNULL(SUM(c.Commission), 0) FROM CommissionWholesale c WHERE c.StoreId = StoreId AND c.CommissionPeriodId = CommissionPeriodId;
END //
DELIMITER ;

-- Por cobrar = ingresos menos salidas
DROP PROCEDURE IF EXISTS usp_GetCommissionWholesaleToBeCollected;
DELIMITER //
CREATE PROCEDURE usp_GetCommissionWholesaleToBeCollected(IN StoreId INT)
BEGIN
    SELECT IFNULL(SUM(IF(m.TypeOfMovement = 'Ingreso', m.Amount, -m.Amount)), 0)
    FROM MovementOfCommitteesWholesale m WHERE m.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SaveMovementOfCommitteesWholesale;
DELIMITER //
CREATE PROCEDURE usp_SaveMovementOfCommitteesWholesale(IN StoreId INT, IN TypeOfMovement VARCHAR(20), IN Concept VARCHAR(300),
    IN Receipt VARCHAR(100), IN FileName VARCHAR(300), IN Amount DECIMAL(18,2), IN Status VARCHAR(20), IN Observation VARCHAR(500),
    IN CreationTime DATETIME, IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT)
BEGIN
    INSERT INTO MovementOfCommitteesWholesale (StoreId, TypeOfMovement, Concept, Receipt, FileName, Amount, Status, Observation,
        CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    VALUES (StoreId, TypeOfMovement, Concept, Receipt, FileName, Amount, Status, Observation,
        CreationTime, LastModifierTime, CreationUser, LastModifierUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountMovementOfCommitteesWholesaleForUser;
DELIMITER //
CREATE PROCEDURE usp_GetCountMovementOfCommitteesWholesaleForUser(IN StoreId INT)
BEGIN
    SELECT COUNT(*) FROM MovementOfCommitteesWholesale m WHERE m.StoreId = StoreId;
END //
DELIMITER ;

-- PendingAmount: saldo por cobrar de la tienda tras cada movimiento
DROP PROCEDURE IF EXISTS usp_GetMovementOfCommitteesWholesaleForUser;
DELIMITER //
CREATE PROCEDURE usp_GetMovementOfCommitteesWholesaleForUser(IN Number INT, IN Size INT, IN StoreId INT)
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT m.MovementOfCommitteesWholesaleId, m.TypeOfMovement, m.Concept, m.Receipt, m.FileName, m.Amount,
        SUM(IF(m.TypeOfMovement = 'Ingreso', m.Amount, -m.Amount)) OVER (ORDER BY m.MovementOfCommitteesWholesaleId) AS PendingAmount,
        m.Status, m.Observation, m.CreationTime
    FROM MovementOfCommitteesWholesale m WHERE m.StoreId = StoreId
    ORDER BY m.MovementOfCommitteesWholesaleId DESC LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

-- Filtros en 0 o vacíos: todos
DROP PROCEDURE IF EXISTS usp_GetCountMovementOfCommitteesWholesaleForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountMovementOfCommitteesWholesaleForAdmin(IN StoreId INT, IN CommissionPeriodId INT, IN TypeOfMovement VARCHAR(20))
BEGIN
    SELECT COUNT(*) FROM MovementOfCommitteesWholesale m
    WHERE (IFNULL(StoreId, 0) = 0 OR m.StoreId = StoreId) AND (IFNULL(CommissionPeriodId, 0) = 0 OR m.CommissionPeriodId = CommissionPeriodId)
        AND (IFNULL(TypeOfMovement, '') = '' OR m.TypeOfMovement = TypeOfMovement);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetMovementOfCommitteesWholesaleForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetMovementOfCommitteesWholesaleForAdmin(IN Number INT, IN Size INT, IN StoreId INT, IN CommissionPeriodId INT,
    IN TypeOfMovement VARCHAR(20))
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT x.* FROM (
        SELECT m.MovementOfCommitteesWholesaleId, m.StoreId, m.CommissionPeriodId, s.StoreName, m.TypeOfMovement, m.Concept, m.Receipt,
            m.FileName, m.Amount, SUM(IF(m.TypeOfMovement = 'Ingreso', m.Amount, -m.Amount))
                OVER (PARTITION BY m.StoreId ORDER BY m.MovementOfCommitteesWholesaleId) AS PendingAmount,
            m.Status, m.Observation, m.CreationTime
        FROM MovementOfCommitteesWholesale m INNER JOIN Store s ON s.StoreId = m.StoreId) x
    WHERE (IFNULL(StoreId, 0) = 0 OR x.StoreId = StoreId) AND (IFNULL(CommissionPeriodId, 0) = 0 OR x.CommissionPeriodId = CommissionPeriodId)
        AND (IFNULL(TypeOfMovement, '') = '' OR x.TypeOfMovement = TypeOfMovement)
    ORDER BY x.MovementOfCommitteesWholesaleId DESC LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SaveMovementOfCommitteesWholesaleForAdmin;
DELIMITER //
CREATE PROCEDURE usp_SaveMovementOfCommitteesWholesaleForAdmin(IN StoreId INT, IN TypeOfMovement VARCHAR(20), IN Concept VARCHAR(300),
    IN Amount DECIMAL(18,2), IN Status VARCHAR(20), IN CommissionPeriodId INT, IN CreationTime DATETIME, IN LastModifierTime DATETIME,
    IN CreationUser INT, IN LastModifierUser INT)
BEGIN
    INSERT INTO MovementOfCommitteesWholesale (StoreId, TypeOfMovement, Concept, Amount, Status, CommissionPeriodId,
        CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    VALUES (StoreId, TypeOfMovement, Concept, Amount, Status, CommissionPeriodId, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateMovementOfCommitteesWholesaleForAdmin;
DELIMITER //
CREATE PROCEDURE usp_UpdateMovementOfCommitteesWholesaleForAdmin(IN StoreId INT, IN MovementOfCommitteesWholesaleId INT, IN CommissionPeriodId INT,
    IN Concept VARCHAR(300), IN Amount DECIMAL(18,2), IN Status VARCHAR(20), IN FileName VARCHAR(300), IN Observation VARCHAR(500),
    IN LastModifierTime DATETIME, IN LastModifierUser INT)
BEGIN
    UPDATE MovementOfCommitteesWholesale m SET m.StoreId = StoreId, m.CommissionPeriodId = CommissionPeriodId, m.Concept = Concept,
        m.Amount = Amount, m.Status = Status, m.FileName = FileName, m.Observation = Observation,
        m.LastModifierTime = LastModifierTime, m.LastModifierUser = LastModifierUser
    WHERE m.MovementOfCommitteesWholesaleId = MovementOfCommitteesWholesaleId;
END //
DELIMITER ;

-- Quita los ingresos del periodo antes de volver a generarlos
DROP PROCEDURE IF EXISTS usp_CleanMovementOfCommitteesWholesaleForAdmin;
DELIMITER //
CREATE PROCEDURE usp_CleanMovementOfCommitteesWholesaleForAdmin(IN CommissionPeriodId INT)
BEGIN
    DELETE m FROM MovementOfCommitteesWholesale m WHERE m.CommissionPeriodId = CommissionPeriodId AND m.TypeOfMovement = 'Ingreso';
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailMovementOfCommitteesWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetDetailMovementOfCommitteesWholesale(IN MovementOfCommitteesWholesaleId INT)
BEGIN
    SELECT m.MovementOfCommitteesWholesaleId, m.CommissionPeriodId, m.StoreId, s.StoreName, m.TypeOfMovement, m.Concept, m.Receipt, m.Amount,
        (SELECT SUM(IF(b.TypeOfMovement = 'Ingreso', b.Amount, -b.Amount)) FROM MovementOfCommitteesWholesale b
         WHERE b.StoreId = m.StoreId AND b.MovementOfCommitteesWholesaleId <= m.MovementOfCommitteesWholesaleId) AS PendingAmount,
        m.Status, m.Observation, m.CreationTime
    FROM MovementOfCommitteesWholesale m LEFT JOIN Store s ON s.StoreId = m.StoreId
    WHERE m.MovementOfCommitteesWholesaleId = MovementOfCommitteesWholesaleId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetWholesaleWithComission;
DELIMITER //
CREATE PROCEDURE usp_GetWholesaleWithComission(IN CommissionPeriodId INT)
BEGIN
    SELECT c.StoreId, p.PeriodName, c.Commission AS AmountCommission
    FROM CommissionWholesale c INNER JOIN CommissionPeriod p ON p.CommissionPeriodId = c.CommissionPeriodId
    WHERE c.CommissionPeriodId = CommissionPeriodId AND c.Commission > 0;
END //
DELIMITER ;

-- Un registro por tienda y periodo: el recálculo reemplaza el anterior
DROP PROCEDURE IF EXISTS usp_SaveCommissionWholesale;
DELIMITER //
CREATE PROCEDURE usp_SaveCommissionWholesale(IN StoreId INT, IN CommissionPeriodId INT, IN Commission DECIMAL(18,2))
BEGIN
    DELETE c FROM CommissionWholesale c WHERE c.StoreId = StoreId AND c.CommissionPeriodId = CommissionPeriodId;
    INSERT INTO CommissionWholesale (StoreId, CommissionPeriodId, Commission) VALUES (StoreId, CommissionPeriodId, Commission);
END //
DELIMITER ;
