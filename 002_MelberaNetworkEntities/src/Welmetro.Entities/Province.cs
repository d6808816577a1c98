/*
 * Holds a province's id and name, one entry of a location list.
 */
namespace Welmetro.Entities
{
    public class Province
    {
        public int ProvinceId { get; set; }
        public string ProvinceName { get; set; }
    }
}
