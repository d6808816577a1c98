/*
 * Wraps the id of one store.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStoreId
    {
        public int storeId { get; set; }
    }
}
