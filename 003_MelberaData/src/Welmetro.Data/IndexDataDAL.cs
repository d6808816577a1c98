/*
 * Loads one row of index data for a user from a stored procedure through Dapper, opening a new
 * connection per call and swallowing any error.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System.Data;
using System.Data.SqlClient;

namespace Welmetro.Data {
    public class IndexDataDAL : IIndexDAL {

        public IndexData GetIndexDataByUser(int userId) {
            var data = new IndexData();
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                // No row gives null, while an exception leaves the new empty IndexData, so callers
                // can get either one.
                data = connection.Query<IndexData>("[dbo].[usp_GetIndexDataByUser]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).FirstOrDefault();
            } catch (Exception) {
            }
            return data;
        }


    }
}
