/*
 * Reads and writes wholesale commission figures and movement records for stores by calling one SQL
 * Server stored procedure per method through Dapper. Every method opens its own SqlConnection from
 * AppSettings.DefaultConnection, binds named values with DynamicParameters, and sets
 * commandTimeout to 0 so the call runs with no time limit. The class keeps no state, so calls can
 * come in any order and share only the database. Read methods swallow every exception and return
 * their starting value (0, an empty list or a new object). Write methods rethrow, so only writes
 * report failure to callers.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System.Data;
using System.Data.SqlClient;
namespace Welmetro.Data {
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls; each method creates and
    /// disposes its own connection.
    /// </summary>
    public class CommissionWholesaleDAL : ICommissionWholesaleDAL {
        /// <summary>
        /// Returns the first value the procedure yields for the store. FirstOrDefault on double
        /// gives 0 when no row comes back, and the empty catch keeps the starting 0, so a caller
        /// cannot tell no data from an error.
        /// </summary>
        public double GetHistoryCommissionWholesale(int storeId) {
            double commission = 0;
            try {
                // The block form of using disposes the connection before the method returns;
                // Dapper opens the closed connection itself for the query.
                using (var connection = new SqlConnection(AppSettings.DefaultConnection)) {
                    var parameters = new DynamicParameters();
                    parameters.Add("@StoreId", storeId);
                    // buffered: true reads all rows into memory while the connection is still
                    // open, before it is disposed at the end of the block.
                    commission = connection.Query<double>("[dbo].[usp_GetHistoryCommissionWholesale]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).FirstOrDefault();
                }
            } catch (Exception) {
            }
            return commission;
        }
        /// <summary>
        /// Works like the history read but narrows the query to one commission period as well as
        /// one store.
        /// </summary>
        public double GetCurrentCommissionWholesale(int storeId, int commissionPeriodId) {
            double commission = 0;
            try {
                // A using declaration disposes the connection when the try block ends, before any
                // catch runs.
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@StoreId", storeId);
                parameters.Add("@CommissionPeriodId", commissionPeriodId);
                commission = connection.Query<double>("[dbo].[usp_GetCurrentCommissionWholesale]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).FirstOrDefault();
            } catch (Exception) {
            }
            return commission;
        }
        /// <summary>
        /// Returns 0 both for an empty result and for a failed call, so a zero here does not prove
        /// the database answered.
        /// </summary>
        public double GetCommissionWholesaleToBeCollected(int storeId) {
            double commission = 0;
            try {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection)) {
                    var parameters = new DynamicParameters();
                    parameters.Add("@StoreId", storeId);
                    commission = connection.Query<double>("[dbo].[usp_GetCommissionWholesaleToBeCollected]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).FirstOrDefault();
                }
            } catch (Exception) {
            }
            return commission;
        }
        /// <summary>
        /// Copies each property of the request onto a procedure parameter of the same name; an
        /// unknown parameter name makes the call fail and the error reaches the caller.
        /// </summary>
        public void SaveMovementOfCommitteesWholesale(SaveMovementOfCommitteesWholesale saveData) {
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@StoreId", saveData.StoreId);
                parameters.Add("@TypeOfMovement", saveData.TypeOfMovement);
                parameters.Add("@Concept", saveData.Concept);
                parameters.Add("@Receipt", saveData.Receipt);
                parameters.Add("@FileName", saveData.FileName);
                parameters.Add("@Amount", saveData.Amount);
                parameters.Add("@Status", saveData.Status);
                parameters.Add("@Observation", saveData.Observation);
                parameters.Add("@CreationTime", saveData.CreationTime);
                parameters.Add("@LastModifierTime", saveData.LastModifierTime);
                parameters.Add("@CreationUser", saveData.CreationUser);
                parameters.Add("@LastModifierUser", saveData.LastModifierUser);
                // The affected row count from Execute is discarded, so the caller learns only
                // whether the call threw.
                _ = connection.Execute("[dbo].[usp_SaveMovementOfCommitteesWholesale]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            } catch (Exception) {
                // Unlike the reads, writes rethrow; the bare throw keeps the original stack trace.
                throw;
            }
        }
        public int GetCountMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request) {
            var data = 0;
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@StoreId", request.storeId);
                data = connection.Query<int>("[dbo].[usp_GetCountMovementOfCommitteesWholesaleForUser]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).FirstOrDefault();
            } catch (Exception) {
            }
            return data;
        }
        /// <summary>
        /// Returns the page picked by request.number and request.size; ToList never yields null, so
        /// on any failure the caller gets the empty list created below.
        /// </summary>
        public List<MovementOfCommitteesWholesaleForUser> GetMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request) {
            var list = new List<MovementOfCommitteesWholesaleForUser>();
            try {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection)) {
                    var parameters = new DynamicParameters();
                    parameters.Add("@Number", request.number);
                    parameters.Add("@Size", request.size);
                    parameters.Add("@StoreId", request.storeId);
                    list = connection.Query<MovementOfCommitteesWholesaleForUser>("[dbo].[usp_GetMovementOfCommitteesWholesaleForUser]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).ToList();
                }
            } catch (Exception) {
            }
            return list;
        }
        /// <summary>
        /// Sends the same store, period and movement type filters as the admin list read, but
        /// without the paging values.
        /// </summary>
        public int GetCountMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request) {
            var data = 0;
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);

                var parameters = new DynamicParameters();
                parameters.Add("@StoreId", request.storeId);
                parameters.Add("@CommissionPeriodId", request.commissionPeriodId);
                parameters.Add("@TypeOfMovement", request.typeOfMovement);
                data = connection.Query<int>("[dbo].[usp_GetCountMovementOfCommitteesWholesaleForAdmin]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).FirstOrDefault();

            } catch (Exception) {
            }
            return data;
        }
        /// <summary>
        /// Starting with an empty list means a failed query still hands back a list the caller can
        /// iterate.
        /// </summary>
        public List<MovementOfCommitteesWholesaleForAdmin> GetMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request) {
            var list = new List<MovementOfCommitteesWholesaleForAdmin>();
            try {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection)) {

                    var parameters = new DynamicParameters();
                    parameters.Add("@Number", request.number);
                    parameters.Add("@Size", request.size);
                    parameters.Add("@StoreId", request.storeId);
                    parameters.Add("@CommissionPeriodId", request.commissionPeriodId);
                    parameters.Add("@TypeOfMovement", request.typeOfMovement);
                    list = connection.Query<MovementOfCommitteesWholesaleForAdmin>("[dbo].[usp_GetMovementOfCommitteesWholesaleForAdmin]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).ToList();
                }
            } catch (Exception) {
            }
            return list;
        }
        public void SaveMovementOfCommitteesWholesaleForAdmin(SaveMovementOfCommitteesWholesaleForAdmin saveData) {
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@StoreId", saveData.StoreId);
                parameters.Add("@TypeOfMovement", saveData.TypeOfMovement);
                parameters.Add("@Concept", saveData.Concept);
                parameters.Add("@Amount", saveData.Amount);
                parameters.Add("@Status", saveData.Status);
                parameters.Add("@CommissionPeriodId", saveData.CommissionPeriodId);
                parameters.Add("@CreationTime", saveData.CreationTime);
                parameters.Add("@LastModifierTime", saveData.LastModifierTime);
                parameters.Add("@CreationUser", saveData.CreationUser);
                parameters.Add("@LastModifierUser", saveData.LastModifierUser);
                _ = connection.Execute("[dbo].[usp_SaveMovementOfCommitteesWholesaleForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            } catch (Exception) {
                throw;
            }
        }
        public void UpdateMovementOfCommitteesWholesaleForAdmin(UpdateMovementOfCommitteesWholesaleByAdmin saveData) {
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@StoreId", saveData.StoreId);
                parameters.Add("@MovementOfCommitteesWholesaleId", saveData.MovementOfCommitteesWholesaleId);
                parameters.Add("@CommissionPeriodId", saveData.CommissionPeriodId);
                parameters.Add("@Concept", saveData.Concept);
                parameters.Add("@Amount", saveData.Amount);
                parameters.Add("@Status", saveData.Status);
                parameters.Add("@FileName", saveData.FileName);
                parameters.Add("@Observation", saveData.Observation);
                parameters.Add("@LastModifierTime", saveData.LastModifierTime);
                parameters.Add("@LastModifierUser", saveData.LastModifierUser);
                _ = connection.Execute("[dbo].[usp_UpdateMovementOfCommitteesWholesaleForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            } catch (Exception) {
                throw;
            }
        }
        /// <summary>
        /// Takes only the period id; no store id is passed, so the procedure receives nothing
        /// narrower than the whole period.
        /// </summary>
        public void CleanMovementOfCommitteesWholesaleForAdmin(int commissionPeriodId) {
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@CommissionPeriodId", commissionPeriodId);
                _ = connection.Execute("[dbo].[usp_CleanMovementOfCommitteesWholesaleForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            } catch (Exception) {
                throw;
            }
        }
        /// <summary>
        /// FirstOrDefault returns null when the procedure yields no row, replacing the object built
        /// below. That empty object is returned only when the query throws, so callers must handle
        /// both null and an empty result.
        /// </summary>
        public DetailMovementOfCommitteesWholesale GetDetailMovementOfCommitteesWholesale(RequestMovementOfCommitteesWholesaleId request) {
            var list = new DetailMovementOfCommitteesWholesale();
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@MovementOfCommitteesWholesaleId", request.movementOfCommitteesWholesaleId);
                list = connection.Query<DetailMovementOfCommitteesWholesale>("[dbo].[usp_GetDetailMovementOfCommitteesWholesale]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).FirstOrDefault();
            } catch (Exception) {
            }
            return list;
        }
        /// <summary>
        /// Returns every row the procedure gives for the period, or an empty list if the call
        /// fails.
        /// </summary>
        public List<WholesaleWithComission> GetWholesaleWithComission(int commissionPeriodId) {
            var list = new List<WholesaleWithComission>();
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@CommissionPeriodId", commissionPeriodId);
                list = connection.Query<WholesaleWithComission>("[dbo].[usp_GetWholesaleWithComission]", commandType: CommandType.StoredProcedure, commandTimeout: 0, param: parameters, buffered: true).ToList();
            } catch (Exception) {
            }
            return list;
        }
        public void SaveCommissionWholesale(int commissionPeriodId, int storeId, double amount) {
            try {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@StoreId", storeId);
                parameters.Add("@CommissionPeriodId", commissionPeriodId);
                parameters.Add("@Commission", amount);
                _ = connection.Execute("[dbo].[usp_SaveCommissionWholesale]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            } catch (Exception) {
                throw;
            }
        }

    }
}
