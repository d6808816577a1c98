/*
 * Holds one page of committee movements for the admin view, as MovementOfCommitteesForAdmin rows
 * with the usual page, size and total-pages counters.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesPaginationForAdmin
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<MovementOfCommitteesForAdmin> MovementOfCommitteesForAdmin { get; set; }
    }
}
