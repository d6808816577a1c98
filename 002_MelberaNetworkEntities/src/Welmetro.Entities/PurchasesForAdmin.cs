/*
 * Admin purchase row that carries ids as strings and shows the creation and payment moments both
 * raw and split into strings. Each derived property formats its DateTime as dd/MM/yyyy or HH:mm:ss
 * and returns an empty string for an unset value, and its setter drops any input. Unlike the
 * wholesale rows, the raw DateTime fields are not marked JsonIgnore, so both forms reach JSON.
 */
using System;
using System.Text.Json.Serialization;

namespace Welmetro.Entities
{
    public class PurchasesForAdmin
    {
        public string PurchaseId { get; set; }
        /// <summary>
        /// An unset CreationDateTime (DateTime.MinValue) formats as 01/01/0001 and is shown as an
        /// empty string.
        /// </summary>
        public string RegistrationDate
        {
            get
            {
                if (CreationDateTime.ToString("dd/MM/yyyy") == "01/01/0001")
                {
                    return "";
                }
                return CreationDateTime.ToString("dd/MM/yyyy");
            }
            set
            {

            }
        }
        public string RegistrationTime
        {
            get
            {
                // Blanks only 00:00:00, so a purchase created exactly at midnight also gets an
                // empty time.
                if (CreationDateTime.ToString("HH:mm:ss") == "00:00:00")
                {
                    return "";
                }
                return CreationDateTime.ToString("HH:mm:ss");
            }
            set
            {

            }
        }
        /// <summary>
        /// A string despite its name; the moment itself lives in PaymentDateTime.
        /// </summary>
        public string PaymentDate
        {
            get
            {
                if (PaymentDateTime.ToString("dd/MM/yyyy") == "01/01/0001")
                {
                    return "";
                }
                return PaymentDateTime.ToString("dd/MM/yyyy");
            }
            set
            {

            }
        }
        public string PaymentTime
        {
            get
            {
                if (PaymentDateTime.ToString("HH:mm:ss") == "00:00:00")
                {
                    return "";
                }
                return PaymentDateTime.ToString("HH:mm:ss");
            }
            set
            {

            }
        }
        public string UserId { get; set; }
        public string Names { get; set; }
        public string LastName { get; set; }
        public double NetAmount { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public string NameTypePurchase { get; set; }
        public string StoreName { get; set; }
        public string TypePayment { get; set; }
        public string StatusPurchase { get; set; }
        public string ShippingStatus { get; set; }
        public string Voucher { get; set; }

        public DateTime CreationDateTime { get; set; }
        public DateTime PaymentDateTime { get; set; }

        /// <summary>
        /// Starts Voucher as an empty string, so an unassigned voucher serializes as empty rather
        /// than null.
        /// </summary>
        public PurchasesForAdmin()
        {
            Voucher = Voucher ?? string.Empty;
        }
    }
}
