/*
 * Pairs a client discount and a ProductStore with a message about warehouse stock.
 */
namespace Welmetro.Entities
{
    public class CalulatedStockWarehouse
    {
        public double discountClient { get; set; }
        public ProductStore productStore { get; set; }
        public string Message { get; set; }
    }
}
