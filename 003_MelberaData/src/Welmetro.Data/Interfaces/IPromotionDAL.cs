/*
 * Contract for promotions: the additional score promotion, amount promotions and their included
 * products, per-user points and quantities, and administrator create, read, update and delete for
 * PromotionAmount45.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IPromotionDAL
    {
        AdditionalScorePromotion GetAdditionalScorePromotion();
        List<PromotionAmount45> GetPromotionAmount45();
        List<int> GetProductsIncludePromotion45();
        /// <summary>
        /// Both per-user lookups take the promotion amount id first and the user id second.
        /// </summary>
        double GetPointsForPromotionAmount45(int promotionAmountId, int userId);
        int GetQuantityProductsPromotionAmountByUser(int promotionAmountId, int userId);
        double GetPointsUserByCurrentPeriod(int userId);
        /// <summary>
        /// The count takes no filter, while the administrator list takes a request.
        /// </summary>
        int GetCountPromotionAmount45();
        List<PromotionAmount45ForAdmin> GetPromotionAmount45Administrator(RequestPromotionAmount45ForAdmin request);
        PromotionAmount45Detail GetDetailPromotionAmount45(RequestPromotionAmountId request);
        void InsertPromotionAmount45(RequestInsertPromotionAmount45 request);
        void UpdatePromotionAmount45(RequestUpdatePromotionAmount45 request);
        void DeletePromotionAmount45(RequestPromotionAmountId request);
    }
}
