/*
 * Contract for administrator views of available balance: a count for one store, a list driven by a
 * request object, and an update.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IAvailableBalanceDAL
    {
        int GetCountAvailableBalanceForAdmin(int storeId);
        List<AvailableBalanceForAdmin> GetAvailableBalanceForAdmin(RequestAvailableBalanceForAdmin request);
        void UpdateAvailableBalance(RequestUpdateAvailableBalance request);
    }
}
