/*
 * Carries a wholesale order with warehouse and store ids, gross and net amounts, total quantity,
 * status, wholesale purchase type and payment type, plus one OrderWholesaleDetail per product
 * line.
 */
using System.Collections.Generic;

namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesale
    {
        public int WarehouseId { get; set; }
        public int StoreId { get; set; }
        public double GrossAmount { get; set; }
        public double NetAmount { get; set; }
        public int Quantity { get; set; }
        public string StatusPurchase { get; set; }
        public int TypePurchaseWholesaleId { get; set; }
        public string TypePayment { get; set; }
        public List<OrderWholesaleDetail> orderWholesaleDetail { get; set; }

        /// <summary>
        /// One product line with its own quantity and subtotals; nothing here recomputes the header
        /// totals from these lines.
        /// </summary>
        public class OrderWholesaleDetail
        {
            public int ProductId { get; set; }
            public int Quantity { get; set; }
            public double SubtotalGrossAmount { get; set; }
            public double SubtotalNetAmount { get; set; }
        }
    }
}
