/*
 * Holds one page of stores for admins; like the commission period page, its members use lower-case
 * names.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetStoreForAdminPagination
    {
        public int page { get; set; }
        public int totalPages { get; set; }
        public int size { get; set; }
        public List<StoreForAdmin> storeForAdmin { get; set; }
    }
}
