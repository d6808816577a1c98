/*
 * Holds one page of purchases made through a wholesale store, with page number, page size and
 * total pages.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetPurchaseByWholesalePagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<PurchasesByWholesale> PurchasesByWholesale { get; set; }
    }
}
