/*
 * Holds one page of available balances: Page, Size and TotalPages describe the paging, and the
 * list holds that page's rows.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetAvailableBalanceForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<AvailableBalanceForAdmin> AvailableBalanceForAdmin { get; set; }
    }
}
