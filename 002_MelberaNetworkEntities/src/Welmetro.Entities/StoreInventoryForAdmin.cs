/*
 * Carries a store's identifier and name with a single integer quantity.
 */
namespace Welmetro.Entities
{
    public class StoreInventoryForAdmin
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public int Quantity { get; set; }
    }
}
