/*
 * Holds the fields for creating a commission period under a network period; unlike the update
 * request, it has no CommissionPeriodId.
 */
using System;

namespace Melbera.Entities.Request
{
    public class RequestCreateCommissionPeriod
    {
        public string PeriodName { get; set; }
        public int NetworkPeriodId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Status { get; set; }
        public int CreationUser { get; set; }
    }
}
