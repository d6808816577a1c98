/*
 * Carries an admin-entered wholesale commission movement for a store: period, concept and amount.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveMovementOfCommitteesWholesaleByAdmin
    {
        public int storeId { get; set; }
        public int commissionPeriodId { get; set; }
        public string concept { get; set; }
        public double amount { get; set; }
    }
}
