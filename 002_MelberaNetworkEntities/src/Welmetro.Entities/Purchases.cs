/*
 * Full purchase record: user and store, gross and net amounts, real, promotion and wholesale
 * points, quantity, statuses, purchase type, receipt data, payment type and audit fields.
 */
using System;

namespace Welmetro.Entities
{
    public class Purchases
    {
        public int PurchaseId { get; set; }
        public int UserId { get; set; }
        public double GrossAmount { get; set; }
        public double NetAmount { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public double PointsWholesale { get; set; }
        public int Quantity { get; set; }
        public int StoreId { get; set; }
        public string StatusPurchase { get; set; }
        public string ShippingStatus { get; set; }
        /// <summary>
        /// A numeric type id here, while listing rows such as PurchasesForAdmin carry a type name
        /// string instead.
        /// </summary>
        public int TypePurchaseId { get; set; }
        public string Receipt { get; set; }
        public string DocumentReceipt { get; set; }
        public string TypeDocumentReceipt { get; set; }
        public string TypePayment { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int CreationUser { get; set; }
        public int LastModifierUser { get; set; }
    }
}
