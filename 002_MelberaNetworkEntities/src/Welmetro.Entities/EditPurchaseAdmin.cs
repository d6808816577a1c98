/*
 * Describes one purchase for admin editing: points, purchase type, store, payment, and purchase
 * and shipping statuses. Its product lines come in PurchaseDetailPagination, so they arrive one
 * page at a time rather than as a full list.
 */
using System;

namespace Welmetro.Entities
{
    public class EditPurchaseAdmin
    {
        public int PurchaseId { get; set; }
        public DateTime CreationTime { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public int TypePurchaseId { get; set; }
        public int StoreId { get; set; }
        public string TypePayment { get; set; }
        public string StatusPurchase { get; set; }
        public string ShippingStatus { get; set; }
        public double PointsWholesale { get; set; }
        public GetPurchaseDetailForAdminPagination PurchaseDetailPagination { get; set; }
    }
}
