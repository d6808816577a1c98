/*
 * Pairs a page of PurchasesForAdmin rows with the current page, the total pages and the page size.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetPurchaseForAdminPagination
    {
        public int Page { get; set; }

        public int TotalPages { get; set; }

        public int Size { get; set; }

        public List<PurchasesForAdmin> PurchaseForAdmin { get; set; }
    }
}
