/*
 * Carries a new store: name, warehouse and active flags, reference, contact details, an orderList
 * number, latitude and longitude, and the creating user's id. It has no creation time; SaveStore
 * holds these fields plus creationTime.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveStore
    {
        public string storeName { get; set; }
        public bool isWarehouse { get; set; }
        public bool active { get; set; }
        public string reference { get; set; }
        public string phone { get; set; }
        public string address { get; set; }
        public string mail { get; set; }
        public int orderList { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public int creationUser { get; set; }
    }
}
