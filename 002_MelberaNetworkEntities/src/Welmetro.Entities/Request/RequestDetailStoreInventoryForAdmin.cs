/*
 * Pages a store's inventory detail for admins, filtered by store id and product name text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDetailStoreInventoryForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public int storeId { get; set; }
        public string productName { get; set; }
    }
}
