/*
 * Holds the same identifier and name fields as TypePayment, in a separate class.
 */
namespace Welmetro.Entities
{
    public class TypePaymentForEditPurchase
    {
        public int TypePaymentId { get; set; }
        public string NameTypePayment { get; set; }
    }
}
