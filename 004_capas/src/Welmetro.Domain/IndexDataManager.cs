/*
 * Builds a user's home-page data by reading the user's index record and then filling in two
 * commission figures from a second data layer.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class IndexDataManager
    {
        private readonly IIndexDAL _indexDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;

        public IndexDataManager(IIndexDAL indexDAL, IUserCommissionDAL userCommissionDAL)
        {
            _indexDAL = indexDAL;
            _userCommissionDAL = userCommissionDAL;
        }

        public IndexData GetIndexData(RequestIndex requestIndex) 
        {
            // The index result must not be null, because both commission fields are assigned onto
            // it. The two later reads overwrite whatever those fields held.
            var indexData = _indexDAL.GetIndexDataByUser(requestIndex.UserId);
            indexData.HistoricalCommission = _userCommissionDAL.GetHistoricalCommissionByUser(requestIndex.UserId);
            indexData.TotalCommission = _userCommissionDAL.GetTotalCommissionByUser(requestIndex.UserId);
            return indexData;
        }
    }
}
