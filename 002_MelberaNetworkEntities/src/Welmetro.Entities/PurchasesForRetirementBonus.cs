/*
 * Gives a user id with real and promotion points, the input for retirement bonus work.
 */
namespace Welmetro.Entities
{
    public class PurchasesForRetirementBonus
    {
        public int UserId { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
    }
}
