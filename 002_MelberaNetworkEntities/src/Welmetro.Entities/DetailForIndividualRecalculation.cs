/*
 * Holds one user's points and purchase status within a commission period, used to recalculate just
 * that user.
 */
namespace Welmetro.Entities
{
    public class DetailForIndividualRecalculation
    {
        public int UserId { get; set; }
        public int CommissionPeriodId { get; set; }
        public double RealPoints { get; set; }
        public double PromotionPoints { get; set; }
        public string StatusPurchase { get; set; }
    }
}
