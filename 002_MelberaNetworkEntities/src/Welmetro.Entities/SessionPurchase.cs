/*
 * Holds the purchase being built in a session: user, store, purchase type, total quantity, gross
 * and net amounts, three point totals and the product lines.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class SessionPurchase
    {
        public int UserId { get; set; }
        public int StoreId { get; set; }
        public int TypePurchaseId { get; set; }
        public int Quantity { get; set; }
        public double GrossAmount { get; set; }
        public double NetAmount { get; set; }
        public double RealPoints { get; set; }
        public double PointsWholesale { get; set; }
        public double PromotionPoints { get; set; }
        /// <summary>
        /// Nothing in this class ties the totals above to the sums of these lines.
        /// </summary>
        public List<SessionPurchaseDetail> purchaseDetail { get; set; }
    }
}
