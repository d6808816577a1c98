/*
 * Wraps each wholesale-order operation in a single SQL Server stored procedure call through
 * Dapper. The operations are saving an order and its detail lines, paged lists with matching
 * counts (a store's history, an admin view, one order's lines), deletion, approval, recording a
 * payment deposit and approving shipping. The methods share no state: each opens its own
 * connection from AppSettings.DefaultConnection, binds named parameters and disposes the
 * connection when its using block ends. Ordering between calls is left to callers. Detail lines
 * reference an order through WholesaleOrderId, and each list method has a count partner that takes
 * the same filters without @Number and @Size. Date filters arrive as dd/MM/yyyy strings and are
 * parsed before the call.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Welmetro.Data
{
    /// <summary>
    /// Has no fields; every member builds a fresh connection and parameter set on each call.
    /// </summary>
    public class OrderWholesaleDAL : IOrderWholesaleDAL
    {
        #region Save
        /// <summary>
        /// Inserts the order header through usp_SaveWholesaleOrder and returns the first column of
        /// the first row the procedure selects, or 0 when it selects no row. Every OrderWholesale
        /// value below is passed as given, audit times and users included, so the caller must fill
        /// them in beforehand.
        /// </summary>
        public int SaveWholesaleOrder(OrderWholesale orderWholesale)
        {
            int Id = 0;
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@WarehouseId", orderWholesale.WarehouseId);
                    paramt.Add("@StoreId", orderWholesale.StoreId);
                    paramt.Add("@GrossAmount", orderWholesale.GrossAmount);
                    paramt.Add("@NetAmount", orderWholesale.NetAmount);
                    paramt.Add("@Quantity", orderWholesale.Quantity);
                    paramt.Add("@StatusPurchase", orderWholesale.StatusPurchase);
                    paramt.Add("@ShippingStatus", orderWholesale.ShippingStatus);
                    paramt.Add("@TypePurchaseWholesaleId", orderWholesale.TypePurchaseWholesaleId);
                    paramt.Add("@TypePayment", orderWholesale.TypePayment);
                    paramt.Add("@PaymentDate", orderWholesale.PaymentDate);
                    paramt.Add("@CreationTime", orderWholesale.CreationTime);
                    paramt.Add("@LastModifierTime", orderWholesale.LastModifierTime);
                    paramt.Add("@CreationUser", orderWholesale.CreationUser);
                    paramt.Add("@LastModifierUser", orderWholesale.LastModifierUser);
                    // Query is used rather than Execute because the value comes back as a result
                    // set. A commandTimeout of 0 removes the ADO.NET time limit, so the call waits
                    // as long as the server takes.
                    Id = dbConexion.Query<Int32>(
                       sql: "[dbo].[usp_SaveWholesaleOrder]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the exception with its original stack trace; the catch
                // adds nothing else.
                throw;
            }
            return Id;
        }
        /// <summary>
        /// Inserts one detail line. The order link comes from
        /// orderWholesaleDetail.WholesaleOrderId, which this method passes as it is and never sets.
        /// The warehouse comes from the separate WarehouseId argument, not from the detail object.
        /// </summary>
        public void SaveWholesaleOrderDetail(OrderWholesaleDetail orderWholesaleDetail, int WarehouseId)
        {
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@WholesaleOrderId", orderWholesaleDetail.WholesaleOrderId);
                    paramt.Add("@WarehouseId", WarehouseId);
                    paramt.Add("@ProductId", orderWholesaleDetail.ProductId);
                    paramt.Add("@Quantity", orderWholesaleDetail.Quantity);
                    paramt.Add("@SubtotalGrossAmount", orderWholesaleDetail.SubtotalGrossAmount);
                    paramt.Add("@SubtotalNetAmount", orderWholesaleDetail.SubtotalNetAmount);

                    // Execute only runs the procedure and discards any rows it might return.
                    dbConexion.Execute(
                       sql: "[dbo].[usp_SaveWholesaleOrderDetail]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion Save

        #region WholesaleOrderHistorical
        /// <summary>
        /// Counts a store's orders in a date range. It uses the same store and date parameters as
        /// GetWholesaleOrderHistorical but without paging, so its total can accompany the pages
        /// that method returns.
        /// </summary>
        public int CountWholesaleOrderHistorical(RequestOrderWholesaleByStore request)
        {
            int Result = 0;
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@StoreId", request.storeId);
                    // ParseExact with dd/MM/yyyy and the invariant culture reads "05/03/2024" as 5
                    // March 2024 whatever the server culture, with a time of 00:00. A string in
                    // another layout throws FormatException, which the catch rethrows.
                    paramt.Add("@StartDate", DateTime.ParseExact(request.startDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    paramt.Add("@EndDate", DateTime.ParseExact(request.endDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    // FirstOrDefault yields 0 if the procedure returns no row.
                    Result = dbConexion.Query<Int32>(
                       sql: "[dbo].[usp_GetCountWholesaleOrderHistorical]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return Result;
        }
        public List<OrderWholesaleHistorical> GetWholesaleOrderHistorical(RequestOrderWholesaleByStore request)
        {
            // Starts as an empty list and is replaced by the query result.
            List<OrderWholesaleHistorical> Result = new List<OrderWholesaleHistorical>();
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@Number", request.number);
                    paramt.Add("@Size", request.size);
                    paramt.Add("@StoreId", request.storeId);
                    paramt.Add("@StartDate", DateTime.ParseExact(request.startDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    paramt.Add("@EndDate", DateTime.ParseExact(request.endDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    Result = dbConexion.Query<OrderWholesaleHistorical>(
                       sql: "[dbo].[usp_GetWholesaleOrderHistorical]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return Result;
        }
        #endregion WholesaleOrderHistorical

        #region WholesaleOrderForAdmin
        /// <summary>
        /// The admin count filters by store name instead of store id, over the same date range that
        /// GetWholesaleOrderForAdmin receives.
        /// </summary>
        public int GetCountWholesaleOrderForAdmin(RequestOrderWholesaleByAdmin request)
        {
            int Result = 0;
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@StoreName", request.storeName);
                    paramt.Add("@StartDate", DateTime.ParseExact(request.startDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    paramt.Add("@EndDate", DateTime.ParseExact(request.endDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    Result = dbConexion.Query<Int32>(
                       sql: "[dbo].[usp_GetCountWholesaleOrderForAdmin]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return Result;
        }
        /// <summary>
        /// Returns a page of orders across stores for the admin view, matched by store name and
        /// date range. The list starts empty and is replaced by the query result.
        /// </summary>
        public List<OrderWholesaleForAdmin> GetWholesaleOrderForAdmin(RequestOrderWholesaleByAdmin request)
        {
            List<OrderWholesaleForAdmin> Result = new List<OrderWholesaleForAdmin>();
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@Number", request.number);
                    paramt.Add("@Size", request.size);
                    paramt.Add("@StoreName", request.storeName);
                    paramt.Add("@StartDate", DateTime.ParseExact(request.startDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    paramt.Add("@EndDate", DateTime.ParseExact(request.endDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    Result = dbConexion.Query<OrderWholesaleForAdmin>(
                       sql: "[dbo].[usp_GetWholesaleOrderForAdmin]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return Result;
        }
        #endregion WholesaleOrderForAdmin

        #region DetailWholesaleOrder
        /// <summary>
        /// Counts the detail lines of one order, keyed only by wholesaleOrderId. It is the total
        /// for paging GetDetailWholesaleOrder.
        /// </summary>
        public int GetCountDetailWholesaleOrder(RequestOrderWholesaleDetailByOrderWholesaleId request)
        {
            int Result = 0;
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@WholesaleOrderId", request.wholesaleOrderId);
                    Result = dbConexion.Query<Int32>(
                       sql: "[dbo].[usp_GetCountDetailWholesaleOrder]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return Result;
        }
        public List<OrderWholesaleDetailByWholesaleOrderId> GetDetailWholesaleOrder(RequestOrderWholesaleDetailByOrderWholesaleId request)
        {
            List<OrderWholesaleDetailByWholesaleOrderId> Result = new List<OrderWholesaleDetailByWholesaleOrderId>();
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@Number", request.number);
                    paramt.Add("@Size", request.size);
                    paramt.Add("@WholesaleOrderId", request.wholesaleOrderId);
                    Result = dbConexion.Query<OrderWholesaleDetailByWholesaleOrderId>(
                       sql: "[dbo].[usp_GetDetailWholesaleOrder]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return Result;
        }
        #endregion DetailWholesaleOrder

        #region DeleteOrderWholesale
        /// <summary>
        /// Deletes an order by id through usp_DeleteOrderWholesale. Any effect on its detail lines
        /// or deposits is decided inside the procedure. The affected-row count from Execute is
        /// dropped, so the caller is not told whether the order existed.
        /// </summary>
        public void DeleteOrderWholesale(RequestOrderWholesaleId request)
        {
            try
            {
                using (var dbCSetting = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@WholesaleOrderId", request.wholesaleOrderId);
                    dbCSetting.Execute(
                        sql: "[dbo].[usp_DeleteOrderWholesale]",
                        param: paramt,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion DeleteOrderWholesale

        #region Approve
        /// <summary>
        /// Approves an order by id; like the other void methods, it ignores the affected-row count
        /// that Execute returns.
        /// </summary>
        public void ApproveOrderWholesale(RequestOrderWholesaleId request)
        {
            try
            {
                using (var dbCSetting = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@WholesaleOrderId", request.wholesaleOrderId);
                    dbCSetting.Execute(
                        sql: "[dbo].[usp_ApproveOrderWholesale]",
                        param: paramt,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Stores a payment deposit against an order. The image URL, bank, operating number,
        /// payment date and audit fields are passed exactly as the request holds them, with no
        /// checks here.
        /// </summary>
        public void SavePaymentDepositWholesale(PaymentDepositoWholesale request)
        {
            try
            {
                using (var dbCSetting = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@WholesaleOrderId", request.wholesaleOrderId);
                    paramt.Add("@ImageUrl", request.imageUrl);
                    paramt.Add("@Bank", request.bank);
                    paramt.Add("@OperatingNumber", request.operatingNumber);
                    paramt.Add("@PaymentDate", request.paymentDate);
                    paramt.Add("@CreationTime", request.creationTime);
                    paramt.Add("@LastModifierTime", request.lastModifierTime);
                    paramt.Add("@CreationUser", request.creationUser);
                    paramt.Add("@LastModifierUser", request.lastModifierUser);
                    dbCSetting.Execute(
                        sql: "[dbo].[usp_SavePaymentDepositWholesale]",
                        param: paramt,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Marks an order's shipping as approved. This is a separate call from
        /// ApproveOrderWholesale, so approving the order and approving its shipping are two
        /// distinct steps.
        /// </summary>
        public void ApproveShippingStatus(RequestOrderWholesaleId request)
        {
            try
            {
                using (var dbCSetting = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@WholesaleOrderId", request.wholesaleOrderId);
                    dbCSetting.Execute(
                        sql: "[dbo].[usp_ApproveShippingStatus]",
                        param: paramt,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion Approve
    }
}
