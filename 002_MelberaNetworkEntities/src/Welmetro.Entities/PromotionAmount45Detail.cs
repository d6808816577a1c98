/*
 * Promotion settings without id or audit fields: points evaluated, quantity, the evaluation and
 * run windows, and the active flag.
 */
using System;

namespace Welmetro.Entities
{
    public class PromotionAmount45Detail
    {
        public double PointsEvaluated { get; set; }
        public int Quantity { get; set; }
        public DateTime StartDatePromotionEvaluation { get; set; }
        public DateTime EndDatePromotionEvaluation { get; set; }
        public DateTime StartDatePromotionRun { get; set; }
        public DateTime EndDatePromotionRun { get; set; }
        public bool Active { get; set; }
    }
}
