-- Filas de referencia que los procesos necesitan (uso local y pruebas)

INSERT INTO AuthenticationToken (AuthenticationTokenId, Token) VALUES (1, 'melbera-local-token');

INSERT INTO Department (DepartmentId, DepartmentName) VALUES (1, 'Lima'), (2, 'Arequipa'), (3, 'Cusco');
INSERT INTO Province (ProvinceId, DepartmentId, ProvinceName) VALUES (1, 1, 'Lima'), (2, 1, 'Huaral'), (3, 2, 'Arequipa'), (4, 3, 'Cusco');
INSERT INTO District (DistrictId, ProvinceId, DistrictName) VALUES
    (1, 1, 'Miraflores'), (2, 1, 'San Isidro'), (3, 1, 'Surco'), (4, 2, 'Huaral'),
    (5, 3, 'Cayma'), (6, 3, 'Yanahuara'), (7, 4, 'Cusco'), (8, 4, 'Wanchaq');

-- Packs: mayor id = pack mayor (bono patrocinio); el 2 no accede a la yapa
INSERT INTO Package (PackageId, NamePackage, Price, Discount) VALUES
    (1, 'Pack Básico', 100, 0.10), (2, 'Pack Emprendedor', 300, 0.15), (3, 'Pack Premium', 600, 0.25);

-- Rangos de menor a mayor; el 1 lo cumple todo usuario
INSERT INTO Ranges (RangeId, RangeName, DirectAssets, TriggerPoints, MinimumPoints, PML, CountQualifiedLine) VALUES
    (1, 'Socio', 0, 0, 0, 0, 0),
    (2, 'Bronce', 1, 50, 300, 200, 0),
    (3, 'Plata', 2, 50, 800, 400, 0),
    (4, 'Oro', 3, 100, 2000, 800, 0),
    (5, 'Platino', 4, 100, 5000, 2000, 1),
    (6, 'Rubí', 5, 100, 10000, 4000, 1),
    (7, 'Esmeralda', 6, 100, 20000, 8000, 1),
    (8, 'Diamante', 6, 100, 40000, 15000, 2);

INSERT INTO DetailQualifiedLine (RangeId, RangeQualifiedLine, QuantityRanges) VALUES
    (5, 3, 2), (6, 4, 2), (7, 5, 3), (8, 6, 3), (8, 4, 4);

INSERT INTO RulesTeamBonus (RangeId, VIP200, `Limit`) VALUES (4, 2, 100), (5, 3, 200), (6, 4, 400), (7, 5, 800), (8, 6, 1500);

-- SubTypePurchaseId: 1 Afiliación (PackageId = pack que compra), 2 descuento del tipo, 3 descuento del pack del cliente
INSERT INTO TypePurchase (TypePurchaseId, NameTypePurchase, SubTypePurchaseId, PointsToPurchase, PriceToPurchase, Discount, PackageId) VALUES
    (1, 'Afiliación Pack Básico', 1, 50, 100, 0, 1),
    (2, 'Afiliación Pack Emprendedor', 1, 150, 300, 0, 2),
    (3, 'Afiliación Pack Premium', 1, 300, 600, 0, 3),
    (4, 'Recompra', 3, 0, 0, 0, 0),
    (5, 'Consumo', 2, 0, 0, 0.10, 0);

INSERT INTO TypePayment (TypePaymentId, NameTypePayment) VALUES (1, 'Depósito'), (2, 'Canje');

-- 1 y 2 fijos en OrderWholesaleManager; el 4 (ambos) lo arma el código, no va en la tabla
INSERT INTO TypePurchaseWholesale (TypePurchaseWholesaleId, NameTypePurchase, Discount, MinimumAmount) VALUES
    (1, 'Saldo Disponible', 0.30, 0), (2, 'Adicional', 0.30, 500);

INSERT INTO FileType (FileTypeId, NameFileType) VALUES (1, 'Catálogo'), (2, 'Reglamento'), (3, 'Capacitación');

INSERT INTO Store (StoreId, StoreName, Address, Reference, Phone, Mail, OrderList, Active, IsWarehouse, CreationTime, CreationUser) VALUES
    (1, 'Almacén Central', 'Av. Principal 100, Lima', 'Almacén', '999000001', 'almacen@shop.example', 1, 1, 1, NOW(), 1),
    (2, 'Mayorista Lima', 'Av. Comercio 200, Lima', 'Mayorista', '999000002', 'mayorista@shop.example', 2, 1, 0, NOW(), 1);

INSERT INTO AvailableBalance (StoreId, Amount, LastModifierTime) VALUES (2, 0, NOW());

-- Administrador y usuario del mayorista 2 (TypeClient: Admin, Client, Wholesale)
INSERT INTO Users (UserId, UserName, Password, TypeClient, TypeDocument, Document, Names, LastName, Mail, AccountStatus, StoreId, CreationTime, LastModifierTime, CreationUser, LastModifierUser) VALUES
    (1, 'admin', 'admin123', 'Admin', 'DNI', '00000001', 'Administrador', 'Melbera', 'admin@shop.example', 'Active', 0, NOW(), NOW(), 1, 1),
    (2, 'mayorista', 'mayorista123', 'Wholesale', 'RUC', '20000000002', 'Mayorista', 'Lima', 'mayorista@shop.example', 'Active', 2, NOW(), NOW(), 1, 1);
