-- Sin pack: solo afiliación; con pack: afiliación a un pack mayor y las demás compras
DROP PROCEDURE IF EXISTS usp_GetTypePurchase;
DELIMITER //
CREATE PROCEDURE usp_GetTypePurchase(IN UserId INT)
BEGIN
    SELECT t.TypePurchaseId, t.NameTypePurchase, t.SubTypePurchaseId, t.PointsToPurchase, t.PriceToPurchase, t.Discount
    FROM TypePurchase t
    INNER JOIN Users u ON u.UserId = UserId
    WHERE (t.SubTypePurchaseId = 1 AND t.PackageId > u.PackageId) OR (t.SubTypePurchaseId <> 1 AND u.PackageId > 0)
    ORDER BY t.TypePurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetTypePurchaseForEditPurchase;
DELIMITER //
CREATE PROCEDURE usp_GetTypePurchaseForEditPurchase()
BEGIN
    SELECT t.TypePurchaseId, t.NameTypePurchase, t.SubTypePurchaseId, t.PointsToPurchase, t.PriceToPurchase, t.Discount
    FROM TypePurchase t ORDER BY t.TypePurchaseId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetTypePurchaseAfiliation;
DELIMITER //
CREATE PROCEDURE usp_GetTypePurchaseAfiliation()
BEGIN
    SELECT t.TypePurchaseId FROM TypePurchase t WHERE t.SubTypePurchaseId = 1;
END //
DELIMITER ;
