/*
 * Holds a product name and quantity, one line of a store inventory report.
 */
namespace Welmetro.Entities
{
    public class DetailStoreInventoryReport
    {
        public string ProductName { get; set; }
        public int Quantity { get; set; }
    }
}
