DROP PROCEDURE IF EXISTS usp_GetAdditionalScorePromotion;
DELIMITER //
CREATE PROCEDURE usp_GetAdditionalScorePromotion()
BEGIN
    SELECT a.AdditionalPercentage, a.StartDate, a.EndDate FROM AdditionalScorePromotion a ORDER BY a.AdditionalScorePromotionId DESC LIMIT 1;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPromotionAmount45;
DELIMITER //
CREATE PROCEDURE usp_GetPromotionAmount45()
BEGIN
    SELECT a.PromotionAmountId, a.PointsEvaluated, a.Quantity, a.StartDatePromotionEvaluation, a.EndDatePromotionEvaluation,
        a.StartDatePromotionRun, a.EndDatePromotionRun, a.Active, a.CreationTime, a.LastModifierTime, a.CreationUser, a.LastModifierUser
    FROM PromotionAmount45 a ORDER BY a.PromotionAmountId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductsIncludePromotion45;
DELIMITER //
CREATE PROCEDURE usp_GetProductsIncludePromotion45()
BEGIN
    SELECT pp.ProductId FROM PromotionProduct pp WHERE pp.TypePromotion = 'Include45';
END //
DELIMITER ;

-- Productos yapa que el usuario ya llevó mientras corre la promoción
DROP PROCEDURE IF EXISTS usp_GetQuantityProductsPromotionAmountByUser;
DELIMITER //
CREATE PROCEDURE usp_GetQuantityProductsPromotionAmountByUser(IN PromotionAmountId INT, IN UserId INT)
BEGIN
    SELECT IFNULL(SUM(d.Quantity), 0)
    FROM PromotionAmount45 a
    INNER JOIN Purchase p ON p.UserId = UserId AND p.CreationTime >= a.StartDatePromotionRun AND p.CreationTime <= a.EndDatePromotionRun
    INNER JOIN PurchaseDetail d ON d.PurchaseId = p.PurchaseId
    WHERE a.PromotionAmountId = PromotionAmountId
      AND d.ProductId IN (SELECT pp.ProductId FROM PromotionProduct pp WHERE pp.TypePromotion = 'Include45');
END //
DELIMITER ;

-- Puntos reales del usuario en el tramo de evaluación de la promoción
DROP PROCEDURE IF EXISTS usp_GetPointsForPromotionAmount45;
DELIMITER //
CREATE PROCEDURE usp_GetPointsForPromotionAmount45(IN PromotionAmountId INT, IN UserId INT)
BEGIN
    SELECT IFNULL(SUM(p.RealPoints), 0)
    FROM PromotionAmount45 a
    INNER JOIN Purchase p ON p.UserId = UserId AND p.CreationTime >= a.StartDatePromotionEvaluation AND p.CreationTime <= a.EndDatePromotionEvaluation
    WHERE a.PromotionAmountId = PromotionAmountId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPointsUserByCurrentPeriod;
DELIMITER //
CREATE PROCEDURE usp_GetPointsUserByCurrentPeriod(IN UserId INT)
BEGIN
    SELECT IFNULL(SUM(p.RealPoints), 0)
    FROM CommissionPeriod c
    INNER JOIN Purchase p ON p.UserId = UserId AND p.CreationTime >= c.StartDate AND p.CreationTime <= c.EndDate
    WHERE NOW() BETWEEN c.StartDate AND c.EndDate;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountPromotionAmount45;
DELIMITER //
CREATE PROCEDURE usp_GetCountPromotionAmount45()
BEGIN
    SELECT COUNT(*) FROM PromotionAmount45;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPromotionAmount45Administrator;
DELIMITER //
CREATE PROCEDURE usp_GetPromotionAmount45Administrator(IN Number INT, IN Size INT)
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT a.PromotionAmountId, a.PointsEvaluated, a.Quantity, a.StartDatePromotionEvaluation, a.EndDatePromotionEvaluation,
        a.StartDatePromotionRun, a.EndDatePromotionRun, a.Active
    FROM PromotionAmount45 a ORDER BY a.PromotionAmountId DESC
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailPromotionAmount45;
DELIMITER //
CREATE PROCEDURE usp_GetDetailPromotionAmount45(IN PromotionAmountId INT)
BEGIN
    SELECT a.PointsEvaluated, a.Quantity, a.StartDatePromotionEvaluation, a.EndDatePromotionEvaluation,
        a.StartDatePromotionRun, a.EndDatePromotionRun, a.Active
    FROM PromotionAmount45 a WHERE a.PromotionAmountId = PromotionAmountId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_InsertPromotionAmount45;
DELIMITER //
CREATE PROCEDURE usp_InsertPromotionAmount45(IN PointsEvaluated DECIMAL(18,2), IN Quantity INT, IN StartDatePromotionEvaluation DATETIME,
    IN EndDatePromotionEvaluation DATETIME, IN StartDatePromotionRun DATETIME, IN EndDatePromotionRun DATETIME, IN Active TINYINT(1),
    IN CreationTime DATETIME, IN CreationUser INT)
BEGIN
    INSERT INTO PromotionAmount45 (PointsEvaluated, Quantity, StartDatePromotionEvaluation, EndDatePromotionEvaluation, StartDatePromotionRun,
        EndDatePromotionRun, Active, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    VALUES (PointsEvaluated, Quantity, StartDatePromotionEvaluation, EndDatePromotionEvaluation, StartDatePromotionRun,
        EndDatePromotionRun, Active, CreationTime, CreationTime, CreationUser, CreationUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdatePromotionAmount45;
DELIMITER //
CREATE PROCEDURE usp_UpdatePromotionAmount45(IN PromotionAmountId INT, IN PointsEvaluated DECIMAL(18,2), IN Quantity INT,
    IN StartDatePromotionEvaluation DATETIME, IN EndDatePromotionEvaluation DATETIME, IN StartDatePromotionRun DATETIME,
    IN EndDatePromotionRun DATETIME, IN Active TINYINT(1), IN LastModifierTime DATETIME, IN LastModifierUser INT)
BEGIN
    UPDATE PromotionAmount45 a
    SET a.PointsEvaluated = PointsEvaluated, a.Quantity = Quantity, a.StartDatePromotionEvaluation = StartDatePromotionEvaluation,
        a.EndDatePromotionEvaluation = EndDatePromotionEvaluation, a.StartDatePromotionRun = StartDatePromotionRun,
        a.EndDatePromotionRun = EndDatePromotionRun, a.Active = Active, a.LastModifierTime = LastModifierTime, a.LastModifierUser = LastModifierUser
    WHERE a.PromotionAmountId = PromotionAmountId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_DeletePromotionAmount45;
DELIMITER //
CREATE PROCEDURE usp_DeletePromotionAmount45(IN PromotionAmountId INT)
BEGIN
    DELETE FROM PromotionAmount45 WHERE PromotionAmount45.PromotionAmountId = PromotionAmountId;
END //
DELIMITER ;
