/*
 * Pairs a retirement bonus percentage with a range id; unlike the patron version, it has no
 * package id.
 */
namespace Welmetro.Entities
{
    public class DictionaryForRetirementBonus
    {
        public double Percentage { get; set; }
        public int RangeId { get; set; }
    }
}
