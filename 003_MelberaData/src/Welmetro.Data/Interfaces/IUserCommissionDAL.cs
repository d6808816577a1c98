/*
 * Contract for user commissions: registration, historical, total and to-be-collected amounts,
 * per-period clean and update steps for patron, retirement, RTI and team bonuses, administrator
 * listing, reports, and edits by commission id.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Melbera.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IUserCommissionDAL
    {
        void RegisterUserCommission(UserCommission userCommission);
        double GetHistoricalCommissionByUser(int userId);
        double GetTotalCommissionByUser(int userId);
        CommissionByUser GetCommissionByUser(int userId, int commissionPeriodId);
        DetailPatronBonus GetDetailPatronBonus(int commissionId);
        DetailRetirementBonus GetDetailRetirementBonusByUser(int commissionId);
        /// <summary>
        /// Patron and retirement bonuses each have a clean method for a whole period, a network
        /// read for one user and period, and an update that takes a data object.
        /// </summary>
        void CleanPatronBonusByPeriod(int commissionPeriodId);
        List<UserNetworkForPatronBonus> GetUserNetworkForPatronBonus(int userId, int commissionPeriodId);
        void UpdatePatronBonusByPeriod(DataForUpdatePatronBonus dataForUpdatePatron);
        void CleanRetirementBonusByPeriod(int commissionPeriodId);
        List<UserNetworkForRetirementBonus> GetUserNetworkForRetirementBonus(int userId, int commissionPeriodId);
        void UpdateRetirementBonusByPeriod(DataForUpdateRetirementBonus dataForUpdateBonus);
        void CleanRTIBonusByPeriod(int commissionPeriodId);
        /// <summary>
        /// The RTI update takes only the period id, unlike the patron and retirement updates, which
        /// take prepared data.
        /// </summary>
        void UpdateRTIBonusByPeriod(int commissionPeriodId);
        /// <summary>
        /// The count and the list share RequestUserCommissionForAdmin.
        /// </summary>
        int CountCommissionForAdmin(RequestUserCommissionForAdmin request);
        List<UserCommissionForAdmin> GetCommissionForAdmin(RequestUserCommissionForAdmin request);
        List<ReportNetworkWithCommission> GetReportNetworkWithCommission(int commissionPeriodId);
        List<ReportGeneralCommission> GetReportGeneralCommission(int commissionPeriodId);
        double GetCommissionToBeCollected(int userId);
        DetailCommissionByCommissionId GetDetailCommissionByCommissionId(RequestCommissionId request);
        void UpdateCommissionUserByCommissionId(RequestUpdateCommissionByCommissionId request);
        List<UsersWithComission> GetUsersWithComission(int commissionPeriodId);
        /// <summary>
        /// Team bonus methods: clean per period, evaluations per period, rules with no parameters,
        /// and an update for one user and period.
        /// </summary>
        void CleanTeamBonus(int commissionPeriodId);
        List<UserEvaluationForTeamBonus> GetUserEvaluationForTeamBonus(int commissionPeriodId);
        List<RulesTeamBonusForRecalculation> GetRulesTeamBonus();
        void UpdateTeamBonusCommission(UpdateTeamBonusCommission request);
        /// <summary>
        /// Reads a patron bonus amount for one user in one commission period.
        /// </summary>
        double GetPatronBonusCommissionByPatronId(int userId, int commissionPeriodId);
    }
}
