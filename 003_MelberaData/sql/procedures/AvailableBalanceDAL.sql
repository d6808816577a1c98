-- Saldo disponible de los mayoristas (StoreId 0 = todos)
DROP PROCEDURE IF EXISTS usp_GetCountAvailableBalanceForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountAvailableBalanceForAdmin(IN StoreId INT)
BEGIN
  SELECT COUNT(*) FROM AvailableBalance ab JOIN Store s ON s.StoreId = ab.StoreId WHERE IFNULL(StoreId, 0) = 0 OR ab.StoreId = StoreId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetAvailableBalanceForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetAvailableBalanceForAdmin(IN Number INT, IN Size INT, IN StoreId INT)
BEGIN
  DECLARE vOffset INT DEFAULT GREATEST(Number - 1, 0) * Size;
  SELECT ab.StoreId, s.StoreName, ab.Amount FROM AvailableBalance ab JOIN Store s ON s.StoreId = ab.StoreId
  WHERE IFNULL(StoreId, 0) = 0 OR ab.StoreId = StoreId
  ORDER BY s.StoreName, ab.StoreId LIMIT Size OFFSET vOffset;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateAvailableBalance;
DELIMITER //
CREATE PROCEDURE usp_UpdateAvailableBalance(IN StoreId INT, IN Decrease DOUBLE, IN Increase DOUBLE, IN LastModifierTime DATETIME)
BEGIN
  UPDATE AvailableBalance ab SET ab.Amount = ab.Amount - Decrease + Increase, ab.LastModifierTime = LastModifierTime WHERE ab.StoreId = StoreId;
END //
DELIMITER ;
