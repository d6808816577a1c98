/*
 * Carries a purchase to save: user, store and purchase type, gross and net amounts, three kinds of
 * points, quantity, status, receipt and payment details, and the product lines.
 */
using System.Collections.Generic;

namespace Welmetro.Entities.Request
{
    public class RequestPurchases
    {
        public int UserId { get; set; }
        public double GrossAmount { get; set; }
        public double NetAmount { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public double PointsWholesale { get; set; }
        public int Quantity { get; set; }
        public int StoreId { get; set; }
        public string StatusPurchase { get; set; }
        public int TypePurchaseId { get; set; }
        public string Receipt { get; set; }
        public string DocumentReceipt { get; set; }
        public string TypeDocumentReceipt { get; set; }
        public string TypePayment { get; set; }
        /// <summary>
        /// Uses the same SessionPurchaseDetail type as SessionPurchase, so a cart's list of lines
        /// fits here without conversion.
        /// </summary>
        public List<SessionPurchaseDetail> purchaseDetail { get; set; }
    }
}
