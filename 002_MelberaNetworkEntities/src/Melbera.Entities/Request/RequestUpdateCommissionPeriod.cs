/*
 * Has the same fields as the create request plus CommissionPeriodId, with LastModifierUser in
 * place of CreationUser.
 */
using System;

namespace Melbera.Entities.Request
{
    public class RequestUpdateCommissionPeriod
    {
        public int CommissionPeriodId { get; set; }
        public string PeriodName { get; set; }
        public int NetworkPeriodId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Status { get; set; }
        public int LastModifierUser { get; set; }
    }
}
