/*
 * Reduces a commission period to just its id and name.
 */
namespace Welmetro.Entities
{
    public class ComissionPeriodForComission
    {
        public int CommissionPeriodId { get; set; }
        public string PeriodName { get; set; }
    }
}
