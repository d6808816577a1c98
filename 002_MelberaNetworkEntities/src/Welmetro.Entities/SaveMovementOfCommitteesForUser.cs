/*
 * Holds a full commission movement row for a user: movement type, concept, receipt, file name,
 * amount, status, observation, and creation and modification stamps.
 */
using System;

namespace Welmetro.Entities
{
    public class SaveMovementOfCommitteesForUser
    {
        public int UserId { get; set; }
        public string TypeOfMovement { get; set; }
        public string Concept { get; set; }
        public string Receipt { get; set; }
        public string FileName { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
        public string Observation { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int CreationUser { get; set; }
        public int LastModifierUser { get; set; }
        /// <summary>
        /// Nullable, so a movement can exist with no linked purchase.
        /// </summary>
        public int? PurchaseId { get; set; }
    }
}
