DROP PROCEDURE IF EXISTS usp_SaveWholesaleOrder;
DELIMITER //
CREATE PROCEDURE usp_SaveWholesaleOrder(IN WarehouseId INT, IN StoreId INT, IN GrossAmount DECIMAL(18,2), IN NetAmount DECIMAL(18,2),
    IN Quantity INT, IN StatusPurchase VARCHAR(50), IN ShippingStatus VARCHAR(50), IN TypePurchaseWholesaleId INT, IN TypePayment VARCHAR(100),
    IN PaymentDate DATETIME, IN CreationTime DATETIME, IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT)
BEGIN
    INSERT INTO OrderWholesale (WarehouseId, StoreId, GrossAmount, NetAmount, Quantity, StatusPurchase, ShippingStatus, TypePurchaseWholesaleId,
        TypePayment, PaymentDate, CreationTime, LastModifierTime, CreationUser, LastModifierUser)
    VALUES (WarehouseId, StoreId, GrossAmount, NetAmount, Quantity, StatusPurchase, ShippingStatus, TypePurchaseWholesaleId,
        TypePayment, PaymentDate, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
    SELECT LAST_INSERT_ID() AS WholesaleOrderId;
END //
DELIMITER ;

-- Guarda la línea y descuenta las unidades del stock del almacén
DROP PROCEDURE IF EXISTS usp_SaveWholesaleOrderDetail;
DELIMITER //
CREATE PROCEDURE usp_SaveWholesaleOrderDetail(IN WholesaleOrderId INT, IN WarehouseId INT, IN ProductId INT, IN Quantity INT,
    IN SubtotalGrossAmount DECIMAL(18,2), IN SubtotalNetAmount DECIMAL(18,2))
BEGIN
    INSERT INTO OrderWholesaleDetail (WholesaleOrderId, ProductId, Quantity, SubtotalGrossAmount, SubtotalNetAmount)
    VALUES (WholesaleOrderId, ProductId, Quantity, SubtotalGrossAmount, SubtotalNetAmount);
    UPDATE StoreInventory si SET si.Quantity = si.Quantity - Quantity WHERE si.StoreId = WarehouseId AND si.ProductId = ProductId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountWholesaleOrderHistorical;
DELIMITER //
CREATE PROCEDURE usp_GetCountWholesaleOrderHistorical(IN StoreId INT, IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    SELECT COUNT(*) FROM OrderWholesale o
    WHERE o.StoreId = StoreId AND o.CreationTime >= StartDate AND o.CreationTime < DATE_ADD(EndDate, INTERVAL 1 DAY);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetWholesaleOrderHistorical;
DELIMITER //
CREATE PROCEDURE usp_GetWholesaleOrderHistorical(IN Number INT, IN Size INT, IN StoreId INT, IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT o.WholesaleOrderId, o.GrossAmount, o.NetAmount, o.Quantity, o.StatusPurchase, t.NameTypePurchase, o.TypePayment,
        (SELECT pd.ImageUrl FROM PaymentDepositWholesale pd WHERE pd.WholesaleOrderId = o.WholesaleOrderId
         ORDER BY pd.PaymentDepositWholesaleId DESC LIMIT 1) AS ImageUrl, o.PaymentDate, o.CreationTime
    FROM OrderWholesale o LEFT JOIN TypePurchaseWholesale t ON t.TypePurchaseWholesaleId = o.TypePurchaseWholesaleId
    WHERE o.StoreId = StoreId AND o.CreationTime >= StartDate AND o.CreationTime < DATE_ADD(EndDate, INTERVAL 1 DAY)
    ORDER BY o.WholesaleOrderId DESC LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountWholesaleOrderForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountWholesaleOrderForAdmin(IN StoreName VARCHAR(200), IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    SELECT COUNT(*) FROM OrderWholesale o INNER JOIN Store s ON s.StoreId = o.StoreId
    WHERE s.StoreName LIKE CONCAT('%', IFNULL(StoreName, ''), '%')
        AND o.CreationTime >= StartDate AND o.CreationTime < DATE_ADD(EndDate, INTERVAL 1 DAY);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetWholesaleOrderForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetWholesaleOrderForAdmin(IN Number INT, IN Size INT, IN StoreName VARCHAR(200), IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT o.WholesaleOrderId, s.StoreName, o.GrossAmount, o.NetAmount, o.Quantity, o.StatusPurchase, t.NameTypePurchase, o.ShippingStatus,
        o.TypePayment, (SELECT pd.ImageUrl FROM PaymentDepositWholesale pd WHERE pd.WholesaleOrderId = o.WholesaleOrderId
         ORDER BY pd.PaymentDepositWholesaleId DESC LIMIT 1) AS ImageUrl, o.PaymentDate, o.CreationTime
    FROM OrderWholesale o INNER JOIN Store s ON s.StoreId = o.StoreId
    LEFT JOIN TypePurchaseWholesale t ON t.TypePurchaseWholesaleId = o.TypePurchaseWholesaleId
    WHERE s.StoreName LIKE CONCAT('%', IFNULL(StoreName, ''), '%')
        AND o.CreationTime >= StartDate AND o.CreationTime < DATE_ADD(EndDate, INTERVAL 1 DAY)
    ORDER BY o.WholesaleOrderId DESC LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountDetailWholesaleOrder;
DELIMITER //
CREATE PROCEDURE usp_GetCountDetailWholesaleOrder(IN WholesaleOrderId INT)
BEGIN
    SELECT COUNT(*) FROM OrderWholesaleDetail d WHERE d.WholesaleOrderId = WholesaleOrderId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailWholesaleOrder;
DELIMITER //
CREATE PROCEDURE usp_GetDetailWholesaleOrder(IN Number INT, IN Size INT, IN WholesaleOrderId INT)
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT d.WholesaleOrderDetailId, d.SubtotalNetAmount, d.Quantity, p.ProductName, p.ImageName
    FROM OrderWholesaleDetail d LEFT JOIN Product p ON p.ProductId = d.ProductId
    WHERE d.WholesaleOrderId = WholesaleOrderId
    ORDER BY d.WholesaleOrderDetailId LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

-- Devuelve al almacén las unidades del pedido y borra el pedido con su detalle y depósitos
DROP PROCEDURE IF EXISTS usp_DeleteOrderWholesale;
DELIMITER //
CREATE PROCEDURE usp_DeleteOrderWholesale(IN WholesaleOrderId INT)
BEGIN
    UPDATE StoreInventory si
    INNER JOIN OrderWholesale o ON o.WarehouseId = si.StoreId AND o.WholesaleOrderId = WholesaleOrderId
    INNER JOIN OrderWholesaleDetail d ON d.WholesaleOrderId = o.WholesaleOrderId AND d.ProductId = si.ProductId
    SET si.Quantity = si.Quantity + d.Quantity;
    DELETE FROM PaymentDepositWholesale WHERE PaymentDepositWholesale.WholesaleOrderId = WholesaleOrderId;
    DELETE FROM OrderWholesaleDetail WHERE OrderWholesaleDetail.WholesaleOrderId = WholesaleOrderId;
    DELETE FROM OrderWholesale WHERE OrderWholesale.WholesaleOrderId = WholesaleOrderId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_ApproveOrderWholesale;
DELIMITER //
CREATE PROCEDURE usp_ApproveOrderWholesale(IN WholesaleOrderId INT)
BEGIN
    UPDATE OrderWholesale o SET o.StatusPurchase = 'Aprobado', o.LastModifierTime = NOW() WHERE o.WholesaleOrderId = WholesaleOrderId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SavePaymentDepositWholesale;
DELIMITER //
CREATE PROCEDURE usp_SavePaymentDepositWholesale(IN WholesaleOrderId INT, IN ImageUrl VARCHAR(300), IN Bank VARCHAR(100),
    IN OperatingNumber VARCHAR(100), IN PaymentDate DATETIME, IN CreationTime DATETIME, IN LastModifierTime DATETIME,
    IN CreationUser INT, IN LastModifierUser INT)
BEGIN
    INSERT INTO PaymentDepositWholesale (WholesaleOrderId, ImageUrl, Bank, OperatingNumber, PaymentDate, CreationTime, LastModifierTime,
        CreationUser, LastModifierUser)
    VALUES (WholesaleOrderId, ImageUrl, Bank, OperatingNumber, PaymentDate, CreationTime, LastModifierTime, CreationUser, LastModifierUser);
    UPDATE OrderWholesale o SET o.PaymentDate = PaymentDate, o.LastModifierTime = LastModifierTime WHERE o.WholesaleOrderId = WholesaleOrderId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_ApproveShippingStatus;
DELIMITER //
CREATE PROCEDURE usp_ApproveShippingStatus(IN WholesaleOrderId INT)
BEGIN
    UPDATE OrderWholesale o SET o.ShippingStatus = 'Entregado', o.LastModifierTime = NOW() WHERE o.WholesaleOrderId = WholesaleOrderId;
END //
DELIMITER ;
