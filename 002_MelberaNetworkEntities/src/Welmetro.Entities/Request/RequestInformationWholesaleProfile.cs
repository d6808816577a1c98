/*
 * Carries a store's wholesale profile, keyed by store id: address, phone, mail, delegate name, ruc
 * and bank details. All are plain strings with no format checks here.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInformationWholesaleProfile
    {
        public int storeId { get; set; }
        public string address { get; set; }
        public string phone { get; set; }
        public string mail { get; set; }
        public string delegateName { get; set; }
        public string ruc { get; set; }
        public string bank { get; set; }
        public string bankAccount { get; set; }
        public string interbankAccount { get; set; }
    }
}
