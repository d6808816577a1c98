/*
 * Selects the rules for one wholesale purchase type by its id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestGetRulesForTypePurchase
    {
        public int TypePurchaseWholesaleId { get; set; }
    }
}
