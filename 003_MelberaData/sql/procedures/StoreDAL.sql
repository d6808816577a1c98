DROP PROCEDURE IF EXISTS usp_GetStoresForShopping;
DELIMITER //
CREATE PROCEDURE usp_GetStoresForShopping()
BEGIN
    SELECT s.StoreId, s.StoreName, s.Address, s.Reference, s.Latitude, s.Longitude
    FROM Store s WHERE s.Active = 1 ORDER BY s.OrderList, s.StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetAllStoresDropDown;
DELIMITER //
CREATE PROCEDURE usp_GetAllStoresDropDown()
BEGIN
    SELECT s.StoreId, s.StoreName, s.Address, s.Reference, s.Latitude, s.Longitude
    FROM Store s ORDER BY s.OrderList, s.StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetIndexInformationWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetIndexInformationWholesale(IN StoreId INT)
BEGIN
    SELECT s.StoreId, s.StoreName, IFNULL(a.Amount, 0) AS Amount
    FROM Store s LEFT JOIN AvailableBalance a ON a.StoreId = s.StoreId
    WHERE s.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetInformationWholesaleProfile;
DELIMITER //
CREATE PROCEDURE usp_GetInformationWholesaleProfile(IN StoreId INT)
BEGIN
    SELECT s.StoreId, s.StoreName, s.Address, s.Phone, s.Mail, s.DelegateName, s.Ruc, s.Bank, s.BankAccount, s.InterbankAccount
    FROM Store s WHERE s.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateInformationWholesaleProfile;
DELIMITER //
CREATE PROCEDURE usp_UpdateInformationWholesaleProfile(IN StoreId INT, IN Address VARCHAR(300), IN Phone VARCHAR(50), IN Mail VARCHAR(200),
    IN DelegateName VARCHAR(200), IN RUC VARCHAR(20), IN Bank VARCHAR(100), IN BankAccount VARCHAR(50), IN InterbankAccount VARCHAR(50))
BEGIN
    UPDATE Store s SET s.Address = Address, s.Phone = Phone, s.Mail = Mail, s.DelegateName = DelegateName, s.Ruc = RUC,
        s.Bank = Bank, s.BankAccount = BankAccount, s.InterbankAccount = InterbankAccount
    WHERE s.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountStoreForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountStoreForAdmin(IN StoreName VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM Store s WHERE s.StoreName LIKE CONCAT('%', IFNULL(StoreName, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetStoreForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetStoreForAdmin(IN Number INT, IN Size INT, IN StoreName VARCHAR(200))
BEGIN
    DECLARE skipRows INT DEFAULT (Number - 1) * Size;
    SELECT s.StoreId, s.StoreName, s.Address, s.Phone, s.Mail, s.OrderList, s.IsWarehouse, s.Active
    FROM Store s WHERE s.StoreName LIKE CONCAT('%', IFNULL(StoreName, ''), '%')
    ORDER BY s.OrderList, s.StoreId LIMIT Size OFFSET skipRows;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_DetailStoreForAdmin;
DELIMITER //
CREATE PROCEDURE usp_DetailStoreForAdmin(IN StoreId INT)
BEGIN
    SELECT s.StoreId, s.StoreName, s.IsWarehouse, s.Active, s.Reference, s.Phone, s.Address, s.Mail, s.OrderList, s.Latitude, s.Longitude
    FROM Store s WHERE s.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SaveStore;
DELIMITER //
CREATE PROCEDURE usp_SaveStore(IN StoreName VARCHAR(200), IN Address VARCHAR(300), IN Reference VARCHAR(300), IN Latitude DECIMAL(10,6),
    IN Longitude DECIMAL(10,6), IN Phone VARCHAR(50), IN Mail VARCHAR(200), IN CreationTime DATETIME, IN CreationUser INT,
    IN OrderList INT, IN Active TINYINT(1), IN IsWarehouse TINYINT(1))
BEGIN
    DECLARE NewId INT;
    INSERT INTO Store (StoreName, Address, Reference, Latitude, Longitude, Phone, Mail, CreationTime, CreationUser, OrderList, Active, IsWarehouse)
    VALUES (StoreName, Address, Reference, Latitude, Longitude, Phone, Mail, CreationTime, CreationUser, OrderList, Active, IsWarehouse);
    SET NewId = LAST_INSERT_ID();
    -- La tienda nueva lleva una fila de inventario por producto y, si no es almacén, su saldo disponible
    INSERT INTO StoreInventory (StoreId, ProductId) SELECT NewId, p.ProductId FROM Product p;
    IF NOT IsWarehouse THEN
        INSERT INTO AvailableBalance (StoreId, Amount) VALUES (NewId, 0);
    END IF;
END //
DELIMITER ;

-- La fecha y el usuario de creación no cambian al editar
DROP PROCEDURE IF EXISTS usp_UpdateStore;
DELIMITER //
CREATE PROCEDURE usp_UpdateStore(IN StoreId INT, IN StoreName VARCHAR(200), IN Address VARCHAR(300), IN Reference VARCHAR(300),
    IN Latitude DECIMAL(10,6), IN Longitude DECIMAL(10,6), IN Phone VARCHAR(50), IN Mail VARCHAR(200), IN CreationTime DATETIME,
    IN CreationUser INT, IN OrderList INT, IN Active TINYINT(1), IN IsWarehouse TINYINT(1))
BEGIN
    UPDATE Store s SET s.StoreName = StoreName, s.Address = Address, s.Reference = Reference, s.Latitude = Latitude,
        s.Longitude = Longitude, s.Phone = Phone, s.Mail = Mail, s.OrderList = OrderList, s.Active = Active, s.IsWarehouse = IsWarehouse
    WHERE s.StoreId = StoreId;
END //
DELIMITER ;
