/*
 * Selects a patron's network in a given network period by both ids.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPatronNetwork
    {
        public int PatronId { get; set; }
        public int NetworkPeriodId { get; set; }
    }
}
