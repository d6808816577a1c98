/*
 * Wraps a single network period id as a request object.
 */
namespace Melbera.Entities.Request
{
    public class RequestNetworkPeriodId
    {
        public int NetworkPeriodId { get; set; }
    }
}
