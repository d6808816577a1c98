/*
 * Gives an active commission period's id, its network period id and its end date.
 */
using System;

namespace Welmetro.Entities
{
    public class CommissionPeriodForActive
    {
        public int CommissionPeriodId { get; set; }
        public int NetworkPeriodId { get; set; }
        public DateTime EndDate { get; set; }
    }
}
