/*
 * Reads and changes store stock through SQL Server stored procedures, one procedure per method,
 * with each call opening its own connection from AppSettings.DefaultConnection and disposing it
 * when the try block ends. Dapper's DynamicParameters binds parameters by name, so the names must
 * match the procedures' parameter names, but the order they are added in does not matter. Read
 * methods catch every exception and return their starting value instead: an empty list, 0, or a
 * fresh StockForProductAndStore. Only the three write methods, for stock updates, discounts and
 * period backups, rethrow, so database failures reach callers only from those.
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
    public class StoreInventoryDAL : IStoreInventoryDAL
    {
        /// <summary>
        /// Returns the first row the procedure yields for the product and store pair. If the query
        /// runs but yields no rows, FirstOrDefault replaces the preallocated instance with null, so
        /// the caller gets the empty instance only when an exception is thrown.
        /// </summary>
        public StockForProductAndStore GetStockForProductAndStore(int productId, int storeId)
        {
            StockForProductAndStore storeInventory = new StockForProductAndStore();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@ProductId", productId);
                parameters.Add("@StoreId", storeId);

                storeInventory = connection.Query<StockForProductAndStore>("[dbo].[usp_GetStockForProductAndStore]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }

            return storeInventory;
        }

        /// <summary>
        /// Counts rows for the store-name filter. An empty result set and an exception both give 0,
        /// so a 0 can mean either one.
        /// </summary>
        public int CountStoreInventoryForAdmin( RequestStoreInventoryForAdmin requestStoreInventory)
        {
            int count = 0;

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@StoreName", requestStoreInventory.storeName);
                count = connection.Query<int>("[dbo].[usp_GetCountStoreInventoryAdministrator]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }

            return count;
        }

        public List<StoreInventoryForAdmin> GetStoreInventoryForAdmin(RequestStoreInventoryForAdmin requestStoreInventory)
        {
            List<StoreInventoryForAdmin> inventoryForAdmins = new List<StoreInventoryForAdmin>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@Number", requestStoreInventory.number);
                parameters.Add("@Size", requestStoreInventory.size);
                parameters.Add("@StoreName", requestStoreInventory.storeName);
                inventoryForAdmins = connection.Query<StoreInventoryForAdmin>("[dbo].[usp_GetStoreInventoryAdministrator]", parameters, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return inventoryForAdmins;
        }

        public int CountDetailStoreInventoryForAdmin( RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            int count = 0;

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@StoreId", requestDetailStoreInventory.storeId);
                parameters.Add("@ProductName", requestDetailStoreInventory.productName);
                count = connection.Query<int>("[dbo].[usp_GetCountDetailStoreInventoryAdministrator]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }

            return count;
        }

        /// <summary>
        /// Returns a new empty list on any exception, so an empty list does not show whether the
        /// procedure ran.
        /// </summary>
        public List<DetailStoreInventoryAdmin> GetDetailStoreInventoryForAdmin(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            List<DetailStoreInventoryAdmin> detailStoreInventories = new List<DetailStoreInventoryAdmin>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@Number", requestDetailStoreInventory.number);
                parameters.Add("@Size", requestDetailStoreInventory.size);
                parameters.Add("@StoreId", requestDetailStoreInventory.storeId);
                parameters.Add("@ProductName", requestDetailStoreInventory.productName);
                detailStoreInventories = connection.Query<DetailStoreInventoryAdmin>("[dbo].[usp_GetDetailStoreInventoryAdministrator]", parameters, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return detailStoreInventories;
        }

        /// <summary>
        /// Takes the same inputs and follows the same 0-on-failure rule as
        /// CountDetailStoreInventoryForAdmin, but calls a separate by-store-id procedure whose list
        /// counterpart is GetDetailStoreInventoryByStoreId.
        /// </summary>
        public int CountDetailStoreInventoryByStoreId(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            int count = 0;

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@StoreId", requestDetailStoreInventory.storeId);
                parameters.Add("@ProductName", requestDetailStoreInventory.productName);
                count = connection.Query<int>("[dbo].[usp_GetCountDetailStoreInventoryByStoreId]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }

            return count;
        }

        /// <summary>
        /// Sends the same four values as GetDetailStoreInventoryForAdmin to the by-store-id
        /// procedure, and also returns an empty list on failure.
        /// </summary>
        public List<DetailStoreInventoryAdmin> GetDetailStoreInventoryByStoreId(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory)
        {
            List<DetailStoreInventoryAdmin> detailStoreInventories = new List<DetailStoreInventoryAdmin>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@Number", requestDetailStoreInventory.number);
                parameters.Add("@Size", requestDetailStoreInventory.size);
                parameters.Add("@StoreId", requestDetailStoreInventory.storeId);
                parameters.Add("@ProductName", requestDetailStoreInventory.productName);
                detailStoreInventories = connection.Query<DetailStoreInventoryAdmin>("[dbo].[usp_GetDetailStoreInventoryByStoreId]", parameters, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return detailStoreInventories;
        }

        /// <summary>
        /// Sends the decrease, increase and free-stock values for one StoreInventoryId and returns
        /// the first integer the procedure selects, or 0 if it selects nothing. How the three
        /// amounts combine is decided inside the procedure.
        /// </summary>
        public int UpdateStockForAdmin(RequestUpdateStockForAdmin requestUpdateStock)
        {
            int result = 0;

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@Decrease", requestUpdateStock.decrease);
                parameters.Add("@Increase", requestUpdateStock.increase);
                parameters.Add("@FreeStock", requestUpdateStock.freeStock);
                parameters.Add("@StoreInventoryId", requestUpdateStock.storeInventoryId);
                result = connection.Query<int>("[dbo].[usp_UpdateStockForAdmin]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace, so a failed update reaches the
                // caller instead of returning 0 as the read methods do.
                throw;
            }

            return result;
        }

     

        public List<DetailStoreInventoryReport> GetDetailStoreInventoryForReport(RequestDetailStoreInventoryForReport inventoryForReport)
        {
            List<DetailStoreInventoryReport> report = new List<DetailStoreInventoryReport>();

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@StoreId", inventoryForReport.storeId);
                report = connection.Query<DetailStoreInventoryReport>("[dbo].[usp_GetDetailStoreInventoryForReport]", parameters, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

            }

            return report;
        }


        /// <summary>
        /// Execute's affected-row count is discarded, so the method signals success only by
        /// returning without an exception.
        /// </summary>
        public void StockDiscount(int productId, int storeId, int quantity)
        {

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                // Binding is by name, so adding @Quantity before @StoreId has no effect, even
                // though the signature lists storeId before quantity.
                parameters.Add("@ProductId", productId);
                parameters.Add("@Quantity", quantity);
                parameters.Add("@StoreId", storeId);

                connection.Execute("[dbo].[usp_StockDiscount]",
                                      parameters,
                                      commandType: CommandType.StoredProcedure);
            } catch (Exception ex) 
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the backup procedure for one commission period. Nothing is returned, and any
        /// database error propagates to the caller.
        /// </summary>
        public void GenerateBackupStockForPeriodCommission(int commissionPeriodId)
        {

            try
            {
                using SqlConnection connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@CommissionPeriodId", commissionPeriodId);

                connection.Execute("[dbo].[usp_GenerateBackupStockForPeriodCommission]",
                                      parameters,
                                      commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }



    }
}
