/*
 * Selects one user's commission movements in one period, without paging fields.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesForReport
    {
        public int userId { get; set; }
        public int commissionPeriodId { get; set; }
    }
}
