/*
 * Holds a commission period's id and name for filling a drop-down list.
 */
namespace Welmetro.Entities
{
    public class CommissionPeriodDropDown
    {
        public int CommissionPeriodId { get; set; }
        public string PeriodName { get; set; }
    }
}
