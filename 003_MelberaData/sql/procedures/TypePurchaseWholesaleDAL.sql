DROP PROCEDURE IF EXISTS usp_GetTypePurchaseWholesaleForOrder;
DELIMITER //
CREATE PROCEDURE usp_GetTypePurchaseWholesaleForOrder()
BEGIN
    SELECT t.TypePurchaseWholesaleId, t.NameTypePurchase, t.Discount, t.MinimumAmount, t.HasRuleDayOfWeek, t.RuleDayOfWeek,
        t.HasRuleStartTime, t.RuleStartTime, t.HasRuleEndTime, t.RuleEndTime
    FROM TypePurchaseWholesale t ORDER BY t.TypePurchaseWholesaleId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetRulesForWholesaleOrder;
DELIMITER //
CREATE PROCEDURE usp_GetRulesForWholesaleOrder(IN TypePurchaseWholesaleId INT)
BEGIN
    SELECT t.Discount, t.MinimumAmount FROM TypePurchaseWholesale t WHERE t.TypePurchaseWholesaleId = TypePurchaseWholesaleId;
END //
DELIMITER ;
