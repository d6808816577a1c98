/*
 * Describes a wholesale purchase type by identifier and name, with a discount and a minimum amount
 * as doubles.
 */
namespace Welmetro.Entities
{
    public class TypePurchaseWholesaleForOrder
    {
        public int TypePurchaseWholesaleId { get; set; }
        public string NameTypePurchase { get; set; }
        public double Discount { get; set; }
        public double MinimumAmount { get; set; }
    }
}
