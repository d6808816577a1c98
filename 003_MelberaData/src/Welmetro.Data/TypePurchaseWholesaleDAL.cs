/*
 * Reads wholesale purchase types and the rules for one chosen wholesale type from two stored
 * procedures. The list method catches errors and returns an empty list, while the rules lookup
 * rethrows them. Callers therefore see database failures only from the rules lookup.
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
    public class TypePurchaseWholesaleDAL : ITypePurchaseWholesaleDAL
    {
        public List<TypePurchaseWithRules> GetTypePurchaseWholesaleForOrder()
        {
            List<TypePurchaseWithRules> typePurchases = new List<TypePurchaseWithRules>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                typePurchases = connection.Query<TypePurchaseWithRules>("[dbo].[usp_GetTypePurchaseWholesaleForOrder]", commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }


            return typePurchases;
        }


        /// <summary>
        /// Returns the first rules row for the request's TypePurchaseWholesaleId. When the
        /// procedure returns no rows, FirstOrDefault yields null, and errors rethrow, so the
        /// preallocated RulesWholesaleOrder is never returned.
        /// </summary>
        public RulesWholesaleOrder GetRulesForWholesaleOrder(RequestGetRulesForTypePurchase request)
        {
            RulesWholesaleOrder rules = new RulesWholesaleOrder();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@TypePurchaseWholesaleId", request.TypePurchaseWholesaleId);

                rules = connection.Query<RulesWholesaleOrder>("[dbo].[usp_GetRulesForWholesaleOrder]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw;
            }


            return rules;
        }
    }
}
