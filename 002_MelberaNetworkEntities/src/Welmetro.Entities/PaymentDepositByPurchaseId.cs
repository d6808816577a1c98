/*
 * Deposit proof for a purchase: image URL, bank, operation number and payment date, plus creation
 * and last modification time and user.
 */
namespace Welmetro.Entities
{
    public class PaymentDepositByPurchaseId
    {
        public int PurchaseId { get; set; }
        public string ImageUrl { get; set; }
        public string Bank { get; set; }
        public string OperatingNumber { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int CreationUser { get; set; }
        public int LastModifierUser { get; set; }
    }
}
