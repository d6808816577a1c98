/*
 * Describes one product line of a store's inventory for admins, with its quantity and a FreeStock
 * flag.
 */
namespace Welmetro.Entities
{
    public class DetailStoreInventoryAdmin
    {
        public int StoreInventoryId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public bool FreeStock { get; set; }
    }
}
