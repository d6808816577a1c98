/*
 * Holds only a purchase type's identifier and name.
 */
namespace Welmetro.Entities
{
    public class TypePurchasesForEditPurchase
    {
        public int TypePurchaseId { get; set; }
        public string NameTypePurchase { get; set; }
    }
}
