/*
 * Gathers summary data for an index view: names, range name, the PP and VG values, and historical
 * and total commission.
 */
namespace Welmetro.Entities
{
    public class IndexData
    {
        public string Names { get; set; }
        public string RangeName { get; set; }
        public double PP { get; set; }
        public double VG { get; set; }
        public double HistoricalCommission { get; set; }
        public double TotalCommission { get; set; }
    }
}
