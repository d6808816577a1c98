/*
 * Carries edited values for an existing promotion record, given by PromotionAmountId: the same
 * points, quantity, two date ranges and active flag as the insert request, with last-modifier user
 * and time in place of creation data.
 */
using System;

namespace Welmetro.Entities.Request
{
    public class RequestUpdatePromotionAmount45
    {
        public int PromotionAmountId { get; set; }
        public double PointsEvaluated { get; set; }
        public int Quantity { get; set; }
        public DateTime StartDatePromotionEvaluation { get; set; }
        public DateTime EndDatePromotionEvaluation { get; set; }
        public DateTime StartDatePromotionRun { get; set; }
        public DateTime EndDatePromotionRun { get; set; }
        public bool Active { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int LastModifierUser { get; set; }
    }
}
