/*
 * Holds a store's details for admin views: id, name, warehouse and active flags, reference,
 * contact details, order-list number and coordinates, with PascalCase names unlike the store
 * request fields.
 */
namespace Welmetro.Entities
{
    public class StoreDetailForAdmin
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public bool IsWarehouse { get; set; }
        public bool Active { get; set; }
        public string Reference { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Mail { get; set; }
        public int OrderList { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
