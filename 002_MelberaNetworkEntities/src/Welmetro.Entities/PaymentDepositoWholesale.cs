/*
 * Deposit proof for a wholesale order with the same fields as the purchase deposit, named in lower
 * camel case: image URL, bank, operation number, payment date and audit fields.
 */
namespace Welmetro.Entities
{
    public class PaymentDepositoWholesale
    {
        public int wholesaleOrderId { get; set; }
        public string imageUrl { get; set; }
        public string bank { get; set; }
        public string operatingNumber { get; set; }
        public DateTime paymentDate { get; set; }
        public DateTime creationTime { get; set; }
        public DateTime lastModifierTime { get; set; }
        public int creationUser { get; set; }
        public int lastModifierUser { get; set; }
    }
}
