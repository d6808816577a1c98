/*
 * Describes one product line of a purchase for admins, keeping SubtotalPoints and
 * SubtotalPointsNetwork as two separate point subtotals.
 */
namespace Welmetro.Entities
{
    public class PurchaseDetailAdmin
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public double SubtotalNetAmount { get; set; }
        public double SubtotalPoints { get; set; }
        public double SubtotalPointsNetwork { get; set; }
    }
}
