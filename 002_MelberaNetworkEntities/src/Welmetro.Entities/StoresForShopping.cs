/*
 * Describes a store offered for shopping, with address, reference text, and latitude and longitude
 * as doubles.
 */
namespace Welmetro.Entities
{
    public class StoresForShopping
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public string Address { get; set; }
        public string Reference { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
