/*
 * Reads and writes user commission data in SQL Server through Dapper. Each public method opens its
 * own SqlConnection from AppSettings.DefaultConnection, fills a DynamicParameters set and runs one
 * stored procedure in the dbo schema. The class holds no fields, so calls share no state and no
 * transaction: a Clean call and a later Update call for the same period commit separately. Void
 * methods let any exception reach the caller, while value-returning methods catch every exception
 * and return their starting value, such as 0, an empty list or a new object. Every command uses
 * commandTimeout 0, which ADO.NET treats as no time limit.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Welmetro.Entities.Request;
using Melbera.Entities;
using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    /// <summary>
    /// Stateless, so one instance can serve any number of callers; the connection string is read
    /// again on every call.
    /// </summary>
    public class UserCommissionDAL: IUserCommissionDAL
    {
        /// <summary>
        /// Saves one commission row from the given entity's bonus amounts and audit fields; a null
        /// argument throws a NullReferenceException, which reaches the caller.
        /// </summary>
        public void RegisterUserCommission(UserCommission userCommission)
        {
            try
            {
                // The using block disposes the connection when the procedure returns or throws, so
                // no connection outlives a call.
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserId", userCommission.UserId);
                    parameters.Add("@CommissionPeriodId", userCommission.CommissionPeriodId);
                    parameters.Add("@PatronBonus", userCommission.PatronBonus);
                    parameters.Add("@RetirementBonus", userCommission.RetirementBonus);
                    parameters.Add("@RtiBonus", userCommission.RtiBonus);
                    // Creation and modification times and users are taken as given; nothing here
                    // fills them in.
                    parameters.Add("@CreationTime", userCommission.CreationTime);
                    parameters.Add("@LastModifierTime", userCommission.LastModifierTime);
                    parameters.Add("@CreationUser", userCommission.CreationUser);
                    parameters.Add("@LastModifierUser", userCommission.LastModifierUser);

                    // Execute returns an affected-row count, which is discarded, so the caller
                    // gets no sign of whether a row was written.
                    db.Execute("[dbo].[usp_SaveUserCommission]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, so this catch behaves the same as
                // having no try block.
                throw;
            }
        }
        /// <summary>
        /// Returns the first column of the first row as a double. With no rows FirstOrDefault gives
        /// 0, and any exception is swallowed and also gives 0, so an empty history and a failed
        /// query return the same value.
        /// </summary>
        public double GetHistoricalCommissionByUser(int userId)
        {
            double result = 0;
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserId", userId);
                    result = db.Query<double>("[dbo].[usp_GetHistoricalCommissionByUser]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Runs usp_GetCurrentCommissionByUser, not a procedure named after "total"; the rules for
        /// empty results and errors match GetHistoricalCommissionByUser.
        /// </summary>
        public double GetTotalCommissionByUser(int userId)
        {
            double result = 0;
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserId", userId);
                    result = db.Query<double>("[dbo].[usp_GetCurrentCommissionByUser]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Looks up one commission row for a user and period.
        /// </summary>
        public CommissionByUser GetCommissionByUser(int userId, int commissionPeriodId)
        {
            // This new instance is returned only when an exception happens before the assignment
            // below; when the query succeeds with no rows, FirstOrDefault replaces it with null.
            CommissionByUser result = new CommissionByUser();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserId", userId);
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    // Dapper maps result columns to CommissionByUser properties by name; columns
                    // with no matching property are ignored.
                    result = db.Query<CommissionByUser>("[dbo].[usp_GetCommissionByUser]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Keyed by a commission id, not a user id, even though the procedure name ends in ByUser.
        /// </summary>
        public DetailPatronBonus GetDetailPatronBonus(int commissionId)
        {
            DetailPatronBonus result = new DetailPatronBonus();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionId", commissionId);
                    // No rows gives null; a failure leaves the fresh DetailPatronBonus from above
                    // in place, so callers must handle both null and an empty object.
                    result = db.Query<DetailPatronBonus>("[dbo].[usp_GetDetailPatronBonusByUser]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Same pattern as GetDetailPatronBonus: no rows gives null, an exception gives an empty
        /// DetailRetirementBonus.
        /// </summary>
        public DetailRetirementBonus GetDetailRetirementBonusByUser(int commissionId)
        {
            DetailRetirementBonus result = new DetailRetirementBonus();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionId", commissionId);
                    result = db.Query<DetailRetirementBonus>("[dbo].[usp_GetDetailRetirementBonusByUser]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Runs the patron-bonus clean procedure for a whole period; only the period id is sent, so
        /// it is not limited to one user.
        /// </summary>
        public void CleanPatronBonusByPeriod(int commissionPeriodId)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    // Errors rethrow below, so a failed clean stops the caller before any
                    // follow-up update it would make.
                    db.Execute("[dbo].[usp_CleanPatronBonusByPeriod]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns every row the procedure yields for the user and period, or an empty list if it
        /// returns none or throws.
        /// </summary>
        public List<UserNetworkForPatronBonus> GetUserNetworkForPatronBonus(int userId, int commissionPeriodId)
        {
            List<UserNetworkForPatronBonus> result = new List<UserNetworkForPatronBonus>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserID", userId);
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    // ToList runs inside the using block, so all rows are read while the
                    // connection is still open.
                    result = db.Query<UserNetworkForPatronBonus>("[dbo].[usp_GetUserNetworkForPatronBonus]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Writes one user's patron bonus for a period together with seven level values; the
        /// request must be non-null or a NullReferenceException reaches the caller.
        /// </summary>
        public void UpdatePatronBonusByPeriod(DataForUpdatePatronBonus dataForUpdatePatron)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@PatronBonus", dataForUpdatePatron.PatronBonus);
                    parameters.Add("@CommissionPeriodId", dataForUpdatePatron.CommissionPeriodId);
                    parameters.Add("@UserId", dataForUpdatePatron.UserId);
                    // Level1 to Level7 are passed one to one from the request; the procedure
                    // receives exactly these seven level parameters.
                    parameters.Add("@Level1", dataForUpdatePatron.Level1);
                    parameters.Add("@Level2", dataForUpdatePatron.Level2);
                    parameters.Add("@Level3", dataForUpdatePatron.Level3);
                    parameters.Add("@Level4", dataForUpdatePatron.Level4);
                    parameters.Add("@Level5", dataForUpdatePatron.Level5);
                    parameters.Add("@Level6", dataForUpdatePatron.Level6);
                    parameters.Add("@Level7", dataForUpdatePatron.Level7);
                    db.Execute("[dbo].[usp_UpdatePatronBonusByPeriod]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Retirement counterpart of CleanPatronBonusByPeriod, sending only the period id and
        /// rethrowing any error.
        /// </summary>
        public void CleanRetirementBonusByPeriod(int commissionPeriodId)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    db.Execute("[dbo].[usp_CleanRetirementBonusByPeriod]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Same shape as GetUserNetworkForPatronBonus but maps rows to
        /// UserNetworkForRetirementBonus; errors give an empty list.
        /// </summary>
        public List<UserNetworkForRetirementBonus> GetUserNetworkForRetirementBonus(int userId, int commissionPeriodId)
        {
            List<UserNetworkForRetirementBonus> result = new List<UserNetworkForRetirementBonus>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserID", userId);
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    result = db.Query<UserNetworkForRetirementBonus>("[dbo].[usp_GetUserNetworkForRetirementBonus]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Writes one user's retirement bonus for a period with nine level values taken from the
        /// request.
        /// </summary>
        public void UpdateRetirementBonusByPeriod(DataForUpdateRetirementBonus dataForUpdateBonus)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@RetirementBonus", dataForUpdateBonus.RetirementBonus);
                    parameters.Add("@CommissionPeriodId", dataForUpdateBonus.CommissionPeriodId);
                    parameters.Add("@UserId", dataForUpdateBonus.UserId);
                    parameters.Add("@Level1", dataForUpdateBonus.Level1);
                    parameters.Add("@Level2", dataForUpdateBonus.Level2);
                    parameters.Add("@Level3", dataForUpdateBonus.Level3);
                    parameters.Add("@Level4", dataForUpdateBonus.Level4);
                    parameters.Add("@Level5", dataForUpdateBonus.Level5);
                    parameters.Add("@Level6", dataForUpdateBonus.Level6);
                    parameters.Add("@Level7", dataForUpdateBonus.Level7);
                    parameters.Add("@Level8", dataForUpdateBonus.Level8);
                    parameters.Add("@Level9", dataForUpdateBonus.Level9);
                    // @Level10 is not read from the request; every call sends 0 for it.
                    parameters.Add("@Level10", 0);
                    db.Execute("[dbo].[usp_UpdateRetirementBonusByPeriod]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Runs the RTI clean procedure for one period; exceptions reach the caller.
        /// </summary>
        public void CleanRTIBonusByPeriod(int commissionPeriodId)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    db.Execute("[dbo].[usp_CleanRTIBonusByPeriod]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Only the period id is sent: unlike the patron and retirement updates, no user id, amount
        /// or level values come from the caller.
        /// </summary>
        public void UpdateRTIBonusByPeriod(int commissionPeriodId)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    db.Execute("[dbo].[usp_UpdateRTIBonusByPeriod]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Counts the admin commission rows for the given filters; it sends the same user, names
        /// and period values as GetCommissionForAdmin but no paging values.
        /// </summary>
        public int CountCommissionForAdmin(RequestUserCommissionForAdmin request)
        {
            int result = 0;
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    // A null request throws inside the try, so the exception is swallowed and the
                    // count is 0.
                    parameters.Add("@UserId", request.userId);
                    parameters.Add("@Names", request.names);
                    parameters.Add("@CommissionPeriodId", request.commissionPeriodId);
                    // FirstOrDefault on an int gives 0 when the procedure returns no rows.
                    result = db.Query<int>("[dbo].[usp_GetCountCommissionForAdmin]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Fetches one page of admin commission rows; Number and Size are passed unchanged, so any
        /// range check is left to the procedure.
        /// </summary>
        public List<UserCommissionForAdmin> GetCommissionForAdmin(RequestUserCommissionForAdmin request)
        {
            List<UserCommissionForAdmin> result = new List<UserCommissionForAdmin>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    // For example, a request with number 2 and size 20 sends @Number = 2 and @Size
                    // = 20; how they pick the rows depends on the procedure.
                    parameters.Add("@Number", request.number);
                    parameters.Add("@Size", request.size);
                    parameters.Add("@UserId", request.userId);
                    parameters.Add("@Names", request.names);
                    parameters.Add("@CommissionPeriodId", request.commissionPeriodId);
                    // A failure or a null request yields an empty list, the same as a page with no
                    // rows.
                    result = db.Query<UserCommissionForAdmin>("[dbo].[usp_GetCommissionForAdmin]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Report rows for one period; the whole result set is loaded into memory at once.
        /// </summary>
        public List<ReportNetworkWithCommission> GetReportNetworkWithCommission(int commissionPeriodId)
        {
            List<ReportNetworkWithCommission> result = new List<ReportNetworkWithCommission>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    result = db.Query<ReportNetworkWithCommission>("[dbo].[usp_GetReportNetworkWithCommission]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// General commission report for a period, with the same empty-list result on error as the
        /// other list reads.
        /// </summary>
        public List<ReportGeneralCommission> GetReportGeneralCommission(int commissionPeriodId)
        {
            List<ReportGeneralCommission> result = new List<ReportGeneralCommission>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    result = db.Query<ReportGeneralCommission>("[dbo].[usp_GetReportGeneralCommission]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Returns a single double for the user; no rows and any exception both give 0.
        /// </summary>
        public double GetCommissionToBeCollected(int userId)
        {
            double result = 0;
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserId", userId);
                    result = db.Query<double>("[dbo].[usp_GetCommissionToBeCollected]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// Fetches one commission's detail by id from a request object; a null request throws
        /// inside the try and returns the new empty DetailCommissionByCommissionId.
        /// </summary>
        public DetailCommissionByCommissionId GetDetailCommissionByCommissionId(RequestCommissionId request)
        {
            DetailCommissionByCommissionId result = new DetailCommissionByCommissionId();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionId", request.CommissionId);
                    // When the id matches no row, FirstOrDefault returns null instead of the empty
                    // instance created above.
                    result = db.Query<DetailCommissionByCommissionId>("[dbo].[usp_GetDetailCommissionByCommissionId]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Sets the patron, retirement, RTI and extra bonus amounts on one commission row,
        /// identified by CommissionId.
        /// </summary>
        public void UpdateCommissionUserByCommissionId(RequestUpdateCommissionByCommissionId request)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionId", request.CommissionId);
                    parameters.Add("@PatronBonus", request.PatronBonus);
                    parameters.Add("@RetirementBonus", request.RetirementBonus);
                    parameters.Add("@RtiBonus", request.RtiBonus);
                    // ExtraBonus is sent only here; RegisterUserCommission has no such parameter.
                    parameters.Add("@ExtraBonus", request.ExtraBonus);
                    // All four amounts are always sent, so a caller that changes one amount must
                    // still pass the current values of the other three.
                    db.Execute("[dbo].[usp_UpdateCommissionUserByCommissionId]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Lists the users the procedure returns for one period; any exception gives an empty list.
        /// </summary>
        public List<UsersWithComission> GetUsersWithComission(int commissionPeriodId)
        {
            List<UsersWithComission> result = new List<UsersWithComission>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    result = db.Query<UsersWithComission>("[dbo].[usp_GetUsersWithComission]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// Clears team bonus data for a period; unlike the other clean methods its name has no
        /// ByPeriod suffix, but it takes the same single period id.
        /// </summary>
        public void CleanTeamBonus(int commissionPeriodId)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    db.Execute("[dbo].[usp_CleanTeamBonus]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads the evaluation rows for every user in one period; there is no user filter.
        /// </summary>
        public List<UserEvaluationForTeamBonus> GetUserEvaluationForTeamBonus(int commissionPeriodId)
        {
            List<UserEvaluationForTeamBonus> result = new List<UserEvaluationForTeamBonus>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    result = db.Query<UserEvaluationForTeamBonus>("[dbo].[usp_GetUserEvaluationForTeamBonus]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// Takes no arguments and passes no parameter object to Query, so the procedure runs with
        /// no inputs.
        /// </summary>
        public List<RulesTeamBonusForRecalculation> GetRulesTeamBonus()
        {
            List<RulesTeamBonusForRecalculation> result = new List<RulesTeamBonusForRecalculation>();
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Rules are read fresh on each call; nothing here caches them between calls.
                    result = db.Query<RulesTeamBonusForRecalculation>("[dbo].[usp_GetRulesTeamBonus]", commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// Writes a team bonus amount for one user and period; exceptions, including a
        /// NullReferenceException from a null request, reach the caller.
        /// </summary>
        public void UpdateTeamBonusCommission(UpdateTeamBonusCommission request)
        {
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserId", request.UserId);
                    parameters.Add("@CommissionPeriodId", request.CommissionPeriodId);
                    parameters.Add("@Amount", request.Amount);
                    db.Execute("[dbo].[usp_UpdateTeamBonusCommission]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns a user's patron bonus amount for one period as a double; no rows and any error
        /// both give 0.
        /// </summary>
        public double GetPatronBonusCommissionByPatronId(int userId, int commissionPeriodId)
        {
            double result = 0;
            try
            {
                using (var db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@UserId", userId);
                    parameters.Add("@CommissionPeriodId", commissionPeriodId);
                    // Only the first column of the first row is read; any further rows or columns
                    // are ignored.
                    result = db.Query<double>("[dbo].[usp_GetPatronBonusCommissionByPatronId]", parameters, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
    }
}
