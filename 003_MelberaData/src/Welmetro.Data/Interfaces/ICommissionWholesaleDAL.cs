/*
 * Contract for wholesale store commissions: history, current-period and to-be-collected amounts
 * per store, movement listings for store users and administrators, and saving a commission per
 * period.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface ICommissionWholesaleDAL
    {
        double GetHistoryCommissionWholesale(int storeId);
        /// <summary>
        /// This needs a commission period id, unlike the history and to-be-collected totals, which
        /// take only a store.
        /// </summary>
        double GetCurrentCommissionWholesale(int storeId, int commissionPeriodId);
        double GetCommissionWholesaleToBeCollected(int storeId);
        void SaveMovementOfCommitteesWholesale(SaveMovementOfCommitteesWholesale saveData);
        /// <summary>
        /// Each count takes the same request as its list method, so callers can report a total
        /// alongside the rows.
        /// </summary>
        int GetCountMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request);
        List<MovementOfCommitteesWholesaleForUser> GetMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request);
        int GetCountMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request);
        List<MovementOfCommitteesWholesaleForAdmin> GetMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request);
        void SaveMovementOfCommitteesWholesaleForAdmin(SaveMovementOfCommitteesWholesaleForAdmin saveData);
        void UpdateMovementOfCommitteesWholesaleForAdmin(UpdateMovementOfCommitteesWholesaleByAdmin saveData);
        /// <summary>
        /// Works on a whole commission period rather than on one movement.
        /// </summary>
        void CleanMovementOfCommitteesWholesaleForAdmin(int commissionPeriodId);
        DetailMovementOfCommitteesWholesale GetDetailMovementOfCommitteesWholesale(RequestMovementOfCommitteesWholesaleId request);
        List<WholesaleWithComission> GetWholesaleWithComission(int commissionPeriodId);
        /// <summary>
        /// Takes period, store and amount as separate values rather than as an entity.
        /// </summary>
        void SaveCommissionWholesale(int commissionPeriodId, int storeId, double amount);
    }
}
