/*
 * Pages purchases for admins, filtered by purchase id, user id, names text, purchase status and a
 * date range given as two strings.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchaseForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public int purchaseId { get; set; }
        public int userId { get; set; }
        public string names { get; set; }
        public string statusPurchase { get; set; }
        public string startDateString { get; set; }
        public string endDateString { get; set; }
    }
}
