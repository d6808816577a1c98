/*
 * Holds one page of a wholesale store's committee movements, each row having type, concept,
 * receipt, amounts, status and creation time.
 */
using System.Collections.Generic;

namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesWholesalePagination
    {
        public int Page { get; set; }
        public int TotalPages { get; set; }
        public int Size { get; set; }
        public List<MovementOfCommitteesWholesaleForUser> MovementOfCommitteesWholesaleForUser { get; set; }
    }
}
