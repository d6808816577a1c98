-- Documentos: FileTypeId 0 = todos los tipos; el usuario solo ve los activos
DROP PROCEDURE IF EXISTS usp_GetCountDocumentsForUser;
DELIMITER //
CREATE PROCEDURE usp_GetCountDocumentsForUser(IN Description VARCHAR(500), IN FileTypeId INT)
BEGIN
    SELECT COUNT(*) FROM InformationFiles i
    WHERE i.Active = 1 AND (IFNULL(FileTypeId, 0) = 0 OR i.FileTypeId = FileTypeId)
        AND i.Description LIKE CONCAT('%', IFNULL(Description, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDocumentsForUser;
DELIMITER //
CREATE PROCEDURE usp_GetDocumentsForUser(IN Number INT, IN Size INT, IN FileTypeId INT, IN Description VARCHAR(500))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT i.InformationFilesId, i.Description, i.FileName, f.NameFileType
    FROM InformationFiles i LEFT JOIN FileType f ON f.FileTypeId = i.FileTypeId
    WHERE i.Active = 1 AND (IFNULL(FileTypeId, 0) = 0 OR i.FileTypeId = FileTypeId)
        AND i.Description LIKE CONCAT('%', IFNULL(Description, ''), '%')
    ORDER BY i.InformationFilesId DESC LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetListFileType;
DELIMITER //
CREATE PROCEDURE usp_GetListFileType()
BEGIN
    SELECT f.FileTypeId, f.NameFileType FROM FileType f ORDER BY f.FileTypeId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetCountInformationFilesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetCountInformationFilesForAdmin(IN Description VARCHAR(500), IN FileTypeId INT)
BEGIN
    SELECT COUNT(*) FROM InformationFiles i
    WHERE (IFNULL(FileTypeId, 0) = 0 OR i.FileTypeId = FileTypeId) AND i.Description LIKE CONCAT('%', IFNULL(Description, ''), '%');
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetInformationFilesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetInformationFilesForAdmin(IN Number INT, IN Size INT, IN FileTypeId INT, IN Description VARCHAR(500))
BEGIN
    DECLARE Skip INT DEFAULT GREATEST(Number - 1, 0) * Size;
    SELECT i.InformationFilesId, i.Description, i.FileName, f.NameFileType, i.Active
    FROM InformationFiles i LEFT JOIN FileType f ON f.FileTypeId = i.FileTypeId
    WHERE (IFNULL(FileTypeId, 0) = 0 OR i.FileTypeId = FileTypeId) AND i.Description LIKE CONCAT('%', IFNULL(Description, ''), '%')
    ORDER BY i.InformationFilesId DESC LIMIT Size OFFSET Skip;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_InsertInformationFiles;
DELIMITER //
CREATE PROCEDURE usp_InsertInformationFiles(IN Description VARCHAR(500), IN FileName VARCHAR(300), IN FileTypeId INT, IN Active TINYINT(1),
    IN CreationTime DATETIME, IN CreationUser INT)
BEGIN
    INSERT INTO InformationFiles (Description, FileName, FileTypeId, Active, CreationTime, CreationUser)
    VALUES (Description, FileName, FileTypeId, Active, CreationTime, CreationUser);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_UpdateInformationFiles;
DELIMITER //
CREATE PROCEDURE usp_UpdateInformationFiles(IN InformationFilesId INT, IN Description VARCHAR(500), IN FileName VARCHAR(300), IN FileTypeId INT,
    IN Active TINYINT(1), IN LastModifierTime DATETIME, IN LastModifierUser INT)
BEGIN
    UPDATE InformationFiles i SET i.Description = Description, i.FileName = FileName, i.FileTypeId = FileTypeId, i.Active = Active,
        i.LastModifierTime = LastModifierTime, i.LastModifierUser = LastModifierUser
    WHERE i.InformationFilesId = InformationFilesId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_DeleteInformationFiles;
DELIMITER //
CREATE PROCEDURE usp_DeleteInformationFiles(IN InformationFilesId INT)
BEGIN
    DELETE i FROM InformationFiles i WHERE i.InformationFilesId = InformationFilesId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_GetDetailInformationFilesForAdmin;
DELIMITER //
CREATE PROCEDURE usp_GetDetailInformationFilesForAdmin(IN InformationFilesId INT)
BEGIN
    SELECT i.InformationFilesId, i.Description, i.FileName, i.FileTypeId, i.Active
    FROM InformationFiles i WHERE i.InformationFilesId = InformationFilesId;
END //
DELIMITER ;
