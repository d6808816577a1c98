/*
 * Pages a store's wholesale commission movements for admins, filtered by commission period and a
 * text movement type.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesWholesaleForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public int storeId { get; set; }
        public int commissionPeriodId { get; set; }
        public string typeOfMovement { get; set; }
    }
}
