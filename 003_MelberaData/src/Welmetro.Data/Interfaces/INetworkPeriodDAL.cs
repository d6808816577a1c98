/*
 * Contract for network periods: dropdowns, user period ids, the active period, creation, update,
 * and administrator search with a count and a detail view.
 */
using Welmetro.Entities;
using Melbera.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface INetworkPeriodDAL
    {
        List<NetworkPeriodDropDown> GetNetworkPeriodForMLM();
        List<NetworkPeriodDropDown> ListAllNetworkPeriod();
        List<int> GetNetworkPeriodForUser();
        /// <summary>
        /// Maps one network period id to a related period id, returned as an int.
        /// </summary>
        int GetNetworkPeriodRelated(int networkPeriodId);
        NetworkPeriod GetNetworkPeriodActive();
        void CreateNetworkPeriod(CreateNetworkPeriod networkPeriod);
        void UpdateNetworkPeriod(UpdateNetworkPeriod networkPeriod);
        /// <summary>
        /// As with commission periods, the count filters by name only while the list takes a
        /// request object.
        /// </summary>
        int GetCountNetworkPeriodForAdmin(string periodName);
        List<NetworkPeriodForAdmin> GetNetworkPeriodForAdmin(RequestNetworkPeriodForAdmin request);
        DetailNetworkPeriod GetNetworkPeriodDetailForAdmin(RequestNetworkPeriodId request);
    }
}
