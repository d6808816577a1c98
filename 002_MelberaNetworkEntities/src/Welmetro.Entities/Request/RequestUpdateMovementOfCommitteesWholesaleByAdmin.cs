/*
 * Carries an admin's edit of a wholesale commission movement for a store: concept, amount, status,
 * file name and observation.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateMovementOfCommitteesWholesaleByAdmin
    {
        public int movementOfCommitteesWholesaleId { get; set; }
        public int storeId { get; set; }
        /// <summary>
        /// Nullable, so the request can leave the commission period unset.
        /// </summary>
        public int? commissionPeriodId { get; set; }
        public string concept { get; set; }
        public double amount { get; set; }
        public string status { get; set; }
        public string fileName { get; set; }
        public string observation { get; set; }
    }
}
