/*
 * Holds one page of store inventories for the admin list, with the page number, page size and
 * total pages.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetStoreInventoryForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<StoreInventoryForAdmin> StoreInventoryForAdmin { get; set; }
    }
}
