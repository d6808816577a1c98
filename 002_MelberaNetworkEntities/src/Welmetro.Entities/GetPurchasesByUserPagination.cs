/*
 * Pairs a page of PurchasesByUser rows with the current page, the total pages and the page size.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetPurchasesByUserPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<PurchasesByUser> PurchasesByUsers { get; set; }
    }
}
