DROP PROCEDURE IF EXISTS usp_GetStockForProductAndStore;
DELIMITER //
CREATE PROCEDURE usp_GetStockForProductAndStore(IN ProductId INT, IN StoreId INT)
BEGIN
    SELECT si.Quantity, si.FreeStock FROM StoreInventory si WHERE si.ProductId = ProductId AND si.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountStoreInventoryAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetCountStoreInventoryAdministrator(IN StoreName VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM Store s WHERE s.StoreName LIKE CONCAT('%', IFNULL(StoreName, ''), '%');
END //
DELIMITER ;

-- Una fila por tienda con el total de unidades en su inventario
DROP PROCEDURE IF EXISTS usp_GetStoreInventoryAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetStoreInventoryAdministrator(IN Number INT, IN Size INT, IN StoreName VARCHAR(200))
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT s.StoreId, s.StoreName, CAST(IFNULL(SUM(si.Quantity), 0) AS SIGNED) AS Quantity
    FROM Store s LEFT JOIN StoreInventory si ON si.StoreId = s.StoreId
    WHERE s.StoreName LIKE CONCAT('%', IFNULL(StoreName, ''), '%')
    GROUP BY s.StoreId, s.StoreName, s.OrderList
    ORDER BY s.OrderList, s.StoreId LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountDetailStoreInventoryAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetCountDetailStoreInventoryAdministrator(IN StoreId INT, IN ProductName VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM StoreInventory si INNER JOIN Product p ON p.ProductId = si.ProductId
    WHERE si.StoreId = StoreId AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailStoreInventoryAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetDetailStoreInventoryAdministrator(IN Number INT, IN Size INT, IN StoreId INT, IN ProductName VARCHAR(200))
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT si.StoreInventoryId, si.ProductId, p.ProductName, si.Quantity, si.FreeStock
    FROM StoreInventory si INNER JOIN Product p ON p.ProductId = si.ProductId
    WHERE si.StoreId = StoreId AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%')
    ORDER BY p.ProductName, si.StoreInventoryId LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

-- Vista de la propia tienda: solo productos activos
DROP PROCEDURE IF EXISTS usp_GetCountDetailStoreInventoryByStoreId;
DELIMITER //
CREATE PROCEDURE usp_GetCountDetailStoreInventoryByStoreId(IN StoreId INT, IN ProductName VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM StoreInventory si INNER JOIN Product p ON p.ProductId = si.ProductId
    WHERE si.StoreId = StoreId AND p.Active = 1 AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailStoreInventoryByStoreId;
DELIMITER //
CREATE PROCEDURE usp_GetDetailStoreInventoryByStoreId(IN Number INT, IN Size INT, IN StoreId INT, IN ProductName VARCHAR(200))
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT si.StoreInventoryId, si.ProductId, p.ProductName, si.Quantity, si.FreeStock
    FROM StoreInventory si INNER JOIN Product p ON p.ProductId = si.ProductId
    WHERE si.StoreId = StoreId AND p.Active = 1 AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%')
    ORDER BY p.ProductName, si.StoreInventoryId LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

-- Devuelve 1 si la fila existe (y se actualizó), 0 si no
DROP PROCEDURE IF EXISTS usp_UpdateStockForAdmin;
DELIMITER //
CREATE PROCEDURE usp_UpdateStockForAdmin(IN Decrease INT, IN Increase INT, IN FreeStock TINYINT(1), IN StoreInventoryId INT)
BEGIN
    UPDATE StoreInventory si SET si.Quantity = si.Quantity - Decrease + Increase, si.FreeStock = FreeStock
    WHERE si.StoreInventoryId = StoreInventoryId;
    SELECT COUNT(*) FROM StoreInventory si WHERE si.StoreInventoryId = StoreInventoryId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailStoreInventoryForReport;
DELIMITER //
CREATE PROCEDURE usp_GetDetailStoreInventoryForReport(IN StoreId INT)
BEGIN
    SELECT p.ProductName, si.Quantity
    FROM StoreInventory si INNER JOIN Product p ON p.ProductId = si.ProductId
    WHERE si.StoreId = StoreId ORDER BY p.ProductName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_StockDiscount;
DELIMITER //
CREATE PROCEDURE usp_StockDiscount(IN ProductId INT, IN Quantity INT, IN StoreId INT)
BEGIN
    UPDATE StoreInventory si SET si.Quantity = si.Quantity - Quantity WHERE si.ProductId = ProductId AND si.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GenerateBackupStockForPeriodCommission;
DELIMITER //
CREATE PROCEDURE usp_GenerateBackupStockForPeriodCommission(IN CommissionPeriodId INT)
BEGIN
    INSERT INTO StoreInventoryBackup (CommissionPeriodId, StoreId, ProductId, Quantity, FreeStock, CreationTime)
    SELECT CommissionPeriodId, si.StoreId, si.ProductId, si.Quantity, si.FreeStock, NOW() FROM StoreInventory si;
END //
DELIMITER ;
