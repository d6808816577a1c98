/*
 * Wraps a commission period id; it sits in the root namespace, not Request.
 */
namespace Welmetro.Entities
{
    public class RequestCommissionPeriodId
    {
        public int CommissionPeriodId { get; set; }
    }
}
