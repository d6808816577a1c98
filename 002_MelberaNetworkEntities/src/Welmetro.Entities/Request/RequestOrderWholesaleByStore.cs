/*
 * Pages one store's wholesale orders within a date range whose bounds are sent as strings.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleByStore
    {
        public int number { get; set; }
        public int size { get; set; }
        public int storeId { get; set; }
        public string startDateString { get; set; }
        public string endDateString { get; set; }
    }
}
