/*
 * Pages a user's commission movements for admins, filtered by commission period and a text
 * movement type.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public int userId { get; set; }
        public int commissionPeriodId { get; set; }
        public string typeOfMovement { get; set; }
    }
}
