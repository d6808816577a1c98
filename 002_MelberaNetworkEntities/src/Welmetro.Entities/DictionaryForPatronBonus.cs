/*
 * Pairs a patron bonus percentage with a range id and a package id.
 */
namespace Welmetro.Entities
{
    public class DictionaryForPatronBonus
    {
        public double Percentage { get; set; }
        public int RangeId { get; set; }
        public int PackageId { get; set; }
    }
}
