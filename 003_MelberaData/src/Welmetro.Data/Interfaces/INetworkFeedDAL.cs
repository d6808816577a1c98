/*
 * Contract that returns a user's network feed for one network period.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface INetworkFeedDAL
    {
        NetworkFeedByUser GetNetworkFeedByUser(int userId, int networkPeriodId);
    }
}
