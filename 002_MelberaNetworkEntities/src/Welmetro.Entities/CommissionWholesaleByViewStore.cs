/*
 * Holds three wholesale commission figures for a store view: current, historical and still to be
 * collected.
 */
namespace Welmetro.Entities
{
    public class CommissionWholesaleByViewStore
    {
        public double CurrentCommission { get; set; }
        public double HistoryCommission { get; set; }
        public double CommissionToBeCollected { get; set; }
    }
}
