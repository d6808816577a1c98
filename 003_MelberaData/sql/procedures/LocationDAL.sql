DROP PROCEDURE IF EXISTS usp_GetDepartment;
DELIMITER //
CREATE PROCEDURE usp_GetDepartment()
BEGIN
    SELECT d.DepartmentId, d.DepartmentName FROM Department d ORDER BY d.DepartmentName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetProvinceByDepartment;
DELIMITER //
CREATE PROCEDURE usp_GetProvinceByDepartment(IN DepartmentId INT)
BEGIN
    SELECT p.ProvinceId, p.ProvinceName FROM Province p WHERE p.DepartmentId = DepartmentId ORDER BY p.ProvinceName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDistrictByProvince;
DELIMITER //
CREATE PROCEDURE usp_GetDistrictByProvince(IN ProvinceId INT)
BEGIN
    SELECT d.DistrictId, d.DistrictName FROM District d WHERE d.ProvinceId = ProvinceId ORDER BY d.DistrictName;
END //
DELIMITER ;
