/*
 * Handles wholesale commission money for stores: a summary view, paged movement lists for store
 * users and admins, recording outgoing requests and incoming payments, and bulk posting of a
 * period's earned commissions. Write methods build a data-layer entity with fixed type and status
 * strings, local timestamps and user id 1, then pass it on. They return false instead of throwing
 * when anything in their try block fails. InsertComissionWholesaleTobeReceived chains three
 * data-layer calls in order: clean the period's admin movements, read the stores with commission,
 * then save one incoming movement per store in parallel.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Melbera.Entities.Request;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Welmetro.Domain
{
    public class CommissionWholesaleManager
    {
        private readonly ICommissionWholesaleDAL _commissionWholesaleDAL;

        public CommissionWholesaleManager(ICommissionWholesaleDAL commissionWholesaleDAL)
        {
            _commissionWholesaleDAL = commissionWholesaleDAL;
        }

        /// <summary>
        /// The three figures come from separate reads. The current commission is scoped to the
        /// store and the requested period; history and the amount still to be collected are scoped
        /// to the store only.
        /// </summary>
        public CommissionWholesaleByViewStore CommissionWholesaleByView(RequestCommissionWholesaleByViewStore request)
        {
            var result = new CommissionWholesaleByViewStore()
            {
                CurrentCommission = _commissionWholesaleDAL.GetCurrentCommissionWholesale(request.storeId, request.commissionPeriodId),
                HistoryCommission = _commissionWholesaleDAL.GetHistoryCommissionWholesale(request.storeId),
                CommissionToBeCollected = _commissionWholesaleDAL.GetCommissionWholesaleToBeCollected(request.storeId)
            };

            return result;
        }

        public GetMovementOfCommitteesWholesalePagination GetMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request)
        {
            // Count and page use the same request, so the total follows the same filters as the
            // rows. For example, 7 movements at size 5 give 1.4, so 2 pages.
            var divided = _commissionWholesaleDAL.GetCountMovementOfCommitteesWholesaleForUser(request) / (double)request.size;

            var result = new GetMovementOfCommitteesWholesalePagination()
            {
                TotalPages = (int)Math.Ceiling(divided),
                Page = request.number,
                Size = request.size,
                MovementOfCommitteesWholesaleForUser = _commissionWholesaleDAL.GetMovementOfCommitteesWholesaleForUser(request)
            };

            return result;
        }

        /// <summary>
        /// A store-side request is always saved as a "Salida" movement with status "Pendiente" and
        /// an empty observation. Both user fields are fixed to 1 rather than taken from the
        /// request.
        /// </summary>
        public bool SaveMovementOfCommitteesWholesale(RequestSaveMovementOfCommitteesWholesaleByUser request)
        {
            var result = true;
            try 
            {
                var save = new SaveMovementOfCommitteesWholesale()
                {
                    StoreId = request.storeId,
                    TypeOfMovement = "Salida",
                    Concept = request.concept,
                    Receipt = request.receipt,
                    FileName = request.fileName,
                    Amount = request.amount,
                    Status = "Pendiente",
                    Observation = "",
                    CreationTime = DateTime.Now,
                    LastModifierTime = DateTime.Now,
                    CreationUser = 1,
                    LastModifierUser = 1
                };

                _commissionWholesaleDAL.SaveMovementOfCommitteesWholesale(save);
            }
            catch (Exception) 
            {
                // Any exception, whether from building the entity or from the data layer, becomes
                // false, so callers get no error detail.
                result = false;
            }

            return result;
        }

        public GetMovementOfCommitteesWholesalePaginationForAdmin GetMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request)
        {
            var divided = _commissionWholesaleDAL.GetCountMovementOfCommitteesWholesaleForAdmin(request) / (double)request.size;

            var result = new GetMovementOfCommitteesWholesalePaginationForAdmin()
            {
                TotalPages = (int)Math.Ceiling(divided),
                Page = request.number,
                Size = request.size,
                MovementOfCommitteesWholesaleForAdmin = _commissionWholesaleDAL.GetMovementOfCommitteesWholesaleForAdmin(request)
            };

            return result;
        }

        /// <summary>
        /// Admin-entered movements are saved as "Ingreso" with status "Realizado" and carry the
        /// commission period id. Unlike the store-side save, they have no receipt or file name.
        /// </summary>
        public bool SaveMovementOfCommitteesWholesaleForAdmin(RequestSaveMovementOfCommitteesWholesaleByAdmin request)
        {
            var result = true;
            try
            {
                var save = new SaveMovementOfCommitteesWholesaleForAdmin()
                {
                    StoreId = request.storeId,
                    TypeOfMovement = "Ingreso",
                    Concept = request.concept,
                    Amount = request.amount,
                    Status = "Realizado",
                    CommissionPeriodId = request.commissionPeriodId,
                    CreationTime = DateTime.Now,
                    LastModifierTime = DateTime.Now,
                    CreationUser = 1,
                    LastModifierUser = 1
                };

                _commissionWholesaleDAL.SaveMovementOfCommitteesWholesaleForAdmin(save);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public bool UpdateMovementOfCommitteesWholesaleForAdmin(RequestUpdateMovementOfCommitteesWholesaleByAdmin request)
        {
            var result = true;
            try
            {
                // Status, observation and file name come from the request, so an admin update can
                // change the state set at creation. Only the modifier fields are stamped here,
                // with the local time and user 1.
                var save = new UpdateMovementOfCommitteesWholesaleByAdmin()
                {
                    Concept = request.concept,
                    Amount = request.amount,
                    Status = request.status,
                    FileName = request.fileName,
                    MovementOfCommitteesWholesaleId = request.movementOfCommitteesWholesaleId,
                    StoreId = request.storeId,                    
                    CommissionPeriodId = request.commissionPeriodId,
                    Observation = request.observation,
                    LastModifierTime = DateTime.Now,
                    LastModifierUser = 1
                };

                _commissionWholesaleDAL.UpdateMovementOfCommitteesWholesaleForAdmin(save);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public bool InsertComissionWholesaleTobeReceived(RequestCommissionPeriodId request)
        {
            var result = true;
            try
            {
                // The clean call runs to completion before the store list is read or any save
                // starts. If it throws, nothing else runs and the method returns false.
                _commissionWholesaleDAL.CleanMovementOfCommitteesWholesaleForAdmin(request.CommissionPeriodId);

                var listWholesaleWithComission = _commissionWholesaleDAL.GetWholesaleWithComission(request.CommissionPeriodId);

                // When no store has commission, the loop is skipped and the method still returns
                // true.
                if (listWholesaleWithComission.Any()) 
                {
                    // The Select is lazy, so each entity and its DateTime.Now stamps are built as
                    // Parallel.ForEach pulls it, with at most five saves running at once. Each
                    // store's AmountCommission becomes the amount, and the period name becomes the
                    // concept.
                    Parallel.ForEach(listWholesaleWithComission.Select(s => new SaveMovementOfCommitteesWholesaleForAdmin()
                    {
                        StoreId = s.StoreId,
                        TypeOfMovement = "Ingreso",
                        Concept = s.PeriodName,
                        Amount = s.AmountCommission,
                        Status = "Realizado",
                        CommissionPeriodId = request.CommissionPeriodId,
                        CreationTime = DateTime.Now,
                        LastModifierTime = DateTime.Now,
                        CreationUser = 1,
                        LastModifierUser = 1
                    }), new ParallelOptions { MaxDegreeOfParallelism = 5 }, group =>
                    {
                        _commissionWholesaleDAL.SaveMovementOfCommitteesWholesaleForAdmin(group);
                    });
                }
            }
            catch (Exception)
            {
                // A failing save surfaces from Parallel.ForEach as an AggregateException, which
                // this catch turns into false. Saves that finished before the failure are not
                // undone here.
                result = false;
            }

            return result;
        }

        public DetailMovementOfCommitteesWholesale GetDetailMovementOfCommitteesWholesale(RequestMovementOfCommitteesWholesaleId request)
        {
            return _commissionWholesaleDAL.GetDetailMovementOfCommitteesWholesale(request);
        }
    }
}
