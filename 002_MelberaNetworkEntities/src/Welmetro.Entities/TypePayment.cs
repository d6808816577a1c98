/*
 * Pairs a payment type identifier with its display name.
 */
namespace Welmetro.Entities
{
    public class TypePayment
    {
        public int TypePaymentId { get; set; }
        public string NameTypePayment { get; set; }
    }
}
