/*
 * Gives one range's requirements for recalculation: direct assets, trigger and minimum points, PML
 * and a count of qualified lines.
 */
namespace Welmetro.Entities
{
    public class RangesForRecalculation
    {
        public int RangeId { get; set; }
        public int DirectAssets { get; set; }
        public double TriggerPoints { get; set; }
        public double MinimumPoints { get; set; }
        public double PML { get; set; }
        public int CountQualifiedLine { get; set; }
    }
}
