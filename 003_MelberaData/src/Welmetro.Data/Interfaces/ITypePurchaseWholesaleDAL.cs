/*
 * Contract for wholesale purchase types with their rules, and the order rules for one requested
 * type.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface ITypePurchaseWholesaleDAL
    {
        List<TypePurchaseWithRules> GetTypePurchaseWholesaleForOrder();
        RulesWholesaleOrder GetRulesForWholesaleOrder(RequestGetRulesForTypePurchase request);
    }
}
