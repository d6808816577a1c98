/*
 * Adds three optional rules to the wholesale purchase type fields: day of week, start time and end
 * time.
 */
namespace Welmetro.Entities
{
    public class TypePurchaseWithRules
    {
        public int TypePurchaseWholesaleId { get; set; }
        public string NameTypePurchase { get; set; }
        public double Discount { get; set; }
        public double MinimumAmount { get; set; }
        /// <summary>
        /// Each Has flag pairs with the string that follows it, and the rule values are held as
        /// plain strings rather than as date or time types.
        /// </summary>
        public bool HasRuleDayOfWeek { get; set; }
        public string RuleDayOfWeek { get; set; }
        public bool HasRuleStartTime { get; set; }
        public string RuleStartTime { get; set; }
        public bool HasRuleEndTime { get; set; }
        public string RuleEndTime { get; set; }
    }
}
