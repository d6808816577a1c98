/*
 * Plain paging request: page number and page size, with no filters.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductPagination
    {
        public int number { get; set; }
        public int size { get; set; }
    }
}
