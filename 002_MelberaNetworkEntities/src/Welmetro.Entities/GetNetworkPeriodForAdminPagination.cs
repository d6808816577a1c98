/*
 * One page of admin network period rows plus paging figures, with lower camel case property names
 * as written.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetNetworkPeriodForAdminPagination
    {
        public int page { get; set; }
        public int totalPages { get; set; }
        public int size { get; set; }
        public List<NetworkPeriodForAdmin> networkPeriodForAdmin { get; set; }
    }
}
