/*
 * Carries an admin-entered commission movement: user, commission period, concept text and amount.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveMovementOfCommitteesByAdmin
    {
        public int userId { get; set; }
        public int commissionPeriodId { get; set; }
        public string concept { get; set; }
        public double amount { get; set; }
    }
}
