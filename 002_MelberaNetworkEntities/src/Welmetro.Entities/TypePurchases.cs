namespace Welmetro.Entities
{
    /// <summary>
    /// Describes a purchase type with a subtype identifier, plus points, price and discount values
    /// held as doubles.
    /// </summary>
    public class TypePurchases
    {
        public int TypePurchaseId { get; set; }
        public string NameTypePurchase { get; set; }
        public int SubTypePurchaseId { get; set; }
        public double PointsToPurchase { get; set; }
        public double PriceToPurchase { get; set; }
        public double Discount { get; set; }
    }
}
