DROP PROCEDURE IF EXISTS usp_RegisterUser;
DELIMITER //
CREATE PROCEDURE usp_RegisterUser(IN UserName VARCHAR(100), IN TypeDocument VARCHAR(20), IN Document VARCHAR(20), IN Names VARCHAR(200),
    IN LastName VARCHAR(200), IN Password VARCHAR(200), IN Mail VARCHAR(200), IN Address VARCHAR(300), IN CountryId INT,
    IN DepartmentId INT, IN ProvinceId INT, IN DistrictId INT, IN Phone VARCHAR(50), IN Ubigeo VARCHAR(20), IN AccountStatus VARCHAR(20),
    IN BirthDate DATETIME, IN ProfilePicture VARCHAR(300), IN RecognitionName VARCHAR(200), IN StoreId INT, IN CreationTime DATETIME,
    IN LastModifierTime DATETIME, IN CreationUser INT, IN LastModifierUser INT)
BEGIN
    INSERT INTO Users (UserName, TypeDocument, Document, Names, LastName, Password, Mail, Address, CountryId, DepartmentId, ProvinceId,
        DistrictId, Phone, Ubigeo, AccountStatus, BirthDate, ProfilePicture, RecognitionName, StoreId, CreationTime, LastModifierTime,
        CreationUser, LastModifierUser)
    VALUES (UserName, TypeDocument, Document, Names, LastName, Password, Mail, Address, CountryId, DepartmentId, ProvinceId,
        DistrictId, Phone, Ubigeo, AccountStatus, BirthDate, ProfilePicture, RecognitionName, StoreId, CreationTime, LastModifierTime,
        CreationUser, LastModifierUser);
    SELECT LAST_INSERT_ID() AS UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDataUserProfile;
DELIMITER //
CREATE PROCEDURE usp_GetDataUserProfile(IN UserID INT)
BEGIN
    SELECT u.UserId, u.UserName, u.TypeDocument, u.Document, u.Names, u.LastName, u.Mail, u.Address, u.CountryId, u.DepartmentId,
        u.ProvinceId, u.DistrictId, u.Phone, u.Ubigeo, u.BirthDate, u.ProfilePicture, u.RecognitionName, u.StoreId, u.LastModifierTime,
        u.LastModifierUser, u.Bank, u.BankAccount, u.InterbankAccount, u.Ruc, u.HolderName, u.DrawOffCount
    FROM Users u
    WHERE u.UserId = UserID;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateUser;
DELIMITER //
CREATE PROCEDURE usp_UpdateUser(IN UserID INT, IN UserName VARCHAR(100), IN TypeDocument VARCHAR(20), IN Document VARCHAR(20),
    IN Names VARCHAR(200), IN LastName VARCHAR(200), IN Mail VARCHAR(200), IN Address VARCHAR(300), IN CountryId INT, IN DepartmentId INT,
    IN ProvinceId INT, IN DistrictId INT, IN Phone VARCHAR(50), IN Ubigeo VARCHAR(20), IN BirthDate DATETIME, IN ProfilePicture VARCHAR(300),
    IN RecognitionName VARCHAR(200), IN StoreId INT, IN LastModifierTime DATETIME, IN LastModifierUser INT, IN Bank VARCHAR(100),
    IN BankAccount VARCHAR(50), IN InterbankAccount VARCHAR(50), IN Ruc VARCHAR(20), IN HolderName VARCHAR(200), IN DrawOffCount INT)
BEGIN
    UPDATE Users u
    SET u.UserName = UserName, u.TypeDocument = TypeDocument, u.Document = Document, u.Names = Names, u.LastName = LastName,
        u.Mail = Mail, u.Address = Address, u.CountryId = CountryId, u.DepartmentId = DepartmentId, u.ProvinceId = ProvinceId,
        u.DistrictId = DistrictId, u.Phone = Phone, u.Ubigeo = Ubigeo, u.BirthDate = BirthDate, u.ProfilePicture = ProfilePicture,
        u.RecognitionName = RecognitionName, u.StoreId = StoreId, u.LastModifierTime = LastModifierTime,
        u.LastModifierUser = LastModifierUser, u.Bank = Bank, u.BankAccount = BankAccount, u.InterbankAccount = InterbankAccount,
        u.Ruc = Ruc, u.HolderName = HolderName, u.DrawOffCount = DrawOffCount
    WHERE u.UserId = UserID;
END //
DELIMITER ;

-- Cadena vacía si se puede guardar; si no, el motivo
DROP PROCEDURE IF EXISTS usp_ValidateSaveUser;
DELIMITER //
CREATE PROCEDURE usp_ValidateSaveUser(IN UserId INT, IN Document VARCHAR(20), IN Mail VARCHAR(200), IN UserName VARCHAR(100))
BEGIN
    SELECT CASE
        WHEN EXISTS (SELECT 1 FROM Users u WHERE u.Document = Document AND u.UserId <> UserId) THEN 'El número de documento ya está registrado'
        WHEN EXISTS (SELECT 1 FROM Users u WHERE u.Mail = Mail AND u.UserId <> UserId) THEN 'El correo ya está registrado'
        WHEN EXISTS (SELECT 1 FROM Users u WHERE u.UserName = UserName AND u.UserId <> UserId) THEN 'El nombre de usuario ya está registrado'
        ELSE '' END AS Response;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdatePassword;
DELIMITER //
CREATE PROCEDURE usp_UpdatePassword(IN UserId INT, IN Password VARCHAR(200))
BEGIN
    UPDATE Users u SET u.Password = Password WHERE u.UserId = UserId;
END //
DELIMITER ;

-- Fechas como las deja UserManager (Convert.ToString de la fecha: MM/dd/yyyy HH:mm:ss)
DROP PROCEDURE IF EXISTS usp_GetCountUserAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetCountUserAdministrator(IN UserId INT, IN Document VARCHAR(20), IN Names VARCHAR(200), IN StartDate VARCHAR(50), IN EndDate VARCHAR(50))
BEGIN
    SELECT COUNT(*)
    FROM Users u
    WHERE u.TypeClient = 'Client' AND (UserId = 0 OR u.UserId = UserId)
        AND (IFNULL(Document, '') = '' OR u.Document LIKE CONCAT('%', Document, '%'))
        AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
        AND (StartDate IS NULL OR u.CreationTime >= STR_TO_DATE(StartDate, '%m/%d/%Y'))
        AND (EndDate IS NULL OR u.CreationTime < STR_TO_DATE(EndDate, '%m/%d/%Y') + INTERVAL 1 DAY);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetUserDataAdministrator;
DELIMITER //
CREATE PROCEDURE usp_GetUserDataAdministrator(IN Number INT, IN Size INT, IN UserId INT, IN Document VARCHAR(20), IN Names VARCHAR(200),
    IN StartDate VARCHAR(50), IN EndDate VARCHAR(50))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT u.UserId, u.Names, u.LastName, u.RecognitionName, u.TypeDocument, u.Document, u.Phone,
        (SELECT r.RangeName FROM UserNetwork un INNER JOIN Ranges r ON r.RangeId = un.RangeId
         WHERE un.UserId = u.UserId ORDER BY un.RangeId DESC LIMIT 1) AS MaxRange,
        CONCAT(p.Names, ' ', p.LastName) AS PatronName, p.Phone AS PatronPhone, pk.NamePackage, IFNULL(pk.Price, 0) AS PackageAmount,
        s.StoreName, u.Mail, d.DepartmentName AS Department, pv.ProvinceName AS Province, dt.DistrictName AS District,
        u.CreationTime AS CreationDateTime, u.BirthDate AS BirthDateTime,
        (SELECT MIN(pd.PaymentDate) FROM Purchase pu INNER JOIN PaymentDeposit pd ON pd.PurchaseId = pu.PurchaseId
         WHERE pu.UserId = u.UserId) AS PaymentDateTime
    FROM Users u
    LEFT JOIN Users p ON p.UserId = (SELECT un.PatronId FROM UserNetwork un WHERE un.UserId = u.UserId ORDER BY un.NetworkPeriodId DESC LIMIT 1)
    LEFT JOIN Package pk ON pk.PackageId = u.PackageId
    LEFT JOIN Store s ON s.StoreId = u.StoreId
    LEFT JOIN Department d ON d.DepartmentId = u.DepartmentId
    LEFT JOIN Province pv ON pv.ProvinceId = u.ProvinceId
    LEFT JOIN District dt ON dt.DistrictId = u.DistrictId
    WHERE u.TypeClient = 'Client' AND (UserId = 0 OR u.UserId = UserId)
        AND (IFNULL(Document, '') = '' OR u.Document LIKE CONCAT('%', Document, '%'))
        AND (IFNULL(Names, '') = '' OR CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', Names, '%'))
        AND (StartDate IS NULL OR u.CreationTime >= STR_TO_DATE(StartDate, '%m/%d/%Y'))
        AND (EndDate IS NULL OR u.CreationTime < STR_TO_DATE(EndDate, '%m/%d/%Y') + INTERVAL 1 DAY)
    ORDER BY u.UserId DESC
    LIMIT Size OFFSET Skip;
END //
DELIMITER ;

-- El patrocinador es el de la red del último periodo
DROP PROCEDURE IF EXISTS usp_GetUserDetailForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetUserDetailForAdmin(IN UserId INT)
BEGIN
    SELECT u.UserId, u.TypeDocument, u.Document, u.Names, u.LastName, u.UserName, u.Password, u.Mail, u.Address, u.CountryId,
        u.DepartmentId, u.ProvinceId, u.DistrictId, u.Phone, u.Ubigeo, u.AccountStatus, u.BirthDate AS BirthDateTime, u.RecognitionName,
        u.StoreId, u.PackageId, IFNULL((SELECT un.PatronId FROM UserNetwork un WHERE un.UserId = u.UserId
            ORDER BY un.NetworkPeriodId DESC LIMIT 1), u.PatronId) AS PatronId,
        u.LastModifierTime, u.LastModifierUser, u.Bank, u.BankAccount, u.InterbankAccount
    FROM Users u
    WHERE u.UserId = UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateUserForAdmin;
DELIMITER //
CREATE PROCEDURE usp_UpdateUserForAdmin(IN UserId INT, IN TypeDocument VARCHAR(20), IN Document VARCHAR(20), IN Names VARCHAR(200),
    IN LastName VARCHAR(200), IN UserName VARCHAR(100), IN Password VARCHAR(200), IN Mail VARCHAR(200), IN Address VARCHAR(300),
    IN CountryId INT, IN DepartmentId INT, IN ProvinceId INT, IN DistrictId INT, IN Phone VARCHAR(50), IN Ubigeo VARCHAR(20),
    IN AccountStatus VARCHAR(20), IN BirthDate DATETIME, IN RecognitionName VARCHAR(200), IN StoreId INT, IN PackageId INT, IN PatronId INT,
    IN LastModifierTime DATETIME, IN LastModifierUser INT, IN Bank VARCHAR(100), IN BankAccount VARCHAR(50), IN InterbankAccount VARCHAR(50))
BEGIN
    UPDATE Users u
    SET u.TypeDocument = TypeDocument, u.Document = Document, u.Names = Names, u.LastName = LastName, u.UserName = UserName,
        u.Password = Password, u.Mail = Mail, u.Address = Address, u.CountryId = CountryId, u.DepartmentId = DepartmentId,
        u.ProvinceId = ProvinceId, u.DistrictId = DistrictId, u.Phone = Phone, u.Ubigeo = Ubigeo, u.AccountStatus = AccountStatus,
        u.BirthDate = BirthDate, u.RecognitionName = RecognitionName, u.StoreId = StoreId, u.PackageId = PackageId, u.PatronId = PatronId,
        u.LastModifierTime = LastModifierTime, u.LastModifierUser = LastModifierUser, u.Bank = Bank, u.BankAccount = BankAccount,
        u.InterbankAccount = InterbankAccount
    WHERE u.UserId = UserId;
    -- el nuevo patrocinador vale para los periodos de red abiertos
    UPDATE UserNetwork un INNER JOIN NetworkPeriod np ON np.NetworkPeriodId = un.NetworkPeriodId
    SET un.PatronId = PatronId
    WHERE un.UserId = UserId AND np.EndDate >= NOW();
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDropDownPatrons;
DELIMITER //
CREATE PROCEDURE usp_GetDropDownPatrons(IN NamePatron VARCHAR(200))
BEGIN
    SELECT u.UserId AS PatronId, CONCAT(u.Names, ' ', u.LastName) AS NamePatron
    FROM Users u
    WHERE u.TypeClient = 'Client' AND CONCAT(u.Names, ' ', u.LastName) LIKE CONCAT('%', IFNULL(NamePatron, ''), '%')
    ORDER BY u.Names, u.LastName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateStatusUser;
DELIMITER //
CREATE PROCEDURE usp_UpdateStatusUser(IN UserId INT)
BEGIN
    UPDATE Users u SET u.AccountStatus = 'Inactive' WHERE u.UserId = UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_DeleteUser;
DELIMITER //
CREATE PROCEDURE usp_DeleteUser(IN UserId INT)
BEGIN
    DELETE un FROM UserNetwork un WHERE un.UserId = UserId;
    DELETE uc FROM UserCommission uc WHERE uc.UserId = UserId;
    DELETE u FROM Users u WHERE u.UserId = UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetUserForReport;
DELIMITER //
CREATE PROCEDURE usp_GetUserForReport()
BEGIN
    CALL usp_GetUserDataAdministrator(1, 2147483647, 0, NULL, NULL, NULL, NULL);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetAccountStatus;
DELIMITER //
CREATE PROCEDURE usp_GetAccountStatus(IN UserId INT)
BEGIN
    SELECT u.AccountStatus FROM Users u WHERE u.UserId = UserId;
END //
DELIMITER ;
