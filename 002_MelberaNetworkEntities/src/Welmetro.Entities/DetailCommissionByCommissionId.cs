/*
 * Holds the four bonus amounts of one commission, located by CommissionId, without the totals that
 * CommissionByUser adds.
 */
namespace Welmetro.Entities
{
    public class DetailCommissionByCommissionId
    {
        public int CommissionId { get; set; }
        public double PatronBonus { get; set; }
        public double RetirementBonus { get; set; }
        public double RtiBonus { get; set; }
        public double ExtraBonus { get; set; }
    }
}
