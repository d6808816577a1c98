/*
 * Reads and maintains information-file records through stored procedures. It offers paged user and
 * admin listings, each paired with a count procedure that gets the same description and file-type
 * filter, plus a file-type lookup, a single-record admin detail, and insert, update and delete.
 * The read methods drop any exception and return their starting value: zero, an empty list or a
 * fresh object. The write methods rethrow, so callers see their failures. Each method opens and
 * disposes its own connection and shares no state with the others.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Entities;
using Welmetro.Data.Interfaces;
using Welmetro.Entities.Request;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System;

namespace Welmetro.Data
{
    public class InformationFilesDAL : IInformationFilesDAL
    {
        /// <summary>
        /// Sends only the two filter fields, without the number and size that GetDocumentsForUser
        /// adds, so the count is not tied to one page. FirstOrDefault on an int query yields 0 when
        /// no row comes back, and a failed query also returns the starting 0.
        /// </summary>
        public int GetCountDocumentsForUser(RequestInformationFiles request)
        {
            var response = 0;
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@Description", request.description);
                    parameters.Add("@FileTypeId", request.typeFileId);

                    response = sqlConnection.Query<int>("[dbo].[usp_GetCountDocumentsForUser]", parameters, null, true, 0, CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Adds request.number and request.size to the same description and file-type filter used
        /// by GetCountDocumentsForUser. How those two values pick a page is decided inside the
        /// procedure.
        /// </summary>
        public List<InformationFilesForUser> GetDocumentsForUser(RequestInformationFiles request)
        {
            var response = new List<InformationFilesForUser>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@Number", request.number);
                    parameters.Add("@Size", request.size);
                    parameters.Add("@FileTypeId", request.typeFileId);
                    parameters.Add("@Description", request.description);

                    response = sqlConnection.Query<InformationFilesForUser>("[dbo].[usp_GetDocumentsForUser]", parameters, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Takes no parameters; an empty list means either no file types or a failed query.
        /// </summary>
        public List<ListFileType> GetListFileType()
        {
            var response = new List<ListFileType>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    response = sqlConnection.Query<ListFileType>("[dbo].[usp_GetListFileType]", null, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Uses the same description and file-type pair as GetCountDocumentsForUser but calls the
        /// admin count procedure, so the two counts come from separate procedures.
        /// </summary>
        public int GetCountInformationFilesForAdmin(RequestInformationFiles request)
        {
            var response = 0;
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@Description", request.description);
                    parameters.Add("@FileTypeId", request.typeFileId);

                    response = sqlConnection.Query<int>("[dbo].[usp_GetCountInformationFilesForAdmin]", parameters, null, true, 0, CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Mirrors GetDocumentsForUser, including the order of parameters, but maps rows to the
        /// admin listing type through the admin procedure.
        /// </summary>
        public List<InformationFilesForAdmin> GetInformationFilesForAdmin(RequestInformationFiles request)
        {
            var response = new List<InformationFilesForAdmin>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@Number", request.number);
                    parameters.Add("@Size", request.size);
                    parameters.Add("@FileTypeId", request.typeFileId);
                    parameters.Add("@Description", request.description);

                    response = sqlConnection.Query<InformationFilesForAdmin>("[dbo].[usp_GetInformationFilesForAdmin]", parameters, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// The creation time and creation user come from the caller and are not filled in here.
        /// </summary>
        public void InsertInformationFiles(RequestInsertInformationFiles request)
        {
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@Description", request.description);
                    parameters.Add("@FileName", request.fileName);
                    parameters.Add("@FileTypeId", request.fileTypeId);
                    parameters.Add("@Active", request.active);
                    parameters.Add("@CreationTime", request.creationTime);
                    parameters.Add("@CreationUser", request.creationUser);

                    // The affected-row count returned by Execute is kept in result but not
                    // checked, so an insert that changes no row is not reported.
                    var result = sqlConnection.Execute("[dbo].[usp_InsertInformationFiles]", parameters, null, 0, CommandType.StoredProcedure);
                }
            }
            catch (System.Exception ex)
            {
                // A bare throw keeps the original stack trace, so write failures reach the caller,
                // unlike the read methods above.
                throw;
            }
        }

        /// <summary>
        /// The record to update is chosen by informationFilesId, and the caller supplies the
        /// modifier time and user along with the new field values.
        /// </summary>
        public void UpdateInformationFiles(RequestUpdateInformationFiles request)
        {
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@InformationFilesId", request.informationFilesId);
                    parameters.Add("@Description", request.description);
                    parameters.Add("@FileName", request.fileName);
                    parameters.Add("@FileTypeId", request.fileTypeId);
                    parameters.Add("@Active", request.active);
                    parameters.Add("@LastModifierTime", request.lastModifierTime);
                    parameters.Add("@LastModifierUser", request.lastModifierUser);

                    var result = sqlConnection.Execute("[dbo].[usp_UpdateInformationFiles]", parameters, null, 0, CommandType.StoredProcedure);
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Only the id is sent; whatever the procedure does with a missing id, no error is raised
        /// here unless the database throws.
        /// </summary>
        public void DeleteInformationFiles(RequestInformationFilesId request)
        {
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@InformationFilesId", request.informationFilesId);

                    var result = sqlConnection.Execute("[dbo].[usp_DeleteInformationFiles]", parameters, null, 0, CommandType.StoredProcedure);
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// The preset empty object is returned only if the query throws before assignment. When no
        /// row matches, FirstOrDefault returns null, so callers must handle both null and an object
        /// with default values.
        /// </summary>
        public DetailInformationFilesForAdmin GetDetailInformationFilesForAdmin(RequestInformationFilesId request)
        {
            var response = new DetailInformationFilesForAdmin();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@InformationFilesId", request.informationFilesId);

                    response = sqlConnection.Query<DetailInformationFilesForAdmin>("[dbo].[usp_GetDetailInformationFilesForAdmin]", parameters, null, true, 0, CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

    }
}
