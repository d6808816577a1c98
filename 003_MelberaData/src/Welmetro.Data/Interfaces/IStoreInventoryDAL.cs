/*
 * Contract for store stock: stock for one product in one store, administrator inventory listings
 * at summary and detail level with counts, stock updates, reports, and period backups.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IStoreInventoryDAL
    {
        StockForProductAndStore GetStockForProductAndStore(int productId, int storeId);
        int CountStoreInventoryForAdmin(RequestStoreInventoryForAdmin requestStoreInventory);
        List<StoreInventoryForAdmin> GetStoreInventoryForAdmin(RequestStoreInventoryForAdmin requestStoreInventory);
        int CountDetailStoreInventoryForAdmin(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory);
        List<DetailStoreInventoryAdmin> GetDetailStoreInventoryForAdmin(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory);
        /// <summary>
        /// The by-store pair reuses the administrator detail request type and returns the same
        /// DetailStoreInventoryAdmin rows.
        /// </summary>
        int CountDetailStoreInventoryByStoreId(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory);
        List<DetailStoreInventoryAdmin> GetDetailStoreInventoryByStoreId(RequestDetailStoreInventoryForAdmin requestDetailStoreInventory);
        /// <summary>
        /// The stock update returns an int, unlike the void backup operation.
        /// </summary>
        int UpdateStockForAdmin(RequestUpdateStockForAdmin requestUpdateStock);
        List<DetailStoreInventoryReport> GetDetailStoreInventoryForReport(RequestDetailStoreInventoryForReport inventoryForReport);
        /// <summary>
        /// Takes a commission period id, which ties the stock backup to that period.
        /// </summary>
        void GenerateBackupStockForPeriodCommission(int commissionPeriodId);
    }
}
