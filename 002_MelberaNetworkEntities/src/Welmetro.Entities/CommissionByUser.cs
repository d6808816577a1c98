/*
 * Summarizes one user's commission: the four bonus amounts, the total, the historical amount and
 * the amount still to be collected. It also carries level-by-level breakdowns of the patron and
 * retirement bonuses.
 */
namespace Welmetro.Entities
{
    public class CommissionByUser
    {
        public int CommissionId { get; set; }
        public double PatronBonus { get; set; }
        public double RetirementBonus { get; set; }
        public double RtiBonus { get; set; }
        public double ExtraBonus { get; set; }
        public double TotalCommission { get; set; }
        public double HistoricalCommission { get; set; }
        public double CommissionToBeCollected { get; set; }
        public DetailPatronBonus DetailPatronBonus { get; set; }
        /// <summary>
        /// This property name starts lower-case, unlike the DetailPatronBonus property above it.
        /// </summary>
        public DetailRetirementBonus detailRetirementBonus { get; set; }
    }
}
