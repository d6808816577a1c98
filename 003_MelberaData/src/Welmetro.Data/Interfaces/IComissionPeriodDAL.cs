/*
 * Contract for commission period data: dropdown lists, user period ids, the active period,
 * administrator search with a count and a detail view, and creation and update. The administrator
 * request types come from the Melbera request namespace.
 */
using Welmetro.Entities;
using Melbera.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IComissionPeriodDAL
    {
        List<CommissionPeriodDropDown> GetComissionPeriodForComission();
        List<CommissionPeriodDropDown> ListAllCommissionPeriod();
        List<int> GetCommissionPeriodForUser();
        List<CommissionPeriodForActive> GetCommissionPeriodForActive();
        /// <summary>
        /// Takes paired commission and network period ids, one to mark active and one inactive, in
        /// a single call.
        /// </summary>
        void ActivePeriods(int commissionPeriodIdActive, int commissionPeriodIdInactive, int networkPeriodActive, int networkPeriodInactive);
        /// <summary>
        /// The count filters by period name only, while the list takes a request object, so callers
        /// must keep the two filters in step.
        /// </summary>
        int GetCountCommissionPeriodForAdmin(string periodName);
        List<CommissionPeriodForAdmin> GetCommissionPeriodForAdmin(RequestCommissionPeriodForAdmin request);
        void CreateCommissionPeriod(CreateCommissionPeriod request);
        void UpdateCommissionPeriod(UpdateCommissionPeriod request);
        DetailCommissionPeriod GetCommissionPeriodDetailForAdmin(RequestCommissionPeriodId request);
        CommissionPeriod GetCommissionPeriodActive();
    }
}
