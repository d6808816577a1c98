/*
 * Writes one application log entry to SQL Server by running a stored procedure through Dapper, on
 * a connection opened and disposed within the call.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities.Request;
using System.Data;
using System.Data.SqlClient;

namespace Welmetro.Data
{
    public class ApplicationLogDAL : IApplicationLogDAL
    {
        public void InsertApplicationLog(RequestLog request)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@TypeLog", request.TypeLog);
                    dp.Add("@Message", request.Message);
                    dp.Add("@CreationTime", request.CreationTime);

                    // Runs the procedure as a non-query. Any exception from connecting or
                    // executing is caught here and dropped, so the caller gets no sign that the
                    // row was not written.
                    cn.Execute("[dbo].[usp_InsertApplicationLog]", dp, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
