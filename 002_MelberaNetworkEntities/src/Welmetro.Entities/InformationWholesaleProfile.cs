/*
 * Profiles a wholesale store: contact details, delegate name, Ruc and bank account data. These are
 * the store-side counterparts of the bank fields in UserDetailForAdmin.
 */
namespace Welmetro.Entities
{
    public class InformationWholesaleProfile
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Mail { get; set; }
        public string DelegateName { get; set; }
        public string Ruc { get; set; }
        public string Bank { get; set; }
        public string BankAccount { get; set; }
        public string InterbankAccount { get; set; }
    }
}
