/*
 * Records a deposit payment for a wholesale order; unlike RequestPaymentDeposit, its payment date
 * is a string.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSavePaymentDepositWholesale
    {
        public int wholesaleOrderId { get; set; }
        public string imageUrl { get; set; }
        public string bank { get; set; }
        public string operatingNumber { get; set; }
        public string paymentDate { get; set; }
    }
}
