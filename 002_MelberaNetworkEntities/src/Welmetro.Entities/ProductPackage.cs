/*
 * Quantity of one product held under an original product id.
 */
namespace Welmetro.Entities
{
    public class ProductPackage
    {
        public int OriginalProductId { get; set; }
        public int ProductId { get; set; }
        public int Quantity { get; set; }
    }
}
