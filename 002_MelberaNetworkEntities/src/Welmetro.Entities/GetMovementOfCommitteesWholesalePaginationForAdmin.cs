/*
 * Holds one page of wholesale committee movements for admins, whose rows add the store and
 * commission period to what user rows hold.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesWholesalePaginationForAdmin
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<MovementOfCommitteesWholesaleForAdmin> MovementOfCommitteesWholesaleForAdmin { get; set; }
    }
}
