/*
 * Wraps one page of purchase detail lines with the page number, the total pages and the page size.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetDetailPurchaseByPurchasePagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<DetailPurchaseByPurchase> DetailPurchaseByPurchases { get; set; }
    }
}
