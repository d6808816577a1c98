DROP PROCEDURE IF EXISTS uspGetTypeOfPayment;
DELIMITER //
CREATE PROCEDURE uspGetTypeOfPayment()
BEGIN
    SELECT t.TypePaymentId, t.NameTypePayment FROM TypePayment t ORDER BY t.TypePaymentId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetTypeOfPaymentForEditPurchase;
DELIMITER //
CREATE PROCEDURE usp_GetTypeOfPaymentForEditPurchase()
BEGIN
    CALL uspGetTypeOfPayment();
END //
DELIMITER ;
