/*
 * Carries a product id, quantity and process string together with the caller's SessionPurchase
 * cart state.
 */
namespace Welmetro.Entities.Request
{
    public class RequestAddProductCart
    {
        public int productId { get; set; }
        public int quantity { get; set; }
        public string process { get; set; }
        public SessionPurchase sessionPurchase { get; set; }
    }
}
