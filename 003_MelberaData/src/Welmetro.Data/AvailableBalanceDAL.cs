/*
 * Reads and updates per-store available balance data through three stored procedures, each call
 * opening and disposing its own connection from the default connection string. The count and list
 * methods serve an admin view and return 0 or an empty list when any exception occurs. The update
 * method rethrows, so callers see its failures.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System.Data;
using System.Data.SqlClient;

namespace Welmetro.Data
{
    public class AvailableBalanceDAL : IAvailableBalanceDAL
    {

        public int GetCountAvailableBalanceForAdmin(int storeId)
        {
            int count = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@StoreId", storeId);

                    // The procedure is expected to return one integer. FirstOrDefault gives 0 when
                    // it returns no rows, which is the same value returned after a caught
                    // exception, so a caller cannot tell the two apart.
                    count = cn.Query<int>("[dbo].[usp_GetCountAvailableBalanceForAdmin]", dp, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
            }
            return count;
        }

        public List<AvailableBalanceForAdmin> GetAvailableBalanceForAdmin(RequestAvailableBalanceForAdmin request)
        {
            List<AvailableBalanceForAdmin> lAvailableBalanceForAdmin = new List<AvailableBalanceForAdmin>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@Number", request.number);
                    dp.Add("@Size", request.size);
                    dp.Add("StoreId", request.storeId);
                    // Number, Size and the store ID are passed from the request unchanged; how
                    // they select rows is decided inside the procedure. Any exception leaves the
                    // empty list created above.
                    lAvailableBalanceForAdmin = cn.Query<AvailableBalanceForAdmin>("[dbo].[usp_GetAvailableBalanceForAdmin]", dp, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
            }

            return lAvailableBalanceForAdmin;
        }

        public void UpdateAvailableBalance(RequestUpdateAvailableBalance request)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@StoreId", request.storeId);
                    dp.Add("@Decrease", request.decrease);
                    dp.Add("@Increase", request.increase);
                    dp.Add("@LastModifierTime", request.LastModifierTime);
                    // The decrease and increase amounts for the store go to the procedure in a
                    // single call, together with the modification time supplied by the request.
                    cn.Execute("[dbo].[usp_UpdateAvailableBalance]", dp, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
    }
}
