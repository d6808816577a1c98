/*
 * Holds an admin-entered wholesale commission movement row: store, commission period, type,
 * concept, amount, status and stamps. Unlike the store's own movement row, it has a period but no
 * receipt, file name or observation.
 */
using System;

namespace Welmetro.Entities
{
    public class SaveMovementOfCommitteesWholesaleForAdmin
    {
        public int StoreId { get; set; }
        public int CommissionPeriodId { get; set; }
        public string TypeOfMovement { get; set; }
        public string Concept { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int CreationUser { get; set; }
        public int LastModifierUser { get; set; }
    }
}
