/*
 * Reads and writes network period records in SQL Server through Dapper, with one stored procedure
 * per method. Every method opens its own SqlConnection from AppSettings.DefaultConnection, which
 * the using declaration disposes when the try block ends. Each call passes commandTimeout 0, which
 * lets it wait with no time limit. No state is kept between calls, so the methods can be called in
 * any order. The create and update methods and GetNetworkPeriodRelated let exceptions reach the
 * caller; the other reads catch them and return their starting value instead.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Melbera.Entities.Request;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Welmetro.Data
{
    /// <summary>
    /// Implements INetworkPeriodDAL and holds no fields, so one instance can serve any number of
    /// calls.
    /// </summary>
    public class NetworkPeriodDAL : INetworkPeriodDAL
    {
        public List<NetworkPeriodDropDown> GetNetworkPeriodForMLM()
        {
            // Starts as an empty list, so the caller gets an empty list and never null, both when
            // the procedure returns no rows and when the query throws.
            var networkPeriods = new List<NetworkPeriodDropDown>();

            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                // Dapper's Query buffers all rows by default, and ToList materialises them before
                // the connection is disposed at the end of the block.
                networkPeriods = connection.Query<NetworkPeriodDropDown>("[dbo].[usp_GetNetworkPeriodForMLM]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception)
            {

            }

            return networkPeriods;
        }

        public List<NetworkPeriodDropDown> ListAllNetworkPeriod()
        {
            var networkPeriods = new List<NetworkPeriodDropDown>();

            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                networkPeriods = connection.Query<NetworkPeriodDropDown>("[dbo].[usp_ListAllNetworkPeriod]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception)
            {

            }

            return networkPeriods;
        }

        /// <summary>
        /// Maps the first column of each returned row to an int, giving a flat list of integers
        /// rather than entity objects.
        /// </summary>
        public List<int> GetNetworkPeriodForUser()
        {
            var networkPeriods = new List<int>();
            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                networkPeriods = connection.Query<int>("[dbo].[usp_GetNetworksPeriodForUser]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();

            }
            catch (Exception)
            {

            }

            return networkPeriods;
        }

        /// <summary>
        /// Returns the single integer the procedure yields for the given period. FirstOrDefault
        /// makes it 0 when no row comes back, and any rows after the first are ignored. Unlike most
        /// reads here, failures are rethrown, so a 0 result means only that the result set was
        /// empty.
        /// </summary>
        public int GetNetworkPeriodRelated(int networkPeriodId)
        {
            var networkPeriod = 0;

            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                networkPeriod = connection.Query<int>("[dbo].[usp_GetNetworkPeriodsForRecalculatePoints]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();

            }
            catch (Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace kept.
                throw;
            }
            return networkPeriod;
        }

        public NetworkPeriod GetNetworkPeriodActive()
        {
            var networkPeriod = new NetworkPeriod();
            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                // FirstOrDefault replaces the seeded empty NetworkPeriod with null when the
                // procedure returns no row, so callers must handle null. The empty instance is
                // returned only when the query throws.
                networkPeriod = connection.Query<NetworkPeriod>("[dbo].[usp_GetNetworkPeriodActive]", commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();

            }
            catch (Exception)
            {

            }

            return networkPeriod;
        }

        /// <summary>
        /// Sends each field of the request as a named parameter of the same name, and gets nothing
        /// back from the procedure.
        /// </summary>
        public void CreateNetworkPeriod(CreateNetworkPeriod networkPeriod)
        {
            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@PeriodName", networkPeriod.PeriodName);
                parameters.Add("@StartDate", networkPeriod.StartDate);
                parameters.Add("@EndDate", networkPeriod.EndDate);
                parameters.Add("@Status", networkPeriod.Status);
                parameters.Add("@CreationTime", networkPeriod.CreationTime);
                parameters.Add("@CreationUser", networkPeriod.CreationUser);
                parameters.Add("@NetworkPeriodRelated", networkPeriod.NetworkPeriodRelated);

                // Execute's affected-row count is discarded, so a procedure run that changes no
                // rows still returns normally to the caller.
                connection.Execute("[dbo].[usp_CreateNetworkPeriod]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void UpdateNetworkPeriod(UpdateNetworkPeriod networkPeriod)
        {
            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@NetworkPeriodId", networkPeriod.NetworkPeriodId);
                parameters.Add("@PeriodName", networkPeriod.PeriodName);
                parameters.Add("@StartDate", networkPeriod.StartDate);
                parameters.Add("@EndDate", networkPeriod.EndDate);
                parameters.Add("@Status", networkPeriod.Status);
                parameters.Add("@LastModifierUser", networkPeriod.LastModifierUser);
                parameters.Add("@LastModifierTime", networkPeriod.LastModifierTime);
                parameters.Add("@NetworkPeriodRelated", networkPeriod.NetworkPeriodRelated);

                connection.Execute("[dbo].[usp_UpdateNetworkPeriod]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public int GetCountNetworkPeriodForAdmin(string periodName)
        {
            var countRequest = 0;
            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();

                parameters.Add("@PeriodName", periodName);
                countRequest = connection.Query<int>("[dbo].[usp_GetCountNetworkPeriodForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception)
            {

            }

            return countRequest;
        }

        public List<NetworkPeriodForAdmin> GetNetworkPeriodForAdmin(RequestNetworkPeriodForAdmin request)
        {
            var networkPeriods = new List<NetworkPeriodForAdmin>();
            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                // number and size are passed through with no range checks here, so the procedure
                // alone decides what zero or negative values return.
                parameters.Add("@Number", request.number);
                parameters.Add("@Size", request.size);
                parameters.Add("@PeriodName", request.periodName);

                networkPeriods = connection.Query<NetworkPeriodForAdmin>("[dbo].[usp_GetNetworkPeriodForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception)
            {

            }
            return networkPeriods;
        }

        public DetailNetworkPeriod GetNetworkPeriodDetailForAdmin(RequestNetworkPeriodId request)
        {
            var networkPeriod = new DetailNetworkPeriod();
            try
            {
                using var connection = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@NetworkPeriodId", request.NetworkPeriodId);

                // As in GetNetworkPeriodActive, an id with no row yields null rather than the
                // seeded empty DetailNetworkPeriod.
                networkPeriod = connection.Query<DetailNetworkPeriod>("[dbo].[usp_GetNetworkPeriodDetailForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception)
            {

            }
            return networkPeriod;
        }
    }
}
