/*
 * Pages wholesale products, filtered by product name text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductWholesalePagination
    {
        public int number { get; set; }
        public int size { get; set; }
        public string productName { get; set; }
    }
}
