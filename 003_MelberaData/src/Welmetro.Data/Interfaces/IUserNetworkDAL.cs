/*
 * Contract for per-period user network rows: registration and reads, point updates for a user or
 * its network at the current, a given or a related network period, period-wide cleanup, and range
 * recalculation inputs and results.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IUserNetworkDAL
    {
        void RegisterUserNetwork(UserNetwork userNetwork);
        UserNetwork GetUserNetwork(int userId, int networkPeriodId);
        List<UserNetwork> GetPatronNetwork(int patronId, int networkPeriodId);
        List<int> GetUserNetworkForRecalculationPoints(int userId);
        List<int> GetUserNetworkForRecalculationPointsByNetworkPeriod(int userId, int networkPeriodId);
        /// <summary>
        /// Argument order differs between methods: this one takes realPoints before
        /// promotionPoints, while ByUserAndNetworkPeriod takes promotionPoints first, so check
        /// positions at each call. The network-level updates take promotion points only.
        /// </summary>
        void UpdateUserNetworkPointsByUser(int userId, double realPoints, double promotionPoints);
        void UpdateUserNetworkPointsByNetwork(int userId, double promotionPoints);
        void UpdateUserNetworkPointsByUserAndNetworkPeriod(int userId, double promotionPoints, double realPoints, int networkPeriodId);
        void UpdateUserNetworkPointsByNetworkAndNetworkPeriod(int userId, double promotionPoints, int networkPeriodId);
        /// <summary>
        /// The related variants take a network period id, and
        /// INetworkPeriodDAL.GetNetworkPeriodRelated maps a period id to its related one.
        /// </summary>
        void UpdateUserNetworkPointsByUserAndNetworkPeriodRelated(int userId, double promotionPoints, int networkPeriodId);
        void UpdateUserNetworkPointsByNetworkAndNetworkPeriodRelated(int userId, double promotionPoints, int networkPeriodId);
        void CleanUserNetworkPointsByNetworkPeriodId(int networkPeriodId);
        List<UsersForGeneralRecalculate> GetUsersForGeneralRecalculateRange(int networkPeriodId);
        /// <summary>
        /// Both direct-assets reads take a user and a network period; one returns VG values and the
        /// other returns user ids.
        /// </summary>
        List<double> GetDirectAssetsVG(int userId, int networkPeriodId);
        List<int> GetDirectAssetsUserId(int userId, int networkPeriodId);
        /// <summary>
        /// Parameter order is rangeId, vq, networkPeriodId, userId, with the user last, unlike the
        /// other methods here.
        /// </summary>
        void UpdateUserNetwork(int rangeId, double vq, int networkPeriodId, int userId);
        int CountUserNetworkForAdmin(RequestUserNetworkForAdmin request);
        List<UserNetworkForAdmin> GetUserNetworkForAdmin(RequestUserNetworkForAdmin request);
    }
}
