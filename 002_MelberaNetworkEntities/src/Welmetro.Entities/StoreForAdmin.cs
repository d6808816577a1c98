/*
 * Holds one store row for administrator listings: contact details, an integer OrderList value, and
 * flags for warehouse and active.
 */
namespace Welmetro.Entities
{
    public class StoreForAdmin
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Mail { get; set; }
        public int OrderList { get; set; }
        public bool IsWarehouse { get; set; }
        public bool Active { get; set; }
    }
}
