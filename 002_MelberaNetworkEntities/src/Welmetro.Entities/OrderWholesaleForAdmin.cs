/*
 * Admin row for a wholesale order that exposes its creation and payment moments only as formatted
 * strings. The raw DateTime values are excluded from JSON. Four derived properties split each
 * value into a dd/MM/yyyy date and an HH:mm:ss time, and they return an empty string for an unset
 * value. Their setters discard input, so these strings can only come from the getters.
 */
using System;
using System.Text.Json.Serialization;

namespace Welmetro.Entities
{
    public class OrderWholesaleForAdmin
    {
        public int WholesaleOrderId { get; set; }
        public string StoreName { get; set; }
        public double GrossAmount { get; set; }
        public double NetAmount { get; set; }
        public int Quantity { get; set; }
        public string StatusPurchase { get; set; }
        public string NameTypePurchase { get; set; }
        public string ShippingStatus { get; set; }
        public string TypePayment { get; set; }
        /// <summary>
        /// An unset CreationTime (DateTime.MinValue) formats as 01/01/0001 and comes back as an
        /// empty string.
        /// </summary>
        public string RegistrationDateOrder
        {
            get
            {
                if (CreationTime.ToString("dd/MM/yyyy") == "01/01/0001")
                {
                    return "";
                }
                return CreationTime.ToString("dd/MM/yyyy");
            }
            // Empty so a deserializer can assign the property without error; the value is dropped
            // and the getter recomputes it.
            set { }
        }
        public string RegistrationTimeOrder
        {
            get
            {
                // A time of exactly midnight also yields an empty string, so 14:05:09 prints as is
                // but 00:00:00 is blank.
                if (CreationTime.ToString("HH:mm:ss") == "00:00:00")
                {
                    return "";
                }
                return CreationTime.ToString("HH:mm:ss");
            }
            set { }
        }
        public string PaymentDateOrder
        {
            get
            {
                if (PaymentDate.ToString("dd/MM/yyyy") == "01/01/0001")
                {
                    return "";
                }
                return PaymentDate.ToString("dd/MM/yyyy");
            }
            set { }
        }
        public string PaymentTimeOrder
        {
            get
            {
                if (PaymentDate.ToString("HH:mm:ss") == "00:00:00")
                {
                    return "";
                }
                return PaymentDate.ToString("HH:mm:ss");
            }
            set { }
        }
        public string ImageUrl { get; set; }
        [JsonIgnore]
        public DateTime PaymentDate { get; set; }
        [JsonIgnore]
        public DateTime CreationTime { get; set; }
        /// <summary>
        /// Sets ImageUrl to an empty string at construction; a later assignment, such as one from
        /// deserialization, replaces it.
        /// </summary>
        public OrderWholesaleForAdmin()
        {
            ImageUrl = ImageUrl ?? string.Empty;
        }
    }
}
