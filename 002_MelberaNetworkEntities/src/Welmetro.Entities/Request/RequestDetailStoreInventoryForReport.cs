/*
 * Selects one store's inventory detail for a report, without any paging fields.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDetailStoreInventoryForReport
    {
        public int storeId { get; set; }
    }
}
