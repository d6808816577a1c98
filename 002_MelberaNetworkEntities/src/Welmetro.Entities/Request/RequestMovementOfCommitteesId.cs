/*
 * Wraps the id of one commission movement record.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesId
    {
        public int movementOfCommitteesId { get; set; }
    }
}
