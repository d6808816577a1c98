/*
 * Wraps the id of one promotion amount record.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPromotionAmountId
    {
        public int promotionAmountId { get; set; }
    }
}
