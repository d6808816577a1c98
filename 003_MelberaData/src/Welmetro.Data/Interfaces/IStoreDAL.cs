/*
 * Contract for stores: shopping and dropdown lists, the wholesale index and profile, administrator
 * search with a count and a detail view, and saving and updating stores.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IStoreDAL
    {
        List<StoresForShopping> GetStoresForShopping();
        List<StoresForShopping> GetAllStoresDropDown();
        InformationWholesale GetIndexInformationWholesale(int storeId);
        InformationWholesaleProfile GetInformationWholesaleProfile(int storeId);
        void UpdateInformationWholesaleProfile(RequestInformationWholesaleProfile data);
        /// <summary>
        /// The count filters by store name only, while the list takes RequestStoreForAdmin, so both
        /// filters must be kept in step.
        /// </summary>
        int GetCountStoreForAdmin(string storeName);
        List<StoreForAdmin> GetStoreForAdmin(RequestStoreForAdmin request);
        StoreDetailForAdmin DetailStoreForAdmin(int storeId);
        void SaveStore(SaveStore data);
        void UpdateStore(UpdateStore data);
    }
}
