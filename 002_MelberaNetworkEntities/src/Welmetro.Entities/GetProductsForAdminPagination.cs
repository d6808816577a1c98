/*
 * Pairs a page of admin product rows with the current page, the total pages and the page size.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetProductsForAdminPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<ProductForAdmin> ProductForAdmin { get; set; }
    }
}
