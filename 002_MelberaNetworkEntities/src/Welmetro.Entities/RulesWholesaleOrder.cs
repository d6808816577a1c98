/*
 * Holds a wholesale order rule: a discount and a minimum amount.
 */
namespace Welmetro.Entities
{
    public class RulesWholesaleOrder
    {
        public double Discount { get; set; }
        public double MinimumAmount { get; set; }
    }
}
