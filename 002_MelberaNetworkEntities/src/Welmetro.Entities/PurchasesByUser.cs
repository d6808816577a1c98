/*
 * Purchase row for listing by user: net amount, real and promotion points, store name, status,
 * purchase type name, receipt data, payment type, image URL and creation time.
 */
using System;

namespace Welmetro.Entities
{
    public class PurchasesByUser
    {
        public int PurchaseId { get; set; }
        public double NetAmount { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public string StoreName { get; set; }
        public string StatusPurchase { get; set; }
        public string TypePurchase { get; set; }
        public string Receipt { get; set; }
        public string TypeDocumentReceipt { get; set; }
        public string TypePayment { get; set; }
        public string ImageUrl { get; set; }

        public DateTime CreationTime { get; set; }
    }
}
