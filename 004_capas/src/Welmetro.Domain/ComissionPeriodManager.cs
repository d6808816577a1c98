/*
 * Manages commission periods: drop-down lists, a paged admin grid, and create and update from
 * request objects stamped with the local time. It also handles switching which period is active.
 * Create and update first map the request into a data-layer entity through a private translator,
 * then pass that entity to the period data layer. CommissionPeriodActive is the only method that
 * uses both injected layers. After the period switch, it asks the store-inventory layer to back up
 * stock for the period whose end date has passed. No exception is caught anywhere in this class,
 * so data-layer failures reach the caller.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Melbera.Entities.Request;
using Melbera.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welmetro.Domain
{
    public class ComissionPeriodManager
    {
        private readonly IComissionPeriodDAL _comissionPeriodDAL;
        private readonly IStoreInventoryDAL _storeInventoryDAL;

        public ComissionPeriodManager(IComissionPeriodDAL comissionPeriodDAL,
                                      IStoreInventoryDAL storeInventoryDAL)
        {
            _comissionPeriodDAL = comissionPeriodDAL;
            _storeInventoryDAL = storeInventoryDAL;
        }

        public List<CommissionPeriodDropDown> GetComissionPeriodForComission()
        {
            return _comissionPeriodDAL.GetComissionPeriodForComission();
        }

        public List<CommissionPeriodDropDown> ListAllCommissionPeriod()
        {
            return _comissionPeriodDAL.ListAllCommissionPeriod();
        }

        public GetCommissionPeriodForAdminPagination GetCommissionPeriodForAdmin(RequestCommissionPeriodForAdmin request)
        {
            // The page total counts only rows matching periodName and rounds up. 41 periods at
            // size 20 give 2.05, so 3 pages.
            var divided = _comissionPeriodDAL.GetCountCommissionPeriodForAdmin(request.periodName) / (double)request.size;

            var result = new GetCommissionPeriodForAdminPagination()
            {
                totalPages = (int)Math.Ceiling(divided),
                page = request.number,
                size = request.size,
                commissionPeriodForAdmin = _comissionPeriodDAL.GetCommissionPeriodForAdmin(request)
            };

            return result;
        }

        public void CreateCommissionPeriod(RequestCreateCommissionPeriod request)
        {
            var createCommissionPeriod = TranslateCreateCommissionPeriod(request);
            _comissionPeriodDAL.CreateCommissionPeriod(createCommissionPeriod);
        }

        /// <summary>
        /// Request fields are copied unchanged. CreationTime comes from the server's local clock,
        /// not from the request.
        /// </summary>
        private CreateCommissionPeriod TranslateCreateCommissionPeriod(RequestCreateCommissionPeriod request)
        {
            return new CreateCommissionPeriod()
            {
                PeriodName = request.PeriodName,
                StartDate = request.StartDate,
                EndDate = request.EndDate,
                Status = request.Status,
                NetworkPeriodId = request.NetworkPeriodId,
                CreationUser = request.CreationUser,
                CreationTime = DateTime.Now
            };
        }

        public void UpdateCommissionPeriod(RequestUpdateCommissionPeriod request)
        {
            var updateCommissionPeriod = TranslateUpdateCommissionPeriod(request);
            _comissionPeriodDAL.UpdateCommissionPeriod(updateCommissionPeriod);
        }

        /// <summary>
        /// As with create, the modifier time is taken from the local clock at the moment of
        /// translation. LastModifierUser comes from the request.
        /// </summary>
        private UpdateCommissionPeriod TranslateUpdateCommissionPeriod(RequestUpdateCommissionPeriod request)
        {
            return new UpdateCommissionPeriod()
            {
                CommissionPeriodId = request.CommissionPeriodId,
                NetworkPeriodId = request.NetworkPeriodId,
                PeriodName = request.PeriodName,
                StartDate = request.StartDate,
                EndDate = request.EndDate,
                Status = request.Status,
                LastModifierTime = DateTime.Now,
                LastModifierUser = request.LastModifierUser
            };
        }

        /// <summary>
        /// Acts only when the data layer returns exactly two periods and the current local time is
        /// later than the first entry's EndDate. If the result is null, has a different count, or
        /// the first period has not ended, nothing happens.
        /// </summary>
        public void CommissionPeriodActive() 
        {
            var localDate = DateTime.Now;
            var commissionPeriodForActive = _comissionPeriodDAL.GetCommissionPeriodForActive();
            if (commissionPeriodForActive != null && commissionPeriodForActive.Count == 2 && localDate > commissionPeriodForActive.FirstOrDefault().EndDate)
            {
                // The last entry's ids go in the first and third arguments, and the first entry's
                // ids go in the second and fourth. The row order returned by
                // GetCommissionPeriodForActive therefore decides which period plays which role.
                _comissionPeriodDAL.ActivePeriods(commissionPeriodForActive.LastOrDefault().CommissionPeriodId,
                                                  commissionPeriodForActive.FirstOrDefault().CommissionPeriodId,
                                                  commissionPeriodForActive.LastOrDefault().NetworkPeriodId,
                                                  commissionPeriodForActive.FirstOrDefault().NetworkPeriodId);
                // Runs only after ActivePeriods returns normally. If that call throws, no stock
                // backup is made.
                _storeInventoryDAL.GenerateBackupStockForPeriodCommission(commissionPeriodForActive.FirstOrDefault().CommissionPeriodId);
            }
        }

        public DetailCommissionPeriod GetCommissionPeriodDetailForAdmin(RequestCommissionPeriodId request)
        {
            return _comissionPeriodDAL.GetCommissionPeriodDetailForAdmin(request);
        }

        public CommissionPeriod GetCommissionPeriodActive() 
        {
            return _comissionPeriodDAL.GetCommissionPeriodActive();
        }
    }
}
