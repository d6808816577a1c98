/*
 * Same purchase filters as the admin request, minus paging and status, for building a report.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchaseForReport
    {
        public int purchaseId { get; set; }
        public int userId { get; set; }
        public string names { get; set; }
        public string startDateString { get; set; }
        public string endDateString { get; set; }
    }
}
