/*
 * Pairs a page of store product rows with the current page, the total pages and the page size.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetProductsPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<ProductStore> ProductStore { get; set; }
    }
}
