/*
 * Full wholesale order record: warehouse and store ids, gross and net amounts, quantity, purchase
 * and shipping status, purchase type, payment type and date, and audit fields.
 */
using System;
using System.Text.Json.Serialization;

namespace Welmetro.Entities
{
    public class OrderWholesale
    {
        public int WholesaleOrderId { get; set; }

        public int WarehouseId { get; set; }

        public int StoreId { get; set; }

        public double GrossAmount { get; set; }

        public double NetAmount { get; set; }

        public int Quantity { get; set; }

        public string StatusPurchase { get; set; }

        public string ShippingStatus { get; set; }

        public int TypePurchaseWholesaleId { get; set; }

        public string TypePayment { get; set; }

        /// <summary>
        /// Nullable, unlike the audit times, so an order with no payment yet can hold null.
        /// </summary>
        public DateTime? PaymentDate { get; set; }

        public DateTime CreationTime { get; set; }

        public DateTime LastModifierTime { get; set; }

        public int CreationUser { get; set; }

        public int LastModifierUser { get; set; }
    }
}
