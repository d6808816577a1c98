/*
 * Selects one user's commission in one commission period by both ids.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUserCommissionByUser
    {
        public int UserId { get; set; }
        public int CommissionPeriodId { get; set; }
    }
}
