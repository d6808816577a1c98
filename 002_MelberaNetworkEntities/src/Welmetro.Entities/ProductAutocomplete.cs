/*
 * Product id and name pair for name lookups.
 */
namespace Welmetro.Entities
{
    public class ProductAutocomplete
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
    }
}
