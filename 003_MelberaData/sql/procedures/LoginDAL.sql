DROP PROCEDURE IF EXISTS usp_Login;
DELIMITER //
CREATE PROCEDURE usp_Login(IN UserName VARCHAR(100), IN Password VARCHAR(200))
BEGIN
    SELECT u.UserId, u.UserName, u.TypeClient
    FROM Users u
    WHERE u.UserName = UserName AND u.Password = Password;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_LoginWholesale;
DELIMITER //
CREATE PROCEDURE usp_LoginWholesale(IN UserName VARCHAR(100), IN Password VARCHAR(200))
BEGIN
    SELECT s.StoreId, s.StoreName, IFNULL(a.Amount, 0) AS Amount
    FROM Users u
    INNER JOIN Store s ON s.StoreId = u.StoreId
    LEFT JOIN AvailableBalance a ON a.StoreId = s.StoreId
    WHERE u.UserName = UserName AND u.Password = Password AND u.TypeClient = 'Wholesale';
END //
DELIMITER ;
