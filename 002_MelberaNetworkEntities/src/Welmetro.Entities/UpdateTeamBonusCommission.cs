/*
 * Argument to IUserCommissionDAL.UpdateTeamBonusCommission: one user's amount for one commission
 * period.
 */
namespace Welmetro.Entities
{
    public class UpdateTeamBonusCommission
    {
        public int UserId { get; set; }
        public int CommissionPeriodId { get; set; }
        public double Amount { get; set; }
    }
}
