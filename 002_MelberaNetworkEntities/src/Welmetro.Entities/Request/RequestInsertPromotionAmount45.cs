/*
 * Holds a new promotion record: points evaluated and quantity, plus two date ranges, one for
 * evaluation and one for the run, each given as a start and end DateTime, with an active flag and
 * creation stamps.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestInsertPromotionAmount45
    {
        public double PointsEvaluated { get; set; }
        public int Quantity { get; set; }
        public DateTime StartDatePromotionEvaluation { get; set; }
        public DateTime EndDatePromotionEvaluation { get; set; }
        public DateTime StartDatePromotionRun { get; set; }
        public DateTime EndDatePromotionRun { get; set; }
        public bool Active { get; set; }
        public DateTime CreationTime { get; set; }
        public int CreationUser { get; set; }
    }
}
