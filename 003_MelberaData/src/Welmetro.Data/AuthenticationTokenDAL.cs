/*
 * Loads all authentication token rows returned by a stored procedure and maps each one to an
 * AuthenticationToken with Dapper, on a connection opened and disposed within the call.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System.Data;
using System.Data.SqlClient;

namespace Welmetro.Data
{
    public class AuthenticationTokenDAL : IAuthenticationTokenDAL
    {
        public List<AuthenticationToken> GetAuthenticationTokens()
        {
            List<AuthenticationToken> lAuthenticationToken = new List<AuthenticationToken>();

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Passes null parameters because the procedure takes none. Exceptions are
                    // rethrown unchanged, so the empty list created above comes back only when the
                    // procedure returns no rows.
                    lAuthenticationToken = cn.Query<AuthenticationToken>("[dbo].[usp_GetAllTokens]", null, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
                throw;
            }

            return lAuthenticationToken;
        }
    }
}
