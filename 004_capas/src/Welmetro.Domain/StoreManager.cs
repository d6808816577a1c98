/*
 * Store use cases for the domain layer, mostly passed straight to the injected IStoreDAL. The
 * admin listing adds page counts. Save and update map request objects to persistence objects
 * stamped with the current time. The profile update turns failures into a boolean. The manager
 * holds no state besides the DAL reference, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class StoreManager
    {
        /// <summary>
        /// Data access for stores; every public method reaches storage only through this field.
        /// </summary>
        private readonly IStoreDAL _storeDAL;

        public StoreManager(IStoreDAL storeDAL)
        {
            _storeDAL = storeDAL;
        }

        public List<StoresForShopping> GetStoresForShopping()
        {
            return _storeDAL.GetStoresForShopping();
        }

        public List<StoresForShopping> GetStoresForAdmin()
        {
            return _storeDAL.GetAllStoresDropDown();
        }

        public InformationWholesale GetIndexInformationWholesale(RequestStoreId request)
        {
            return _storeDAL.GetIndexInformationWholesale(request.storeId);
        }

        public InformationWholesaleProfile GetInformationWholesaleProfile(RequestStoreId request)
        {
            return _storeDAL.GetInformationWholesaleProfile(request.storeId);
        }

        /// <summary>
        /// Returns true when the DAL call completes and false when it throws any exception; the
        /// exception itself is not passed on to the caller.
        /// </summary>
        public bool UpdateInformationWholesaleProfile(RequestInformationWholesaleProfile request)
        {
            bool result = true;
            try
            {
                _storeDAL.UpdateInformationWholesaleProfile(request);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds one page of the admin store list. A count query filtered by storeName gives the
        /// total, which is divided by the page size and rounded up: 45 rows with size 10 gives 4.5
        /// and so 5 pages. If either DAL call throws, the default pagination object created first
        /// is returned instead.
        /// </summary>
        public GetStoreForAdminPagination GetStoreForAdmin(RequestStoreForAdmin request)
        {
            var returnGetStores = new GetStoreForAdminPagination();
            try
            {
                var rowCount = _storeDAL.GetCountStoreForAdmin(request.storeName);
                // Casting to double before dividing keeps the fraction for Math.Ceiling; integer
                // division would drop the last partial page.
                var countTotal = (double)rowCount / request.size;
                returnGetStores = new GetStoreForAdminPagination
                {
                    totalPages = (int)Math.Ceiling(countTotal),
                    page = request.number,
                    size = request.size,
                    storeForAdmin = _storeDAL.GetStoreForAdmin(request)
                };
                return returnGetStores;
            }
            catch (Exception)
            {
            }
            return returnGetStores;
        }

        public void SaveStore(RequestSaveStore request)
        {
            var parameters = TranslateSaveStore(request);
            _storeDAL.SaveStore(parameters);
        }

        /// <summary>
        /// Copies the request field by field and sets creationTime from the server's local clock,
        /// so the stored time comes from here rather than from the caller.
        /// </summary>
        private SaveStore TranslateSaveStore(RequestSaveStore request)
        {
            return new SaveStore()
            {
                storeName = request.storeName,
                isWarehouse = request.isWarehouse,
                active = request.active,
                reference = request.reference,
                phone = request.phone,
                address = request.address,
                mail = request.mail,
                orderList = request.orderList,
                latitude = request.latitude,
                longitude = request.longitude,
                creationUser = request.creationUser,
                creationTime = DateTime.Now,
            };
        }

        public void UpdateStore(RequestUpdateStore request)
        {
            var parameters = TranslateUpdateStore(request);
            _storeDAL.UpdateStore(parameters);
        }

        /// <summary>
        /// Same mapping as TranslateSaveStore plus storeId. Updates also set creationUser and
        /// creationTime, with the time taken from DateTime.Now at the moment of the call.
        /// </summary>
        private UpdateStore TranslateUpdateStore(RequestUpdateStore request)
        {
            return new UpdateStore()
            {
                storeId = request.storeId,
                storeName = request.storeName,
                isWarehouse = request.isWarehouse,
                active = request.active,
                reference = request.reference,
                phone = request.phone,
                address = request.address,
                mail = request.mail,
                orderList = request.orderList,
                latitude = request.latitude,
                longitude = request.longitude,
                creationUser = request.creationUser,
                creationTime = DateTime.Now,
            };
        }

        public StoreDetailForAdmin DetailStoreForAdmin(RequestStoreId request)
        {
            return _storeDAL.DetailStoreForAdmin(request.storeId);
        }
    }
}
