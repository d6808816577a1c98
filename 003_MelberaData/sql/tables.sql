-- Tablas de Melbera en MariaDB (en lugar de SQL Server); la base la recrea setup-db.sh
-- Nombres de columna = propiedades de las entidades. Users y Ranges en plural: USER y RANGE son palabras reservadas.

-- Usuarios, ubicaciones, packs y rangos
CREATE TABLE Users (
    UserId INT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(100), Password VARCHAR(200), TypeClient VARCHAR(20) DEFAULT 'Client',
    TypeDocument VARCHAR(20), Document VARCHAR(20), Names VARCHAR(200), LastName VARCHAR(200), RecognitionName VARCHAR(200),
    Mail VARCHAR(200), Phone VARCHAR(50), Address VARCHAR(300), Ubigeo VARCHAR(20),
    CountryId INT DEFAULT 0, DepartmentId INT DEFAULT 0, ProvinceId INT DEFAULT 0, DistrictId INT DEFAULT 0,
    BirthDate DATETIME, ProfilePicture VARCHAR(300), StoreId INT DEFAULT 0, PackageId INT DEFAULT 0, PatronId INT DEFAULT 0,
    AccountStatus VARCHAR(20),
    Bank VARCHAR(100), BankAccount VARCHAR(50), InterbankAccount VARCHAR(50), Ruc VARCHAR(20), HolderName VARCHAR(200), DrawOffCount INT DEFAULT 0,
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

CREATE TABLE Department (DepartmentId INT AUTO_INCREMENT PRIMARY KEY, DepartmentName VARCHAR(100));
CREATE TABLE Province (ProvinceId INT AUTO_INCREMENT PRIMARY KEY, DepartmentId INT, ProvinceName VARCHAR(100));
CREATE TABLE District (DistrictId INT AUTO_INCREMENT PRIMARY KEY, ProvinceId INT, DistrictName VARCHAR(100));

-- Discount es una fracción (0.25 = 25 %)
CREATE TABLE Package (
    PackageId INT AUTO_INCREMENT PRIMARY KEY, NamePackage VARCHAR(100), Price DECIMAL(18,2) DEFAULT 0, Discount DECIMAL(18,4) DEFAULT 0
);

-- RangeId mayor = rango mayor
CREATE TABLE Ranges (
    RangeId INT AUTO_INCREMENT PRIMARY KEY, RangeName VARCHAR(100), DirectAssets INT DEFAULT 0,
    TriggerPoints DECIMAL(18,2) DEFAULT 0, MinimumPoints DECIMAL(18,2) DEFAULT 0, PML DECIMAL(18,2) DEFAULT 0, CountQualifiedLine INT DEFAULT 0
);

-- Líneas calificadas: el rango RangeId pide QuantityRanges directos con rango >= RangeQualifiedLine
CREATE TABLE DetailQualifiedLine (
    DetailQualifiedLineId INT AUTO_INCREMENT PRIMARY KEY, RangeId INT, RangeQualifiedLine INT, QuantityRanges INT
);

-- Periodos y red
CREATE TABLE NetworkPeriod (
    NetworkPeriodId INT AUTO_INCREMENT PRIMARY KEY, PeriodName VARCHAR(100), NetworkPeriodRelated INT DEFAULT 0,
    StartDate DATETIME, EndDate DATETIME, Status VARCHAR(20),
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT
);

CREATE TABLE CommissionPeriod (
    CommissionPeriodId INT AUTO_INCREMENT PRIMARY KEY, PeriodName VARCHAR(100), NetworkPeriodId INT,
    StartDate DATETIME, EndDate DATETIME, Status VARCHAR(20),
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT
);

-- Puntos de un usuario en un periodo de red: RealPoints = PP, PromotionPoints = VG
CREATE TABLE UserNetwork (
    UserNetworkId INT AUTO_INCREMENT PRIMARY KEY, UserId INT, PatronId INT DEFAULT 0, NetworkPeriodId INT, Arm INT DEFAULT 0,
    RangeId INT DEFAULT 0, RealPoints DECIMAL(18,2) DEFAULT 0, PromotionPoints DECIMAL(18,2) DEFAULT 0, VQ DECIMAL(18,2) DEFAULT 0,
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

-- Productos y tiendas. Category es la línea del producto ("No Discount" = sin descuento)
CREATE TABLE Product (
    ProductId INT AUTO_INCREMENT PRIMARY KEY, ProductName VARCHAR(200), Description VARCHAR(1000), ImageName VARCHAR(300),
    Price DECIMAL(18,2) DEFAULT 0, Category VARCHAR(100), ActivationPoints DECIMAL(18,2) DEFAULT 0, NetworkPoints DECIMAL(18,2) DEFAULT 0,
    PointsWholesale DECIMAL(18,2) DEFAULT 0, Discount DECIMAL(18,4) DEFAULT 0,
    IsOriginalProduct TINYINT(1) DEFAULT 0, IdOriginalProduct INT DEFAULT 0, Multipack INT DEFAULT 0,
    PromotionPrice TINYINT(1) DEFAULT 0, PromotionPoints TINYINT(1) DEFAULT 0, CodeGalletix VARCHAR(50),
    Active TINYINT(1) DEFAULT 1, WholesaleVisualisable TINYINT(1) DEFAULT 0,
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

-- Contenido de un pack: ProductId (pack) lleva Quantity de OriginalProductId
CREATE TABLE ProductPackage (ProductPackageId INT AUTO_INCREMENT PRIMARY KEY, ProductId INT, OriginalProductId INT, Quantity INT DEFAULT 0);

-- Unidades de stock que mueve una unidad de cada producto: el original, una de sí mismo; un pack, cada producto original por su cantidad
CREATE VIEW ProductStockUnits AS
SELECT pr.ProductId, IF(pr.IsOriginalProduct, pr.ProductId, pp.OriginalProductId) AS StockProductId, IFNULL(pp.Quantity, 1) AS Units
FROM Product pr LEFT JOIN ProductPackage pp ON pp.ProductId = pr.ProductId AND NOT pr.IsOriginalProduct;

CREATE TABLE Store (
    StoreId INT AUTO_INCREMENT PRIMARY KEY, StoreName VARCHAR(200), Address VARCHAR(300), Reference VARCHAR(300),
    Latitude DECIMAL(10,6) DEFAULT 0, Longitude DECIMAL(10,6) DEFAULT 0, Phone VARCHAR(50), Mail VARCHAR(200), OrderList INT DEFAULT 0,
    Active TINYINT(1) DEFAULT 1, IsWarehouse TINYINT(1) DEFAULT 0,
    DelegateName VARCHAR(200), Ruc VARCHAR(20), Bank VARCHAR(100), BankAccount VARCHAR(50), InterbankAccount VARCHAR(50),
    CreationTime DATETIME, CreationUser INT DEFAULT 0
);

-- FreeStock = 1: el stock se controla con Quantity; 0: sin límite
CREATE TABLE StoreInventory (
    StoreInventoryId INT AUTO_INCREMENT PRIMARY KEY, StoreId INT, ProductId INT, Quantity INT DEFAULT 0, FreeStock TINYINT(1) DEFAULT 0
);

CREATE TABLE StoreInventoryBackup (
    StoreInventoryBackupId INT AUTO_INCREMENT PRIMARY KEY, CommissionPeriodId INT, StoreId INT, ProductId INT,
    Quantity INT DEFAULT 0, FreeStock TINYINT(1) DEFAULT 0, CreationTime DATETIME
);

-- Saldo disponible de un mayorista
CREATE TABLE AvailableBalance (
    AvailableBalanceId INT AUTO_INCREMENT PRIMARY KEY, StoreId INT, Amount DECIMAL(18,2) DEFAULT 0, LastModifierTime DATETIME
);

-- Compras. SubTypePurchaseId: 1 Afiliación, 2 descuento del tipo, 3 descuento del pack del cliente
CREATE TABLE TypePurchase (
    TypePurchaseId INT AUTO_INCREMENT PRIMARY KEY, NameTypePurchase VARCHAR(100), SubTypePurchaseId INT,
    PointsToPurchase DECIMAL(18,2) DEFAULT 0, PriceToPurchase DECIMAL(18,2) DEFAULT 0, Discount DECIMAL(18,4) DEFAULT 0, PackageId INT DEFAULT 0
);

CREATE TABLE TypePayment (TypePaymentId INT AUTO_INCREMENT PRIMARY KEY, NameTypePayment VARCHAR(100));

-- TypePayment guarda el nombre del tipo de pago (p. ej. "Canje")
CREATE TABLE Purchase (
    PurchaseId INT AUTO_INCREMENT PRIMARY KEY, UserId INT, StoreId INT, TypePurchaseId INT, TypePayment VARCHAR(100),
    GrossAmount DECIMAL(18,2) DEFAULT 0, NetAmount DECIMAL(18,2) DEFAULT 0, RealPoints DECIMAL(18,2) DEFAULT 0,
    PromotionPoints DECIMAL(18,2) DEFAULT 0, PointsWholesale DECIMAL(18,2) DEFAULT 0, Quantity INT DEFAULT 0,
    StatusPurchase VARCHAR(50), ShippingStatus VARCHAR(50), Receipt VARCHAR(100), DocumentReceipt VARCHAR(50), TypeDocumentReceipt VARCHAR(50),
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

CREATE TABLE PurchaseDetail (
    PurchaseDetailId INT AUTO_INCREMENT PRIMARY KEY, PurchaseId INT, ProductId INT, Quantity INT DEFAULT 0,
    SubtotalPoints DECIMAL(18,2) DEFAULT 0, SubtotalPointsNetwork DECIMAL(18,2) DEFAULT 0, SubtotalGrossAmount DECIMAL(18,2) DEFAULT 0,
    SubtotalNetAmount DECIMAL(18,2) DEFAULT 0, SubtotalPointsWholesale DECIMAL(18,2) DEFAULT 0
);

CREATE TABLE PaymentDeposit (
    PaymentDepositId INT AUTO_INCREMENT PRIMARY KEY, PurchaseId INT, ImageUrl VARCHAR(300), Bank VARCHAR(100), OperatingNumber VARCHAR(100),
    PaymentDate DATETIME, CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

-- Promociones
CREATE TABLE PromotionAmount45 (
    PromotionAmountId INT AUTO_INCREMENT PRIMARY KEY, PointsEvaluated DECIMAL(18,2) DEFAULT 0, Quantity INT DEFAULT 0,
    StartDatePromotionEvaluation DATETIME, EndDatePromotionEvaluation DATETIME, StartDatePromotionRun DATETIME, EndDatePromotionRun DATETIME,
    Active TINYINT(1) DEFAULT 1, CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

-- Productos yapa: TypePromotion 'Include45' (entra en la 4+5), 'Exclude45' (excluido), 'PuntaSal' (pide 150 puntos)
CREATE TABLE PromotionProduct (PromotionProductId INT AUTO_INCREMENT PRIMARY KEY, ProductId INT, TypePromotion VARCHAR(20));

CREATE TABLE AdditionalScorePromotion (
    AdditionalScorePromotionId INT AUTO_INCREMENT PRIMARY KEY, AdditionalPercentage DECIMAL(18,4) DEFAULT 0, StartDate DATETIME, EndDate DATETIME
);

-- Pedidos mayoristas
CREATE TABLE TypePurchaseWholesale (
    TypePurchaseWholesaleId INT AUTO_INCREMENT PRIMARY KEY, NameTypePurchase VARCHAR(100), Discount DECIMAL(18,4) DEFAULT 0,
    MinimumAmount DECIMAL(18,2) DEFAULT 0, HasRuleDayOfWeek TINYINT(1) DEFAULT 0, RuleDayOfWeek VARCHAR(50),
    HasRuleStartTime TINYINT(1) DEFAULT 0, RuleStartTime VARCHAR(50), HasRuleEndTime TINYINT(1) DEFAULT 0, RuleEndTime VARCHAR(50)
);

CREATE TABLE OrderWholesale (
    WholesaleOrderId INT AUTO_INCREMENT PRIMARY KEY, WarehouseId INT, StoreId INT, TypePurchaseWholesaleId INT, TypePayment VARCHAR(100),
    GrossAmount DECIMAL(18,2) DEFAULT 0, NetAmount DECIMAL(18,2) DEFAULT 0, Quantity INT DEFAULT 0,
    StatusPurchase VARCHAR(50), ShippingStatus VARCHAR(50), PaymentDate DATETIME,
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

CREATE TABLE OrderWholesaleDetail (
    WholesaleOrderDetailId INT AUTO_INCREMENT PRIMARY KEY, WholesaleOrderId INT, ProductId INT, Quantity INT DEFAULT 0,
    SubtotalGrossAmount DECIMAL(18,2) DEFAULT 0, SubtotalNetAmount DECIMAL(18,2) DEFAULT 0
);

CREATE TABLE PaymentDepositWholesale (
    PaymentDepositWholesaleId INT AUTO_INCREMENT PRIMARY KEY, WholesaleOrderId INT, ImageUrl VARCHAR(300), Bank VARCHAR(100),
    OperatingNumber VARCHAR(100), PaymentDate DATETIME,
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

CREATE TABLE CommissionWholesale (
    CommissionWholesaleId INT AUTO_INCREMENT PRIMARY KEY, StoreId INT, CommissionPeriodId INT, Commission DECIMAL(18,2) DEFAULT 0
);

CREATE TABLE MovementOfCommitteesWholesale (
    MovementOfCommitteesWholesaleId INT AUTO_INCREMENT PRIMARY KEY, StoreId INT, CommissionPeriodId INT,
    TypeOfMovement VARCHAR(20), Concept VARCHAR(300), Receipt VARCHAR(100), FileName VARCHAR(300), Amount DECIMAL(18,2) DEFAULT 0,
    Status VARCHAR(20), Observation VARCHAR(500),
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

-- Comisiones de los socios (CommissionId = id de UserCommission)
CREATE TABLE UserCommission (
    CommissionId INT AUTO_INCREMENT PRIMARY KEY, UserId INT, CommissionPeriodId INT,
    PatronBonus DECIMAL(18,2) DEFAULT 0, RetirementBonus DECIMAL(18,2) DEFAULT 0, RtiBonus DECIMAL(18,2) DEFAULT 0,
    ExtraBonus DECIMAL(18,2) DEFAULT 0, TeamBonus DECIMAL(18,2) DEFAULT 0,
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

CREATE TABLE DetailPatronBonus (
    DetailPatronBonusId INT AUTO_INCREMENT PRIMARY KEY, CommissionId INT,
    Level1 DECIMAL(18,2) DEFAULT 0, Level2 DECIMAL(18,2) DEFAULT 0, Level3 DECIMAL(18,2) DEFAULT 0, Level4 DECIMAL(18,2) DEFAULT 0,
    Level5 DECIMAL(18,2) DEFAULT 0, Level6 DECIMAL(18,2) DEFAULT 0, Level7 DECIMAL(18,2) DEFAULT 0
);

CREATE TABLE DetailRetirementBonus (
    DetailRetirementBonusId INT AUTO_INCREMENT PRIMARY KEY, CommissionId INT,
    Level1 DECIMAL(18,2) DEFAULT 0, Level2 DECIMAL(18,2) DEFAULT 0, Level3 DECIMAL(18,2) DEFAULT 0, Level4 DECIMAL(18,2) DEFAULT 0,
    Level5 DECIMAL(18,2) DEFAULT 0, Level6 DECIMAL(18,2) DEFAULT 0, Level7 DECIMAL(18,2) DEFAULT 0, Level8 DECIMAL(18,2) DEFAULT 0,
    Level9 DECIMAL(18,2) DEFAULT 0, Level10 DECIMAL(18,2) DEFAULT 0
);

-- Bono de equipo: el rango RangeId pide VIP200 directos élite y paga como máximo Limit
CREATE TABLE RulesTeamBonus (RulesTeamBonusId INT AUTO_INCREMENT PRIMARY KEY, RangeId INT, VIP200 INT DEFAULT 0, `Limit` DECIMAL(18,2) DEFAULT 0);

CREATE TABLE MovementOfCommittees (
    MovementOfCommitteesId INT AUTO_INCREMENT PRIMARY KEY, UserId INT, CommissionPeriodId INT, PurchaseId INT,
    TypeOfMovement VARCHAR(20), Concept VARCHAR(300), Receipt VARCHAR(100), FileName VARCHAR(300), Amount DECIMAL(18,2) DEFAULT 0,
    Status VARCHAR(20), Observation VARCHAR(500),
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT DEFAULT 0
);

-- Documentos y portada
CREATE TABLE FileType (FileTypeId INT AUTO_INCREMENT PRIMARY KEY, NameFileType VARCHAR(100));

CREATE TABLE InformationFiles (
    InformationFilesId INT AUTO_INCREMENT PRIMARY KEY, Description VARCHAR(500), FileName VARCHAR(300), FileTypeId INT, Active TINYINT(1) DEFAULT 1,
    CreationTime DATETIME, LastModifierTime DATETIME, CreationUser INT DEFAULT 0, LastModifierUser INT
);

CREATE TABLE Slider (SliderId INT AUTO_INCREMENT PRIMARY KEY, Title VARCHAR(200), ImageName VARCHAR(300));
CREATE TABLE Advertising (AdvertisingId INT AUTO_INCREMENT PRIMARY KEY, Title VARCHAR(200), ImageName VARCHAR(300));
CREATE TABLE MainLeader (MainLeaderId INT AUTO_INCREMENT PRIMARY KEY, UserId INT, ImageName VARCHAR(300));
CREATE TABLE ProductIndex (ProductIndexId INT AUTO_INCREMENT PRIMARY KEY, ProductId INT);

-- Técnicas
CREATE TABLE AuthenticationToken (AuthenticationTokenId INT AUTO_INCREMENT PRIMARY KEY, Token VARCHAR(200));
CREATE TABLE ApplicationLog (ApplicationLogId INT AUTO_INCREMENT PRIMARY KEY, TypeLog SMALLINT, Message TEXT, CreationTime DATETIME);

-- Una comisión por socio y periodo, un detalle por comisión (los bonos suman sobre ellas)
CREATE UNIQUE INDEX UX_UserCommission ON UserCommission (UserId, CommissionPeriodId);
CREATE UNIQUE INDEX UX_DetailPatronBonus ON DetailPatronBonus (CommissionId);
CREATE UNIQUE INDEX UX_DetailRetirementBonus ON DetailRetirementBonus (CommissionId);
