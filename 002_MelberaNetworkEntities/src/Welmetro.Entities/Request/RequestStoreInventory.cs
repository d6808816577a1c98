/*
 * Names a product, a store and a quantity for one inventory entry.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStoreInventory
    {
        public int ProductId { get; set; }
        public int StoreId { get; set; }
        public int Quantity { get; set; }
    }
}
