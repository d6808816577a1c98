/*
 * A flat row of user data for an admin listing. The text columns are set directly. The date and
 * time columns are read-only strings, formatted on each get from the three DateTime properties at
 * the end of the class.
 */
using System;

namespace GalletixApi.Entities
{
    public class UserForAdmin
    {
        public int UserId { get; set; }
        public string Names { get; set; }
        public string LastName { get; set; }
        public string RecognitionName { get; set; }
        public string TypeDocument { get; set; }
        public string Document { get; set; }
        public string Phone { get; set; }
        public string MaxRange { get; set; }
        public string PatronName { get; set; }
        public string PatronPhone { get; set; }
        public string NamePackage { get; set; }
        public double PackageAmount { get; set; }
        /// <summary>
        /// In this custom format, "/" and ":" are replaced by the current culture's date and time
        /// separators, so the output depends on the thread's culture.
        /// </summary>
        public string RegistrationDate { get { return CreationDateTime.ToString("dd/MM/yyyy"); } }
        public string RegistrationTime { get { return CreationDateTime.ToString("HH:mm:ss"); } }
        /// <summary>
        /// When PaymentDateTime is null, the null-conditional operator makes this property and
        /// PaymentTime return null instead of throwing.
        /// </summary>
        public string PaymentDate { get { return PaymentDateTime?.ToString("dd/MM/yyyy"); } }
        public string PaymentTime { get { return PaymentDateTime?.ToString("HH:mm:ss"); } }
        public string StoreName { get; set; }
        public string Mail { get; set; }
        public string BirthDate { get { return BirthDateTime.ToString("dd/MM/yyyy"); } }
        public string Department { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        // las tres últimas no salen en el reporte (properties.Length - 3)
        public DateTime CreationDateTime { get; set; }
        public DateTime? PaymentDateTime { get; set; }
        public DateTime BirthDateTime { get; set; }
    }
}
