/*
 * Wraps the id of one purchase.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchaseId
    {
        public int purchaseId { get; set; }
    }
}
