/*
 * Combines purchase-level fields (buyer, store, net amount, statuses, time) with the fields of a
 * single product line. A purchase with several products therefore needs one instance per product.
 */
using System;

namespace Welmetro.Entities
{
    public class DetailPurchasesForReport
    {
        public int PurchaseId { get; set; }
        public int UserId { get; set; }
        public string Names { get; set; }
        public string StoreName { get; set; }
        public double NetAmount { get; set; }
        public string StatusPurchase { get; set; }
        public DateTime CreationTime { get; set; }
        public string ShippingStatus { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public double SubtotalNetAmount { get; set; }
        public double SubtotalPoints { get; set; }
        public int ProductId { get; set; }
    }
}
