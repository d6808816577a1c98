/*
 * Reads and writes commission-movement records in SQL Server through Dapper. Each public method
 * opens its own connection from AppSettings.DefaultConnection, calls one stored procedure and
 * disposes the connection when the method ends. No state is kept between calls, so the methods can
 * run in any order. Paged screens pair a count call with a page call that takes the same filters.
 * Every Get method swallows any exception and returns a default value, while the save, update and
 * clean methods rethrow so callers see the failure.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using static Dapper.SqlMapper;
using System.Data;
using Welmetro.CrossCutting;

namespace Welmetro.Data
{
    /// <summary>
    /// Has no fields; each method depends only on its arguments and the configured connection
    /// string.
    /// </summary>
    public class MovementOfCommitteesDAL : IMovementOfCommitteesDAL
    {
        public int GetCountMovementOfCommitteesForUser(RequestMovementOfCommittees request)
        {
            var total = 0;
            try
            {
                // The using declaration disposes the connection when the method exits, including
                // when Query throws; Dapper opens the closed connection itself for the call.
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", request.userId);

                // A commandTimeout of 0 lets the command wait without limit. FirstOrDefault gives
                // 0 when the procedure returns no row, and a caught exception also leaves total at
                // 0, so callers cannot tell an empty result from a failed query.
                total = cn.Query<int>("[dbo].[usp_GetCountMovementOfCommitteesForUser]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return total;
        }

        public List<MovementOfCommitteesForUser> GetMovementOfCommitteesForUser(RequestMovementOfCommittees request)
        {
            var listLoanOfficer = new List<MovementOfCommitteesForUser>();
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@Number", request.number);
                parameters.Add("@Size", request.size);
                parameters.Add("@UserId", request.userId);
                // ToList reads every row before the connection is disposed at method end; on
                // failure the empty list built above is returned instead.
                listLoanOfficer = cn.Query<MovementOfCommitteesForUser>("[dbo].[usp_GetMovementOfCommitteesForUser]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception)
            {
            }

            return listLoanOfficer;
        }

        /// <summary>
        /// Inserts one movement from the 13 values in saveData; the audit timestamps and users are
        /// sent exactly as the caller set them.
        /// </summary>
        public void SaveMovementOfCommittees(SaveMovementOfCommitteesForUser saveData)
        {
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", saveData.UserId);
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
                parameters.Add("@PurchaseId", saveData.PurchaseId);
                cn.Execute("[dbo].[usp_SaveMovementOfCommittees]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception)
            {
                // throw; rethrows the caught exception with its original stack trace, so save
                // failures reach the caller, unlike the Get methods.
                throw;
            }
        }

        /// <summary>
        /// Filters by user, commission period and movement type; pass the same three values as
        /// GetMovementOfCommitteesForAdmin so the total matches the pages it returns.
        /// </summary>
        public int GetCountMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request)
        {
            var total = 0;
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", request.userId);
                parameters.Add("@CommissionPeriodId", request.commissionPeriodId);
                parameters.Add("@TypeOfMovement", request.typeOfMovement);

                total = cn.Query<int>("[dbo].[usp_GetCountMovementOfCommitteesForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return total;
        }

        /// <summary>
        /// Sends the page number and size along with the same three filters as the admin count, and
        /// returns an empty list when the call fails.
        /// </summary>
        public List<MovementOfCommitteesForAdmin> GetMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request)
        {
            var listLoanOfficer = new List<MovementOfCommitteesForAdmin>();
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@Number", request.number);
                parameters.Add("@Size", request.size);
                parameters.Add("@UserId", request.userId);
                parameters.Add("@CommissionPeriodId", request.commissionPeriodId);
                parameters.Add("@TypeOfMovement", request.typeOfMovement);

                listLoanOfficer = cn.Query<MovementOfCommitteesForAdmin>("[dbo].[usp_GetMovementOfCommitteesForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception)
            {
            }

            return listLoanOfficer;
        }

        /// <summary>
        /// Unlike SaveMovementOfCommittees, this insert carries a CommissionPeriodId and sends no
        /// receipt, file name, observation or purchase id.
        /// </summary>
        public void SaveMovementOfCommitteesForAdmin(SaveMovementOfCommitteesForAdmin saveData)
        {
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", saveData.UserId);
                parameters.Add("@TypeOfMovement", saveData.TypeOfMovement);
                parameters.Add("@Concept", saveData.Concept);
                parameters.Add("@Amount", saveData.Amount);
                parameters.Add("@Status", saveData.Status);
                parameters.Add("@CommissionPeriodId", saveData.CommissionPeriodId);
                parameters.Add("@CreationTime", saveData.CreationTime);
                parameters.Add("@LastModifierTime", saveData.LastModifierTime);
                parameters.Add("@CreationUser", saveData.CreationUser);
                parameters.Add("@LastModifierUser", saveData.LastModifierUser);
                cn.Execute("[dbo].[usp_SaveMovementOfCommitteesForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Targets one movement by MovementOfCommitteesId and sends only the last-modifier audit
        /// values, so creation time and creation user are not part of the update call.
        /// </summary>
        public void UpdateMovementOfCommitteesForAdmin(UpdateMovementOfCommitteesByAdmin saveData)
        {
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", saveData.UserId);
                parameters.Add("@MovementOfCommitteesId", saveData.MovementOfCommitteesId);
                parameters.Add("@CommissionPeriodId", saveData.CommissionPeriodId);
                parameters.Add("@Concept", saveData.Concept);
                parameters.Add("@Amount", saveData.Amount);
                parameters.Add("@Status", saveData.Status);
                parameters.Add("@FileName", saveData.FileName);
                parameters.Add("@Observation", saveData.Observation);
                parameters.Add("@LastModifierTime", saveData.LastModifierTime);
                parameters.Add("@LastModifierUser", saveData.LastModifierUser);
                cn.Execute("[dbo].[usp_UpdateMovementOfCommitteesForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The only input is the commission period id, so whatever the procedure changes is scoped
        /// by that period alone; failures are rethrown.
        /// </summary>
        public void CleanMovementOfCommitteesForAdmin(int commissionPeriodId)
        {
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@CommissionPeriodId", commissionPeriodId);
                cn.Execute("[dbo].[usp_CleanMovementOfCommitteesForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the detail of a single movement looked up by its id.
        /// </summary>
        public DetailMovementOfCommittees GetDetailMovementOfCommittees(RequestMovementOfCommitteesId request)
        {
            var listLoanOfficer = new DetailMovementOfCommittees();
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@MovementOfCommitteesId", request.movementOfCommitteesId);
                // FirstOrDefault replaces the pre-built empty instance with null when no row comes
                // back, so an unknown id yields null while a thrown exception yields the empty
                // object.
                listLoanOfficer = cn.Query<DetailMovementOfCommittees>("[dbo].[usp_GetDetailMovementOfCommittees]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return listLoanOfficer;
        }

        /// <summary>
        /// No paging values are sent, so the report receives every row the procedure returns for
        /// the user and period in one list.
        /// </summary>
        public List<MovementOfCommitteesForReport> GetMovementOfCommitteesForReport(RequestMovementOfCommitteesForReport request)
        {
            var listLoanOfficer = new List<MovementOfCommitteesForReport>();
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", request.userId);
                parameters.Add("@CommissionPeriodId", request.commissionPeriodId);
                listLoanOfficer = cn.Query<MovementOfCommitteesForReport>("[dbo].[usp_GetMovementOfCommitteesForReport]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception)
            {
            }

            return listLoanOfficer;
        }
    }
}
