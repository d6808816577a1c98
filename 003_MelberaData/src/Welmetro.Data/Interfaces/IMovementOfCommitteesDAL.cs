/*
 * Contract for committees movements of network users, in the same shape as the wholesale contract:
 * user and administrator listings with counts, saves, updates, detail and reporting.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IMovementOfCommitteesDAL
    {
        int GetCountMovementOfCommitteesForUser(RequestMovementOfCommittees request);
        List<MovementOfCommitteesForUser> GetMovementOfCommitteesForUser(RequestMovementOfCommittees request);
        /// <summary>
        /// The user save and the administrator save take different entity types.
        /// </summary>
        void SaveMovementOfCommittees(SaveMovementOfCommitteesForUser saveData);
        int GetCountMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request);
        List<MovementOfCommitteesForAdmin> GetMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request);
        void SaveMovementOfCommitteesForAdmin(SaveMovementOfCommitteesForAdmin saveData);
        void UpdateMovementOfCommitteesForAdmin(UpdateMovementOfCommitteesByAdmin saveData);
        /// <summary>
        /// Takes only a commission period id, so it works on the whole period.
        /// </summary>
        void CleanMovementOfCommitteesForAdmin(int commissionPeriodId);
        DetailMovementOfCommittees GetDetailMovementOfCommittees(RequestMovementOfCommitteesId request);
        /// <summary>
        /// Report rows take their own request type and have no count method beside them.
        /// </summary>
        List<MovementOfCommitteesForReport> GetMovementOfCommitteesForReport(RequestMovementOfCommitteesForReport request);
    }
}
