/*
 * Describes one purchase made through a wholesale store: buyer id and names, net amount, purchase
 * type name, payment type, purchase and shipping status and creation time. Real and promotion
 * points are kept as two figures, not one total.
 */
using System;

namespace Welmetro.Entities
{
    public class PurchasesByWholesale
    {
        public int PurchaseId { get; set; }
        public int UserId { get; set; }
        public string Names { get; set; }
        public string LastName { get; set; }
        public double NetAmount { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public string NameTypePurchase { get; set; }
        public string TypePayment { get; set; }
        public string StatusPurchase { get; set; }
        public string ShippingStatus { get; set; }
        public DateTime CreationTime { get; set; }
    }
}
