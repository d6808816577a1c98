DROP PROCEDURE IF EXISTS usp_SavePurchase;
DELIMITER //
CREATE PROCEDURE usp_SavePurchase(IN UserId INT, IN GrossAmount DECIMAL(18,2), IN NetAmount DECIMAL(18,2), IN RealPoints DECIMAL(18,2),
    IN PromotionPoints DECIMAL(18,2), IN Quantity INT, IN StoreId INT, IN StatusPurchase VARCHAR(50), IN ShippingStatus VARCHAR(50),
    IN TypePurchaseId INT, IN Receipt VARCHAR(100), IN DocumentReceipt VARCHAR(50), IN TypeDocumentReceipt VARCHAR(50),
    IN TypePayment VARCHAR(100), IN PointsWholesale DECIMAL(18,2), IN CreationTime DATETIME, IN LastModifierTime DATETIME,
    IN CreationUser INT, IN LastModifierUser INT)
BEGIN
    INSERT INTO Purchase (UserId, GrossAmount, NetAmount, RealPoints, PromotionPoints, Quantity, StoreId, StatusPurchase, ShippingStatus,
        TypePurchaseId, Receipt, DocumentReceipt, TypeDocumentReceipt, TypePayment, PointsWholesale, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    VALUES (UserId, GrossAmount, NetAmount, RealPoints, PromotionPoints, Quantity, StoreId, StatusPurchase, ShippingStatus,
        TypePurchaseId, Receipt, DocumentReceipt, TypeDocumentReceipt, TypePayment, PointsWholesale, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
    SELECT LAST_INSERT_ID() AS PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SavePurchaseDetail;
DELIMITER //
CREATE PROCEDURE usp_SavePurchaseDetail(IN PurchaseId INT, IN ProductId INT, IN Quantity INT, IN SubtotalPoints DECIMAL(18,2),
    IN SubtotalGrossAmount DECIMAL(18,2), IN SubtotalPointsNetwork DECIMAL(18,2), IN SubtotalNetAmount DECIMAL(18,2), IN SubtotalPointsWholesale DECIMAL(18,2))
BEGIN
    DECLARE Done INT DEFAULT 0;
    DECLARE StockProductId, Units INT;
    -- Unidades que salen del stock: el producto original por su cantidad; un pack, cada producto original por cantidad x unidades del pack
    DECLARE Stock CURSOR FOR SELECT su.StockProductId, Quantity * su.Units FROM ProductStockUnits su WHERE su.ProductId = ProductId;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET Done = 1;
    INSERT INTO PurchaseDetail (PurchaseId, ProductId, Quantity, SubtotalPoints, SubtotalGrossAmount, SubtotalPointsNetwork, SubtotalNetAmount, SubtotalPointsWholesale)
    VALUES (PurchaseId, ProductId, Quantity, SubtotalPoints, SubtotalGrossAmount, SubtotalPointsNetwork, SubtotalNetAmount, SubtotalPointsWholesale);
    OPEN Stock;
    discount: LOOP
        FETCH Stock INTO StockProductId, Units;
        IF Done THEN LEAVE discount; END IF;
        CALL usp_StockDiscount(StockProductId, Units, (SELECT p.StoreId FROM Purchase p WHERE p.PurchaseId = PurchaseId));
    END LOOP;
    CLOSE Stock;
    SELECT 'OK' AS Message;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountPurchasesByUser;
DELIMITER //
CREATE PROCEDURE usp_GetCountPurchasesByUser(IN UserId INT, IN TypePayment VARCHAR(100), IN StoreId INT, IN StatusPurchase VARCHAR(50))
BEGIN
    SELECT COUNT(*) FROM Purchase p
    WHERE p.UserId = UserId AND (IFNULL(TypePayment, '') = '' OR p.TypePayment = TypePayment)
      AND (IFNULL(StoreId, 0) = 0 OR p.StoreId = StoreId) AND (IFNULL(StatusPurchase, '') = '' OR p.StatusPurchase = StatusPurchase);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPurchasesByUser;
DELIMITER //
CREATE PROCEDURE usp_GetPurchasesByUser(IN Number INT, IN Size INT, IN UserId INT, IN TypePayment VARCHAR(100), IN StoreId INT, IN StatusPurchase VARCHAR(50))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT p.PurchaseId, p.NetAmount, p.RealPoints, p.PromotionPoints, s.StoreName, p.StatusPurchase, t.NameTypePurchase AS TypePurchase,
        p.Receipt, p.TypeDocumentReceipt, p.TypePayment, d.ImageUrl, p.CreationTime
    FROM Purchase p
    LEFT JOIN Store s ON s.StoreId = p.StoreId
    LEFT JOIN TypePurchase t ON t.TypePurchaseId = p.TypePurchaseId
    LEFT JOIN PaymentDeposit d ON d.PurchaseId = p.PurchaseId
    WHERE p.UserId = UserId AND (IFNULL(TypePayment, '') = '' OR p.TypePayment = TypePayment)
      AND (IFNULL(StoreId, 0) = 0 OR p.StoreId = StoreId) AND (IFNULL(StatusPurchase, '') = '' OR p.StatusPurchase = StatusPurchase)
    ORDER BY p.PurchaseId DESC
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountDetailPurchasesByPurchase;
DELIMITER //
CREATE PROCEDURE usp_GetCountDetailPurchasesByPurchase(IN PurchaseId INT)
BEGIN
    SELECT COUNT(*) FROM PurchaseDetail d WHERE d.PurchaseId = PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPurchasesDetailByPurchase;
DELIMITER //
CREATE PROCEDURE usp_GetPurchasesDetailByPurchase(IN Number INT, IN Size INT, IN PurchaseId INT)
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT d.SubtotalNetAmount, d.SubtotalPointsNetwork, d.SubtotalPoints, d.Quantity, pr.ImageName, pr.ProductName
    FROM PurchaseDetail d
    LEFT JOIN Product pr ON pr.ProductId = d.ProductId
    WHERE d.PurchaseId = PurchaseId
    ORDER BY d.PurchaseDetailId
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_DeletePurchase;
DELIMITER //
CREATE PROCEDURE usp_DeletePurchase(IN PurchaseId INT)
BEGIN
    -- Devuelve a la tienda las unidades que la compra sacó de su stock (los packs, en sus productos originales)
    UPDATE StoreInventory si
    INNER JOIN Purchase p ON p.PurchaseId = PurchaseId AND p.StoreId = si.StoreId
    INNER JOIN (SELECT su.StockProductId, SUM(d.Quantity * su.Units) AS Units
                FROM PurchaseDetail d INNER JOIN ProductStockUnits su ON su.ProductId = d.ProductId
                WHERE d.PurchaseId = PurchaseId GROUP BY su.StockProductId) x ON x.StockProductId = si.ProductId
    SET si.Quantity = si.Quantity + x.Units;
    DELETE FROM PurchaseDetail WHERE PurchaseDetail.PurchaseId = PurchaseId;
    DELETE FROM Purchase WHERE Purchase.PurchaseId = PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SavePaymentDeposit;
DELIMITER //
CREATE PROCEDURE usp_SavePaymentDeposit(IN PurchaseId INT, IN ImageUrl VARCHAR(300), IN Bank VARCHAR(100), IN OperatingNumber VARCHAR(100),
    IN PaymentDate DATETIME, IN CreationTime DATETIME, IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT)
BEGIN
    INSERT INTO PaymentDeposit (PurchaseId, ImageUrl, Bank, OperatingNumber, PaymentDate, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    VALUES (PurchaseId, ImageUrl, Bank, OperatingNumber, PaymentDate, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountPurchaseAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetCountPurchaseAdministrator(IN PurchaseId INT, IN UserId INT, IN Names VARCHAR(200), IN StatusPurchase VARCHAR(50),
    IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    SELECT COUNT(*) FROM Purchase p
    INNER JOIN Users u ON u.UserId = p.UserId
    WHERE (IFNULL(PurchaseId, 0) = 0 OR p.PurchaseId = PurchaseId) AND (IFNULL(UserId, 0) = 0 OR p.UserId = UserId)
      AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
      AND (IFNULL(StatusPurchase, '') = '' OR p.StatusPurchase = StatusPurchase)
      AND p.CreationTime >= StartDate AND p.CreationTime < EndDate + INTERVAL 1 DAY;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPurchasesAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetPurchasesAdministrator(IN Number INT, IN Size INT, IN PurchaseId INT, IN UserId INT, IN Names VARCHAR(200),
    IN StatusPurchase VARCHAR(50), IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT CAST(p.PurchaseId AS CHAR) AS PurchaseId, CAST(p.UserId AS CHAR) AS UserId, u.Names, u.LastName, p.NetAmount, p.RealPoints,
        p.PromotionPoints, t.NameTypePurchase, s.StoreName, p.TypePayment, p.StatusPurchase, p.ShippingStatus, d.ImageUrl AS Voucher,
        p.CreationTime AS CreationDateTime, d.PaymentDate AS PaymentDateTime
    FROM Purchase p
    INNER JOIN Users u ON u.UserId = p.UserId
    LEFT JOIN TypePurchase t ON t.TypePurchaseId = p.TypePurchaseId
    LEFT JOIN Store s ON s.StoreId = p.StoreId
    LEFT JOIN PaymentDeposit d ON d.PurchaseId = p.PurchaseId
    WHERE (IFNULL(PurchaseId, 0) = 0 OR p.PurchaseId = PurchaseId) AND (IFNULL(UserId, 0) = 0 OR p.UserId = UserId)
      AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
      AND (IFNULL(StatusPurchase, '') = '' OR p.StatusPurchase = StatusPurchase)
      AND p.CreationTime >= StartDate AND p.CreationTime < EndDate + INTERVAL 1 DAY
    ORDER BY p.PurchaseId DESC
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetEditPurchaseAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetEditPurchaseAdministrator(IN PurchaseId INT)
BEGIN
    SELECT p.PurchaseId, p.CreationTime, p.RealPoints, p.PromotionPoints, p.TypePurchaseId, p.StoreId, p.TypePayment,
        p.StatusPurchase, p.ShippingStatus, p.PointsWholesale
    FROM Purchase p WHERE p.PurchaseId = PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountPurchaseDetailAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetCountPurchaseDetailAdministrator(IN PurchaseId INT)
BEGIN
    CALL usp_GetCountDetailPurchasesByPurchase(PurchaseId);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPurchaseDetailAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetPurchaseDetailAdministrator(IN Number INT, IN Size INT, IN PurchaseId INT)
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT d.ProductId, pr.ProductName, d.Quantity, d.SubtotalNetAmount, d.SubtotalPoints, d.SubtotalPointsNetwork
    FROM PurchaseDetail d
    LEFT JOIN Product pr ON pr.ProductId = d.ProductId
    WHERE d.PurchaseId = PurchaseId
    ORDER BY d.PurchaseDetailId
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

-- La fecha llega sin hora: se conserva la hora registrada
DROP PROCEDURE IF EXISTS usp_UpdatePurchaseAdministrator;
DELIMITER //
CREATE PROCEDURE usp_UpdatePurchaseAdministrator(IN PurchaseId INT, IN CreationTime DATETIME, IN RealPoints DECIMAL(18,2), IN PromotionPoints DECIMAL(18,2),
    IN TypePurchaseId INT, IN StoreId INT, IN TypePayment VARCHAR(100), IN StatusPurchase VARCHAR(50), IN ShippingStatus VARCHAR(50), IN PointsWholesale DECIMAL(18,2))
BEGIN
    UPDATE Purchase p
    SET p.CreationTime = ADDTIME(DATE(CreationTime), TIME(p.CreationTime)), p.RealPoints = RealPoints, p.PromotionPoints = PromotionPoints,
        p.TypePurchaseId = TypePurchaseId, p.StoreId = StoreId, p.TypePayment = TypePayment, p.StatusPurchase = StatusPurchase,
        p.ShippingStatus = ShippingStatus, p.PointsWholesale = PointsWholesale, p.LastModifierTime = NOW()
    WHERE p.PurchaseId = PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDataForRecalculationPoints;
DELIMITER //
CREATE PROCEDURE usp_GetDataForRecalculationPoints(IN PurchaseId INT)
BEGIN
    SELECT p.UserId, p.RealPoints, p.PromotionPoints FROM Purchase p WHERE p.PurchaseId = PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPurchasesForRecalculatePoints;
DELIMITER //
CREATE PROCEDURE usp_GetPurchasesForRecalculatePoints(IN NetworkPeriodId INT)
BEGIN
    SELECT p.UserId, p.RealPoints, p.PromotionPoints
    FROM Purchase p
    INNER JOIN NetworkPeriod n ON n.NetworkPeriodId = NetworkPeriodId
    WHERE p.CreationTime >= n.StartDate AND p.CreationTime <= n.EndDate
      AND (p.StatusPurchase = 'Validada' OR EXISTS (SELECT 1 FROM PaymentDeposit d WHERE d.PurchaseId = p.PurchaseId));
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPurchasesForReport;
DELIMITER //
CREATE PROCEDURE usp_GetPurchasesForReport(IN PurchaseId INT, IN UserId INT, IN Names VARCHAR(200), IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    SELECT CAST(p.PurchaseId AS CHAR) AS PurchaseId, CAST(p.UserId AS CHAR) AS UserId, u.Names, u.LastName, p.NetAmount, p.RealPoints,
        p.PromotionPoints, t.NameTypePurchase, s.StoreName, p.TypePayment, p.StatusPurchase, p.ShippingStatus, d.ImageUrl AS Voucher,
        p.CreationTime AS CreationDateTime, d.PaymentDate AS PaymentDateTime
    FROM Purchase p
    INNER JOIN Users u ON u.UserId = p.UserId
    LEFT JOIN TypePurchase t ON t.TypePurchaseId = p.TypePurchaseId
    LEFT JOIN Store s ON s.StoreId = p.StoreId
    LEFT JOIN PaymentDeposit d ON d.PurchaseId = p.PurchaseId
    WHERE (IFNULL(PurchaseId, 0) = 0 OR p.PurchaseId = PurchaseId) AND (IFNULL(UserId, 0) = 0 OR p.UserId = UserId)
      AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
      AND p.CreationTime >= StartDate AND p.CreationTime < EndDate + INTERVAL 1 DAY
    ORDER BY p.PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailPurchasesForReport;
DELIMITER //
CREATE PROCEDURE usp_GetDetailPurchasesForReport(IN PurchaseId INT, IN UserId INT, IN Names VARCHAR(200), IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    SELECT p.PurchaseId, p.UserId, CONCAT(u.Names, ' ', u.LastName) AS Names, s.StoreName, p.NetAmount, p.StatusPurchase, p.CreationTime,
        p.ShippingStatus, pr.ProductName, d.Quantity, d.SubtotalNetAmount, d.SubtotalPoints, d.ProductId
    FROM Purchase p
    INNER JOIN Users u ON u.UserId = p.UserId
    INNER JOIN PurchaseDetail d ON d.PurchaseId = p.PurchaseId
    LEFT JOIN Product pr ON pr.ProductId = d.ProductId
    LEFT JOIN Store s ON s.StoreId = p.StoreId
    WHERE (IFNULL(PurchaseId, 0) = 0 OR p.PurchaseId = PurchaseId) AND (IFNULL(UserId, 0) = 0 OR p.UserId = UserId)
      AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
      AND p.CreationTime >= StartDate AND p.CreationTime < EndDate + INTERVAL 1 DAY
    ORDER BY p.PurchaseId, d.PurchaseDetailId;
END //
DELIMITER ;

-- Compras validadas dentro de las fechas del periodo de comisión
DROP PROCEDURE IF EXISTS usp_PurchasesForPatronBonus;
DELIMITER //
CREATE PROCEDURE usp_PurchasesForPatronBonus(IN CommissionPeriodId INT)
BEGIN
    SELECT p.UserId, p.RealPoints, p.PromotionPoints
    FROM Purchase p
    INNER JOIN CommissionPeriod c ON c.CommissionPeriodId = CommissionPeriodId
    WHERE p.StatusPurchase = 'Validada' AND p.CreationTime >= c.StartDate AND p.CreationTime <= c.EndDate;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_PurchasesForRetirementBonus;
DELIMITER //
CREATE PROCEDURE usp_PurchasesForRetirementBonus(IN CommissionPeriodId INT)
BEGIN
    CALL usp_PurchasesForPatronBonus(CommissionPeriodId);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountPurchasesMadeByUser;
DELIMITER //
CREATE PROCEDURE usp_GetCountPurchasesMadeByUser(IN UserId INT)
BEGIN
    SELECT COUNT(*) FROM Purchase p WHERE p.UserId = UserId;
END //
DELIMITER ;

-- El conteo no recibe UserId ni PurchaseId: filtra solo por fechas, tienda y nombres
DROP PROCEDURE IF EXISTS usp_GetCountPurchasesByWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetCountPurchasesByWholesale(IN StartDate DATETIME, IN EndDate DATETIME, IN StoreId INT, IN Names VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM Purchase p
    INNER JOIN Users u ON u.UserId = p.UserId
    WHERE p.StoreId = StoreId AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
      AND p.CreationTime >= StartDate AND p.CreationTime < EndDate + INTERVAL 1 DAY;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPurchasesByWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetPurchasesByWholesale(IN Number INT, IN Size INT, IN StoreId INT, IN UserId INT, IN PurchaseId INT, IN Names VARCHAR(200),
    IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT p.PurchaseId, p.UserId, u.Names, u.LastName, p.NetAmount, p.RealPoints, p.PromotionPoints, t.NameTypePurchase,
        p.TypePayment, p.StatusPurchase, p.ShippingStatus, p.CreationTime
    FROM Purchase p
    INNER JOIN Users u ON u.UserId = p.UserId
    LEFT JOIN TypePurchase t ON t.TypePurchaseId = p.TypePurchaseId
    WHERE p.StoreId = StoreId AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
      AND (IFNULL(PurchaseId, 0) = 0 OR p.PurchaseId = PurchaseId) AND (IFNULL(UserId, 0) = 0 OR p.UserId = UserId)
      AND p.CreationTime >= StartDate AND p.CreationTime < EndDate + INTERVAL 1 DAY
    ORDER BY p.PurchaseId DESC
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_ApprobeShippingStatusPurchase;
DELIMITER //
CREATE PROCEDURE usp_ApprobeShippingStatusPurchase(IN PurchaseId INT)
BEGIN
    UPDATE Purchase p SET p.ShippingStatus = 'Entregado', p.LastModifierTime = NOW() WHERE p.PurchaseId = PurchaseId;
END //
DELIMITER ;

-- Periodo de comisión en cuyas fechas cae la compra
DROP PROCEDURE IF EXISTS usp_GetDetailForIndividualRecalculation;
DELIMITER //
CREATE PROCEDURE usp_GetDetailForIndividualRecalculation(IN PurchaseId INT)
BEGIN
    SELECT p.UserId, IFNULL(c.CommissionPeriodId, 0) AS CommissionPeriodId, p.RealPoints, p.PromotionPoints, p.StatusPurchase
    FROM Purchase p
    LEFT JOIN CommissionPeriod c ON p.CreationTime >= c.StartDate AND p.CreationTime <= c.EndDate
    WHERE p.PurchaseId = PurchaseId
    ORDER BY c.CommissionPeriodId DESC
    LIMIT 1;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_ValidatePurchaseFromViewAdministrator;
DELIMITER //
CREATE PROCEDURE usp_ValidatePurchaseFromViewAdministrator(IN PurchaseId INT)
BEGIN
    UPDATE Purchase p SET p.StatusPurchase = 'Validada', p.LastModifierTime = NOW() WHERE p.PurchaseId = PurchaseId;
END //
DELIMITER ;

-- Compras sin pagar (pendientes y sin depósito)
DROP PROCEDURE IF EXISTS usp_CountPurchasesPendingForUser;
DELIMITER //
CREATE PROCEDURE usp_CountPurchasesPendingForUser(IN UserId INT)
BEGIN
    SELECT COUNT(*) FROM Purchase p
    WHERE p.UserId = UserId AND p.StatusPurchase = 'Pendiente'
      AND NOT EXISTS (SELECT 1 FROM PaymentDeposit d WHERE d.PurchaseId = p.PurchaseId);
END //
DELIMITER ;

-- Comisión del mayorista: puntos mayoristas de las compras validadas del periodo
DROP PROCEDURE IF EXISTS usp_GetRecalculationCommissionWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetRecalculationCommissionWholesale(IN CommissionPeriodId INT)
BEGIN
    SELECT p.StoreId, SUM(p.PointsWholesale) AS CommissionWholesale
    FROM Purchase p
    INNER JOIN CommissionPeriod c ON c.CommissionPeriodId = CommissionPeriodId
    WHERE p.StatusPurchase = 'Validada' AND p.CreationTime >= c.StartDate AND p.CreationTime <= c.EndDate
    GROUP BY p.StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_CountExistPaymentDeposit;
DELIMITER //
CREATE PROCEDURE usp_CountExistPaymentDeposit(IN PurchaseId INT)
BEGIN
    SELECT COUNT(*) FROM PaymentDeposit d WHERE d.PurchaseId = PurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountPendingPurchase;
DELIMITER //
CREATE PROCEDURE usp_GetCountPendingPurchase(IN StatusPurchase VARCHAR(50))
BEGIN
    SELECT COUNT(*) FROM Purchase p WHERE p.StatusPurchase = StatusPurchase;
END //
DELIMITER ;
