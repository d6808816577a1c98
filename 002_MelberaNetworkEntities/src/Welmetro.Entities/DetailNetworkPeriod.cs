/*
 * Read shape of a network period: id, name, related period id, date range and status, with no
 * audit fields.
 */
namespace Welmetro.Entities
{
    public class DetailNetworkPeriod
    {
        public int NetworkPeriodId { get; set; }
        public string PeriodName { get; set; }
        public int NetworkPeriodRelated { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Status { get; set; }
    }
}
