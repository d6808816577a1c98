/*
 * Holds one page of a purchase's product lines; EditPurchaseAdmin embeds this to show the lines of
 * the purchase being edited.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetPurchaseDetailForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<PurchaseDetailAdmin> PurchaseDetailForAdmin { get; set; }
    }
}
