-- Tienda: productos activos
DROP PROCEDURE IF EXISTS usp_GetCountProducts;
DELIMITER //
CREATE PROCEDURE usp_GetCountProducts()
BEGIN
    SELECT COUNT(*) FROM Product p WHERE p.Active = 1;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductStore;
DELIMITER //
CREATE PROCEDURE usp_GetProductStore(IN Number INT, IN Size INT)
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT p.ProductId, p.ProductName, p.ImageName, p.Price, p.ActivationPoints AS RealPoints, p.NetworkPoints, p.PointsWholesale, p.Discount
    FROM Product p WHERE p.Active = 1
    ORDER BY p.ProductId LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS uspGetProductStoreByID;
DELIMITER //
CREATE PROCEDURE uspGetProductStoreByID(IN ProductId INT)
BEGIN
    SELECT p.ProductId, p.ProductName, p.ImageName, p.Price, p.ActivationPoints AS RealPoints, p.NetworkPoints, p.PointsWholesale, p.Discount
    FROM Product p WHERE p.ProductId = ProductId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountProductsByName;
DELIMITER //
CREATE PROCEDURE usp_GetCountProductsByName(IN Name VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM Product p WHERE p.Active = 1 AND p.ProductName LIKE CONCAT('%', IFNULL(Name, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductByName;
DELIMITER //
CREATE PROCEDURE usp_GetProductByName(IN Number INT, IN Size INT, IN Name VARCHAR(200))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT p.ProductId, p.ProductName, p.ImageName, p.Price, p.ActivationPoints AS RealPoints, p.NetworkPoints, p.PointsWholesale, p.Discount
    FROM Product p WHERE p.Active = 1 AND p.ProductName LIKE CONCAT('%', IFNULL(Name, ''), '%')
    ORDER BY p.ProductId LIMIT Size OFFSET Skip;
END //
DELIMITER ;

-- Administración: todos los productos; ProductId 0 y nombre vacío no filtran
DROP PROCEDURE IF EXISTS usp_GetCountProductsAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetCountProductsAdministrator(IN ProductId INT, IN ProductName VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM Product p
    WHERE (IFNULL(ProductId, 0) = 0 OR p.ProductId = ProductId) AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductsAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetProductsAdministrator(IN Number INT, IN Size INT, IN ProductId INT, IN ProductName VARCHAR(200))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT p.ProductId, p.ProductName, p.ImageName, p.Price, p.ActivationPoints, p.NetworkPoints, p.Active
    FROM Product p
    WHERE (IFNULL(ProductId, 0) = 0 OR p.ProductId = ProductId) AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%')
    ORDER BY p.ProductId LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductForEdit;
DELIMITER //
CREATE PROCEDURE usp_GetProductForEdit(IN ProductId INT)
BEGIN
    SELECT p.ProductId, p.Active, p.WholesaleVisualisable, p.ProductName, p.Description, p.ImageName, p.ImageName AS OldImageName, p.Price,
        p.Category, p.ActivationPoints, p.NetworkPoints, p.Discount, p.IsOriginalProduct, p.IdOriginalProduct, p.Multipack,
        p.PromotionPrice, p.PromotionPoints, p.PointsWholesale, p.CodeGalletix
    FROM Product p WHERE p.ProductId = ProductId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SaveProduct;
DELIMITER //
CREATE PROCEDURE usp_SaveProduct(IN Active TINYINT(1), IN WholesaleVisualisable TINYINT(1), IN ProductName VARCHAR(200), IN Description VARCHAR(1000),
    IN ImageName VARCHAR(300), IN Price DECIMAL(18,2), IN Category VARCHAR(100), IN ActivationPoints DECIMAL(18,2), IN NetworkPoints DECIMAL(18,2),
    IN Discount DECIMAL(18,4), IN IsOriginalProduct TINYINT(1), IN IdOriginalProduct INT, IN Multipack INT, IN CreationTime DATETIME,
    IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT, IN PromotionPrice TINYINT(1), IN PromotionPoints TINYINT(1),
    IN CodeGalletix VARCHAR(50), IN PointsWholesale DECIMAL(18,2))
BEGIN
    DECLARE NewId INT;
    INSERT INTO Product (Active, WholesaleVisualisable, ProductName, Description, ImageName, Price, Category, ActivationPoints, NetworkPoints,
        Discount, IsOriginalProduct, IdOriginalProduct, Multipack, CreationTime, LastModifierTime, CreationUser, LastModifierUser,
        PromotionPrice, PromotionPoints, CodeGalletix, PointsWholesale)
    VALUES (Active, WholesaleVisualisable, ProductName, Description, ImageName, Price, Category, ActivationPoints, NetworkPoints,
        Discount, IsOriginalProduct, IdOriginalProduct, Multipack, CreationTime, LastModifierTime, CreationUser, LastModifierUser,
        PromotionPrice, PromotionPoints, CodeGalletix, PointsWholesale);
    SET NewId = LAST_INSERT_ID();
    -- El producto nuevo entra al inventario de cada tienda (cantidad 0)
    INSERT INTO StoreInventory (StoreId, ProductId) SELECT s.StoreId, NewId FROM Store s;
    SELECT NewId AS ProductId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateProduct;
DELIMITER //
CREATE PROCEDURE usp_UpdateProduct(IN ProductId INT, IN Active TINYINT(1), IN WholesaleVisualisable TINYINT(1), IN ProductName VARCHAR(200),
    IN Description VARCHAR(1000), IN ImageName VARCHAR(300), IN Price DECIMAL(18,2), IN Category VARCHAR(100), IN ActivationPoints DECIMAL(18,2),
    IN NetworkPoints DECIMAL(18,2), IN Discount DECIMAL(18,4), IN IsOriginalProduct TINYINT(1), IN IdOriginalProduct INT, IN Multipack INT,
    IN LastModifierTime DATETIME, IN LastModifierUser INT, IN PromotionPrice TINYINT(1), IN PromotionPoints TINYINT(1),
    IN CodeGalletix VARCHAR(50), IN PointsWholesale DECIMAL(18,2))
BEGIN
    UPDATE Product p SET p.Active = Active, p.WholesaleVisualisable = WholesaleVisualisable, p.ProductName = ProductName,
        p.Description = Description, p.ImageName = ImageName, p.Price = Price, p.Category = Category, p.ActivationPoints = ActivationPoints,
        p.NetworkPoints = NetworkPoints, p.Discount = Discount, p.IsOriginalProduct = IsOriginalProduct, p.IdOriginalProduct = IdOriginalProduct,
        p.Multipack = Multipack, p.LastModifierTime = LastModifierTime, p.LastModifierUser = LastModifierUser, p.PromotionPrice = PromotionPrice,
        p.PromotionPoints = PromotionPoints, p.CodeGalletix = CodeGalletix, p.PointsWholesale = PointsWholesale
    WHERE p.ProductId = ProductId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetIsOriginalProduct;
DELIMITER //
CREATE PROCEDURE usp_GetIsOriginalProduct(IN ProductId INT)
BEGIN
    SELECT p.IsOriginalProduct FROM Product p WHERE p.ProductId = ProductId;
END //
DELIMITER ;

-- Contenido de un pack: productos originales y cantidad de cada uno
DROP PROCEDURE IF EXISTS usp_GetOriginalProductsForStock;
DELIMITER //
CREATE PROCEDURE usp_GetOriginalProductsForStock(IN ProductId INT)
BEGIN
    SELECT pp.OriginalProductId, pp.ProductId, pp.Quantity FROM ProductPackage pp WHERE pp.ProductId = ProductId;
END //
DELIMITER ;

-- Mayoristas: activos y visibles para mayoristas
DROP PROCEDURE IF EXISTS usp_GetCountProductsForWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetCountProductsForWholesale(IN ProductName VARCHAR(200))
BEGIN
    SELECT COUNT(*) FROM Product p
    WHERE p.Active = 1 AND p.WholesaleVisualisable = 1 AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductsForWholesale;
DELIMITER //
CREATE PROCEDURE usp_GetProductsForWholesale(IN Number INT, IN Size INT, IN ProductName VARCHAR(200))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT p.ProductId, p.ProductName, p.ImageName, p.Price, p.Multipack
    FROM Product p
    WHERE p.Active = 1 AND p.WholesaleVisualisable = 1 AND p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%')
    ORDER BY p.ProductId LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDropDownProduct;
DELIMITER //
CREATE PROCEDURE usp_GetDropDownProduct(IN ProductName VARCHAR(200))
BEGIN
    SELECT p.ProductId, p.ProductName FROM Product p
    WHERE p.ProductName LIKE CONCAT('%', IFNULL(ProductName, ''), '%') ORDER BY p.ProductName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_SaveProductPackage;
DELIMITER //
CREATE PROCEDURE usp_SaveProductPackage(IN OriginalProductId INT, IN ProductId INT, IN Quantity INT)
BEGIN
    INSERT INTO ProductPackage (OriginalProductId, ProductId, Quantity) VALUES (OriginalProductId, ProductId, Quantity);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_RemoveProductPackage;
DELIMITER //
CREATE PROCEDURE usp_RemoveProductPackage(IN ProductId INT)
BEGIN
    DELETE pp FROM ProductPackage pp WHERE pp.ProductId = ProductId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetOriginalProductsByProductId;
DELIMITER //
CREATE PROCEDURE usp_GetOriginalProductsByProductId(IN ProductId INT)
BEGIN
    SELECT pp.OriginalProductId AS productId, pp.Quantity AS quantity, o.ProductName AS productName
    FROM ProductPackage pp INNER JOIN Product o ON o.ProductId = pp.OriginalProductId
    WHERE pp.ProductId = ProductId ORDER BY pp.ProductPackageId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetLineProduct;
DELIMITER //
CREATE PROCEDURE usp_GetLineProduct(IN ProductId INT)
BEGIN
    SELECT p.Category FROM Product p WHERE p.ProductId = ProductId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductsPromotionPuntaSal;
DELIMITER //
CREATE PROCEDURE usp_GetProductsPromotionPuntaSal()
BEGIN
    SELECT pp.ProductId FROM PromotionProduct pp WHERE pp.TypePromotion = 'PuntaSal';
END //
DELIMITER ;

-- Puntos de las compras validadas del usuario dentro del periodo de comisión en curso
DROP PROCEDURE IF EXISTS usp_GetPointsPurchaseByCommissionPeriod;
DELIMITER //
CREATE PROCEDURE usp_GetPointsPurchaseByCommissionPeriod(IN UserId INT)
BEGIN
    SELECT IFNULL(SUM(pu.RealPoints), 0)
    FROM Purchase pu
    INNER JOIN CommissionPeriod c ON NOW() BETWEEN c.StartDate AND c.EndDate
    WHERE pu.UserId = UserId AND pu.StatusPurchase = 'Validada' AND pu.CreationTime BETWEEN c.StartDate AND c.EndDate;
END //
DELIMITER ;

