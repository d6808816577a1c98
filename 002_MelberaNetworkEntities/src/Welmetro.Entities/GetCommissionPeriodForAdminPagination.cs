/*
 * Holds one page of admin commission periods; unlike most paging wrappers here, its members use
 * lower-case names.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetCommissionPeriodForAdminPagination
    {
        public int page { get; set; }
        public int totalPages { get; set; }
        public int size { get; set; }
        public List<CommissionPeriodForAdmin> commissionPeriodForAdmin { get; set; }
    }
}
