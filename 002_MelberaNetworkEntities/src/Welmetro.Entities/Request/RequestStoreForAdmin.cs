/*
 * Pages stores for admins, filtered by store name text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStoreForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public string storeName { get; set; }
    }
}
