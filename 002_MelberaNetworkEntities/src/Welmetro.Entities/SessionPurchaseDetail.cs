/*
 * Holds one product line of a session purchase: product id, name and image, quantity, gross and
 * net subtotals, and subtotals for three kinds of points.
 */
namespace Welmetro.Entities
{
    public class SessionPurchaseDetail
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ImageName { get; set; }
        public int Quantity { get; set; }
        public double SubtotalGrossAmount { get; set; }
        public double SubtotalNetAmount { get; set; }
        public double SubtotalPoints { get; set; }
        public double SubtotalPointsNetwork { get; set; }
        public double SubtotalPointsWholesale { get; set; }
    }
}
