/*
 * Reads purchase-type data through three stored procedures: a list filtered by user id, an
 * unfiltered list for editing purchases, and a bare list of integers. Every method opens its own
 * connection, catches any exception and returns the empty list it started with. An empty result
 * can therefore mean either no rows or a failed call.
 */
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Dapper;
using System.Data;
using System.Data.SqlClient;

namespace Welmetro.Data
{
    public class TypePurchaseDAL : ITypePurchaseDAL
    {
        public List<TypePurchases> GetTypePurchases(int userId)
        {
            List<TypePurchases> typePurchases = new List<TypePurchases>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@UserId", userId);
                typePurchases = connection.Query<TypePurchases>("[dbo].[usp_GetTypePurchase]", parameters, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return typePurchases;
        }

         public List<TypePurchases> GetTypePurchasesForEditPurchase()
        {
            List<TypePurchases> typePurchases = new List<TypePurchases>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                typePurchases = connection.Query<TypePurchases>("[dbo].[usp_GetTypePurchaseForEditPurchase]", commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return typePurchases;
        }

        /// <summary>
        /// Query&lt;int&gt; has Dapper map the first column of each row to an int. What those
        /// integers identify is defined by the procedure, not here.
        /// </summary>
        public List<int> GetTypePurchaseAfiliation()
        {
            List<int> typePurchases = new List<int>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                typePurchases = connection.Query<int>("[dbo].[usp_GetTypePurchaseAfiliation]", commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return typePurchases;
        }
    }
}
