/*
 * Names the purchase to delete by its id, with no other fields.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDeletePurchase
    {
        public int purchaseId { get; set; }
    }
}
