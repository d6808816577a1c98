/*
 * Pairs a range id with a quantity of qualified lines at that range.
 */
namespace Welmetro.Entities
{
    public class DetailQualifiedLineForUser
    {
        public int RangeId { get; set; }
        public int Quantity { get; set; }
    }
}
