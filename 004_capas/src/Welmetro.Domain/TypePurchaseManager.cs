/*
 * Supplies purchase types through the injected ITypePurchaseDAL with no logic of its own. One list
 * depends on the caller's user id; the other, used when editing a purchase, takes no arguments.
 */
using System.Collections.Generic;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class TypePurchaseManager
    {
        private readonly ITypePurchaseDAL _typePurchaseDAL;

        public TypePurchaseManager(ITypePurchaseDAL typePurchaseDAL)
        {
            _typePurchaseDAL = typePurchaseDAL;
        }

        public List<TypePurchases> GetTypePurchases(int userId)
        {
            return _typePurchaseDAL.GetTypePurchases(userId);
        }

        public List<TypePurchases> GetTypePurchasesForEditPurchase()
        {
            return _typePurchaseDAL.GetTypePurchasesForEditPurchase();
        }
    }
}
