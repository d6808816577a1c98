/*
 * Carries the fields passed to IComissionPeriodDAL.UpdateCommissionPeriod: the period name, the
 * linked network period, the date range, the status text, and the last modifier's time and user
 * id.
 */
using System;

namespace Welmetro.Entities
{
    public class UpdateCommissionPeriod
    {
        public int CommissionPeriodId { get; set; }
        public string PeriodName { get; set; }
        public int NetworkPeriodId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Status { get; set; }
        public DateTime LastModifierTime { get; set; }
        public int LastModifierUser { get; set; }
    }
}
