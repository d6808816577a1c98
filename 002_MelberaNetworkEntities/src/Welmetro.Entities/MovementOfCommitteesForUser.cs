/*
 * Describes one committee movement for a user: type, concept, receipt and attached file name, the
 * amount and pending amount, status, observation and creation time.
 */
using System;

namespace Welmetro.Entities
{
    public class MovementOfCommitteesForUser
    {
        public int MovementOfCommitteesId { get; set; }
        public string TypeOfMovement { get; set; }
        public string Concept { get; set; }
        public string Receipt { get; set; }
        public string FileName { get; set; }
        public double Amount { get; set; }
        public double PendingAmount { get; set; }
        public string Status { get; set; }
        public string Observation { get; set; }
        public DateTime CreationTime { get; set; }
    }
}
