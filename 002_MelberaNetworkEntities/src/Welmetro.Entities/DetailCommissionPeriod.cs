/*
 * Gives the CommissionPeriod fields of one period, without its creation and modification stamps.
 */
using System;

namespace Welmetro.Entities
{
    public class DetailCommissionPeriod
    {
        public int CommissionPeriodId { get; set; }
        public string PeriodName { get; set; }
        public int NetworkPeriodId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Status { get; set; }
    }
}
