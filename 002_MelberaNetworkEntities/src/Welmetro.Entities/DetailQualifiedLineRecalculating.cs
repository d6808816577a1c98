/*
 * Holds a range id, its RangeQualifiedLine value and a QuantityRanges count for recalculation.
 */
namespace Welmetro.Entities
{
    public class DetailQualifiedLineRecalculating
    {
        public int RangeId { get; set; }
        public int RangeQualifiedLine { get; set; }
        public int QuantityRanges { get; set; }
    }
}
