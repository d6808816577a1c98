/*
 * Pages through the detail lines of one purchase, given by purchase id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDetailPurchasesByPurchase
    {
        public int purchaseId { get; set; }
        public int number { get; set; }
        public int size { get; set; }
    }
}
