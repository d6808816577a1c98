/*
 * Holds an extra percentage together with the start and end of the window it applies to.
 */
using System;
using System.Text.Json.Serialization;

namespace Welmetro.Entities
{
    public class AdditionalScorePromotion
    {
        public double AdditionalPercentage { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
