/*
 * Same shape as the purchase-detail paging request: a purchase id plus page number and size.
 */
namespace Welmetro.Entities.Request
{
    public class RequestEditPurchaseAndDetail
    {
        public int purchaseId { get; set; }
        public int number { get; set; }
        public int size { get; set; }
    }
}
