/*
 * One product line of a purchase, with its net amount and point subtotals, quantity, product name
 * and image name.
 */
namespace Welmetro.Entities
{
    public class DetailPurchaseByPurchase
    {
        public double SubtotalNetAmount { get; set; }
        public double SubtotalPointsNetwork { get; set; }
        public double SubtotalPoints { get; set; }
        public int Quantity { get; set; }
        public string ImageName { get; set; }
        public string ProductName { get; set; }
    }
}
