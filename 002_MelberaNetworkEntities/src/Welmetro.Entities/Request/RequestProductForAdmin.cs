/*
 * Pages products for admins, filtered by product id and product name text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public int productId { get; set; }
        public string productName { get; set; }
    }
}
