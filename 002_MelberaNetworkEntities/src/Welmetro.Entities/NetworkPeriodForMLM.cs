/*
 * Reduces a network period to just its id and name.
 */
namespace Welmetro.Entities
{
    public class NetworkPeriodForMLM
    {
        public int NetworkPeriodId { get; set; }
        public string PeriodName { get; set; }
    }
}
