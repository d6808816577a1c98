/*
 * Serves an admin view of store balances as pages, and reports whether a balance update worked as
 * a bool instead of throwing. The class keeps no state beyond the injected data layer, so every
 * call goes straight to that layer.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System;

namespace Welmetro.Domain
{
    public class AvailableBalanceManager
    {
        private readonly IAvailableBalanceDAL _availableBalanceDAL;

        public AvailableBalanceManager(IAvailableBalanceDAL availableBalanceDAL)
        {
            _availableBalanceDAL = availableBalanceDAL;
        }

        public GetAvailableBalanceForAdminPagination GetAvailableBalanceForAdmin(RequestAvailableBalanceForAdmin request) 
        {
            // The count is filtered by storeId alone. Dividing as double lets the ceiling count a
            // partial last page: 23 rows at size 10 give 2.3, so 3 pages, and 0 rows give 0 pages.
            // request.size has to be positive for the page count to mean anything.
            var divided = _availableBalanceDAL.GetCountAvailableBalanceForAdmin(request.storeId) / (double)request.size;

            var result = new GetAvailableBalanceForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(divided),
                Page = request.number,
                Size = request.size,
                AvailableBalanceForAdmin = _availableBalanceDAL.GetAvailableBalanceForAdmin(request)
            };

            return result;
        }

        public bool UpdateAvailableBalance(RequestUpdateAvailableBalance request)
        {
            var result = true;
            // Any exception from the data layer is swallowed and turned into false.
            try
            {
                _availableBalanceDAL.UpdateAvailableBalance(request);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
    }
}
