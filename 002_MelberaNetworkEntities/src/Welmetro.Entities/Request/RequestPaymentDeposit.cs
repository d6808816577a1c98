/*
 * Records a deposit payment for a purchase: image URL, bank, operating number and the payment date
 * as a DateTime.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestPaymentDeposit
    {
        public int PurchaseId { get; set; }
        public string ImageUrl { get; set; }
        public string Bank { get; set; }
        public string OperatingNumber { get; set; }
        public DateTime PaymentDate { get; set; }
    }
}
