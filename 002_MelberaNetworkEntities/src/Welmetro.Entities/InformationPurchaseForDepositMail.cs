/*
 * Gathers purchase details for a deposit mail: buyer names and document, store, net amount,
 * payment and purchase type, receipt type and number, and creation time.
 */
using System;

namespace Welmetro.Entities
{
    public class InformationPurchaseForDepositMail
    {
        public string Names { get; set; }
        public string StoreName { get; set; }
        public double NetAmount { get; set; }
        public string TypePayment { get; set; }
        public string Document { get; set; }
        public string NameTypePurchase { get; set; }
        public string TypeDocumentReceipt { get; set; }
        public string Receipt { get; set; }
        public DateTime CreationTime { get; set; }
    }
}
