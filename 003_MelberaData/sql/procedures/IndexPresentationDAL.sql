DROP PROCEDURE IF EXISTS usp_GetSlidersForIndex;
DELIMITER //
CREATE PROCEDURE usp_GetSlidersForIndex()
BEGIN
    SELECT s.SliderId, s.Title, s.ImageName FROM Slider s ORDER BY s.SliderId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetAdvertisingForIndex;
DELIMITER //
CREATE PROCEDURE usp_GetAdvertisingForIndex()
BEGIN
    SELECT a.AdvertisingId, a.Title, a.ImageName FROM Advertising a ORDER BY a.AdvertisingId;
END //
DELIMITER ;

-- Rango del líder: el de su último periodo de red
DROP PROCEDURE IF EXISTS usp_GetMainLeadersForIndex;
DELIMITER //
CREATE PROCEDURE usp_GetMainLeadersForIndex()
BEGIN
    SELECT m.UserId, CONCAT_WS(' ', u.Names, u.LastName) AS FullName, r.RangeName, m.ImageName
    FROM MainLeader m
    INNER JOIN Users u ON u.UserId = m.UserId
    LEFT JOIN UserNetwork n ON n.UserNetworkId = (SELECT MAX(x.UserNetworkId) FROM UserNetwork x WHERE x.UserId = m.UserId)
    LEFT JOIN Ranges r ON r.RangeId = n.RangeId
    ORDER BY m.MainLeaderId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProductsIndexForIndex;
DELIMITER //
CREATE PROCEDURE usp_GetProductsIndexForIndex()
BEGIN
    SELECT p.ProductId, p.ProductName, p.ImageName, p.Price
    FROM ProductIndex pi INNER JOIN Product p ON p.ProductId = pi.ProductId
    WHERE p.Active = 1 ORDER BY pi.ProductIndexId;
END //
DELIMITER ;
