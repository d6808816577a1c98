/*
 * Holds a product's quantity in a store and a free-stock flag.
 */
namespace Welmetro.Entities
{
    public class StockForProductAndStore
    {
        public int Quantity { get; set; }
        public bool FreeStock { get; set; }
    }
}
