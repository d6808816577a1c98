/*
 * Flat record of one committees movement: its period id, the user's id and name, type, concept,
 * receipt, amount and pending amount, status, observation and creation time.
 */
namespace Welmetro.Entities
{
    public class DetailMovementOfCommittees
    {
        public int MovementOfCommitteesId { get; set; }
        public int CommissionPeriodId {  get; set; }
        public int UserId { get; set; }
        public string NamesUser { get; set; }
        public string TypeOfMovement { get; set; }
        public string Concept { get; set; }
        public string Receipt { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// A separate double beside Amount; nothing on this type keeps the two in step.
        /// </summary>
        public double PendingAmount { get; set; }
        public string Status { get; set; }
        public string Observation { get; set; }
        public DateTime CreationTime { get; set; }
    }
}
