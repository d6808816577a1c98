/*
 * Loads payment-type lists from two parameterless stored procedures, one for general use and one
 * for editing a purchase. Each call opens and disposes its own connection and returns a new list.
 * On any exception the list stays empty and no error reaches the caller.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System.Data;
using System.Data.SqlClient;

namespace Welmetro.Data
{
    public class TypePaymentDAL : ITypePaymentDAL
    {
        public List<TypePayment> GetTypePayments()
        {
            List<TypePayment> typePayments = new List<TypePayment>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                typePayments = connection.Query<TypePayment>("[dbo].[uspGetTypeOfPayment]", commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return typePayments;
        }

         /// <summary>
         /// Follows the same pattern as GetTypePayments but calls a different procedure, so the two
         /// lists can differ in content.
         /// </summary>
         public List<TypePayment> GetTypePaymentsForEditPurchase()
        {
            List<TypePayment> typePayments = new List<TypePayment>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                typePayments = connection.Query<TypePayment>("[dbo].[usp_GetTypeOfPaymentForEditPurchase]", commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return typePayments;
        }


    }
}
