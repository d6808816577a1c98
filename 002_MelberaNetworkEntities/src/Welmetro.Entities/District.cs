/*
 * Holds a district's id and name, one entry of a location list.
 */
namespace Welmetro.Entities
{
    public class District
    {
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
    }
}
