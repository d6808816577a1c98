/*
 * Pages one store's wholesale commission movements, with no period or type filter.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesWholesaleForUser
    {
        public int number { get; set; }
        public int size { get; set; }
        public int storeId { get; set; }
    }
}
