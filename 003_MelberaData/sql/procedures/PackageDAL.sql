DROP PROCEDURE IF EXISTS usp_GetDiscountClient;
DELIMITER //
CREATE PROCEDURE usp_GetDiscountClient(IN UserId INT)
BEGIN
    SELECT p.Discount FROM Users u INNER JOIN Package p ON p.PackageId = u.PackageId WHERE u.UserId = UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetPackageIdClient;
DELIMITER //
CREATE PROCEDURE usp_GetPackageIdClient(IN UserId INT)
BEGIN
    SELECT u.PackageId FROM Users u WHERE u.UserId = UserId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetAllPackagesForUserEdit;
DELIMITER //
CREATE PROCEDURE usp_GetAllPackagesForUserEdit()
BEGIN
    SELECT p.PackageId, p.NamePackage FROM Package p ORDER BY p.PackageId;
END //
DELIMITER ;
