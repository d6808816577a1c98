/*
 * Holds one page of a store's inventory lines, with the page number, page size, total page count
 * and the DetailStoreInventoryAdmin rows.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetDetailStoreInventoryForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<DetailStoreInventoryAdmin> DetailStoreInventoryForAdmin { get; set; }
    }
}
