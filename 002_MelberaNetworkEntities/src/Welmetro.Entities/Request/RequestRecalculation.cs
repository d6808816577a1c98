/*
 * Names the network period to recalculate by its id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestRecalculation
    {
        public int NetworkPeriodId { get; set; }
    }
}
