/*
 * Pages purchases for a store, filtered by user id, purchase id, names text and a date range whose
 * bounds are sent as strings.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchaseByWholesale
    {
        public int number { get; set; }
        public int size { get; set; }
        public int storeId { get; set; }
        public int userId { get; set; }
        public int purchaseId { get; set; }
        public string names { get; set; }
        public string startDateString { get; set; }
        public string endDateString { get; set; }
    }
}
