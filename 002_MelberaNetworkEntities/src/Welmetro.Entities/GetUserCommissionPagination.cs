/*
 * Holds one page of user commissions for the admin view, plus the page number, page size and total
 * pages.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetUserCommissionPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<UserCommissionForAdmin> UserCommissionForAdmin { get; set; }
    }
}
