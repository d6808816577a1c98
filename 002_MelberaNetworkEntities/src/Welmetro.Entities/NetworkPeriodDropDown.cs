/*
 * Id and name pair for listing network periods in a selector.
 */
namespace Welmetro.Entities
{
    public class NetworkPeriodDropDown
    {
        public int NetworkPeriodId { get; set; }
        public string PeriodName { get; set; }
    }
}
