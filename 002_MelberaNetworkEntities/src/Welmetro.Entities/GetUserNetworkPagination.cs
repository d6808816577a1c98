/*
 * Holds one page of UserNetworkForAdmin rows with page number, page size and total pages.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetUserNetworkPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<UserNetworkForAdmin> UserNetworkForAdmin { get; set; }
    }
}
