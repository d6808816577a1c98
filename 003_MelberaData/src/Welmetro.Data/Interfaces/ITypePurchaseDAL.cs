/*
 * Contract for purchase types filtered by user, purchase types for editing, and affiliation type
 * ids.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ITypePurchaseDAL
    {
        List<TypePurchases> GetTypePurchases(int userId);
        List<TypePurchases> GetTypePurchasesForEditPurchase();
        List<int> GetTypePurchaseAfiliation();
    }
}
