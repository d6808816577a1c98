namespace Welmetro.Entities.Request
{
    // Mismos nombres JSON que RequestMovementOfCommitteesForAdmin (el admin lo envía a GetMovementOfCommitteesForAdmin)
    public class RequestMovementOfCommittees
    {
        /// <summary>
        /// Identical field for field to RequestMovementOfCommitteesForAdmin, and typeOfMovement is
        /// a free string that is null when omitted.
        /// </summary>
        public int number { get; set; }
        public int size { get; set; }
        public int userId { get; set; }
        public int commissionPeriodId { get; set; }
        public string typeOfMovement { get; set; }
    }
}
