/*
 * Holds one page of a user's committee movements, with page number, page size and total page
 * count.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesPagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<MovementOfCommitteesForUser> MovementOfCommitteesForUsers { get; set; }
    }
}
