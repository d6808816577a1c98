/*
 * Selects a store's wholesale commission by store id and commission period id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestCommissionWholesaleByViewStore
    {
        public int storeId { get; set; }
        public int commissionPeriodId { get; set; }
    }
}
