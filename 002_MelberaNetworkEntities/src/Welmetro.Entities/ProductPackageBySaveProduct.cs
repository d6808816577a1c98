/*
 * Product id, quantity and name for one package line sent with a product save.
 */
namespace Welmetro.Entities
{
    public class ProductPackageBySaveProduct
    {
        public int productId { get; set; }
        public int quantity { get; set; }
        public string productName { get; set; }
    }
}
