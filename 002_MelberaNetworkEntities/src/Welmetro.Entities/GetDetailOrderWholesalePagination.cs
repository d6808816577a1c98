/*
 * Wraps one page of wholesale order detail lines with the page number, the total page count and
 * the page size.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetDetailOrderWholesalePagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<OrderWholesaleDetailByWholesaleOrderId> OrderWholesaleDetailByWholesaleOrderIds { get; set; }
    }
}
