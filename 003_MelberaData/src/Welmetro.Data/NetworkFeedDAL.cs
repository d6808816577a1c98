/*
 * Loads one network-feed summary for a user and network period by calling usp_GetNetworkFeed
 * through Dapper on a connection opened for that call.
 */
using Dapper;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Welmetro.CrossCutting;
using Welmetro.Entities;
using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    public class NetworkFeedDAL : INetworkFeedDAL
    {
        public NetworkFeedByUser GetNetworkFeedByUser(int userId, int networkPeriodId)
        {
            var networkFeedByUser = new NetworkFeedByUser();
            try
            {
                using var cn = new SqlConnection(AppSettings.DefaultConnection);
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                // Yields null when the procedure returns no row; on any exception the empty
                // instance created above is returned instead.
                networkFeedByUser = cn.Query<NetworkFeedByUser>("[dbo].[usp_GetNetworkFeed]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return networkFeedByUser;
        }
    }
}
