/*
 * Wraps the id of one wholesale commission movement record.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesWholesaleId
    {
        public int movementOfCommitteesWholesaleId { get; set; }
    }
}
