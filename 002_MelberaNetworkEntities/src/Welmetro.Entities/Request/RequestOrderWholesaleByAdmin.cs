/*
 * Pages wholesale orders for admins, filtered by store name and a date range whose bounds are
 * strings.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleByAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public string storeName { get; set; }
        public string startDateString { get; set; }
        public string endDateString { get; set; }
    }
}
