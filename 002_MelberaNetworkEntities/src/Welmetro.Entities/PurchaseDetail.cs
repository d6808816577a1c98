/*
 * One product line of a purchase, with its quantity and subtotals for points, network points,
 * gross and net amount, and wholesale points.
 */
namespace Welmetro.Entities
{
    public class PurchaseDetail
    {
        public int PurchaseDetailId { get; set; }
        public int PurchaseId { get; set; }
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public double SubtotalPoints { get; set; }
        public double SubtotalPointsNetwork { get; set; }
        public double SubtotalGrossAmount { get; set; }
        public double SubtotalNetAmount { get; set; }
        public double SubtotalPointsWholesale { get; set; }
    }
}
