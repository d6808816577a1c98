/*
 * Links a product id and a quantity to an original product id.
 */
namespace Welmetro.Entities
{
    public class OriginalProducts
    {
        public int OriginalProductId { get; set; }

        public int ProductId { get; set; }

        public int Quantity { get; set; }
    }
}
