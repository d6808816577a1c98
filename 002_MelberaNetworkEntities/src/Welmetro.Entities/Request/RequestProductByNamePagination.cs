/*
 * Pages products filtered by name text; number and size give the page.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductByNamePagination
    {
        public int number { get; set; }
        public int size { get; set; }
        public string name { get; set; }
    }
}
