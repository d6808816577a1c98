/*
 * Holds one page of wholesale product rows with paging figures, and defines that row type: id,
 * name, image, price and multipack count.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetProductsPaginationForWholesale
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        /// <summary>
        /// Named ProductStore like the store page type, but its items are ProductWholesale rows.
        /// </summary>
        public List<ProductWholesale> ProductStore { get; set; }
    }

    public class ProductWholesale
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ImageName { get; set; }
        public double Price { get; set; }
        public int Multipack { get; set; }
    }
}
