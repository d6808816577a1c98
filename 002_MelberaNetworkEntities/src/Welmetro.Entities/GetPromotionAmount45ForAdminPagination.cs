/*
 * Pairs a page of PromotionAmount45ForAdmin rows with the current page, the total pages and the
 * page size.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetPromotionAmount45ForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<PromotionAmount45ForAdmin> PromotionAmount45ForAdmins { get; set; }
    }
}
