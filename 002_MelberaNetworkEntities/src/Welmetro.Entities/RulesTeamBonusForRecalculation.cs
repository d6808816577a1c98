/*
 * Holds one rule row: RangeId, an integer VIP200 and a double Limit.
 */
namespace Welmetro.Entities
{
    public class RulesTeamBonusForRecalculation
    {
        public int RangeId { get; set; }
        public int VIP200 { get; set; }
        public double Limit { get; set; }
    }
}
