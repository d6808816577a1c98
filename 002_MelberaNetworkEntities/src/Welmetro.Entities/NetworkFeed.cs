/*
 * Stored counts of entrepreneurs (total, active, new and inactive) for one user in one network
 * period, with a last-modified time.
 */
namespace Welmetro.Entities
{
    public class NetworkFeed
    {
        public int NetworkFeedId { get; set; }
        public int NetworkPeriodId { get; set; }
        public int UserId { get; set; }
        public int TotalEntrepreneurs { get; set; }
        public int ActiveEntrepreneurs { get; set; }
        public int NewEntrepreneurs { get; set; }
        public int InactiveEntrepreneurs { get; set; }
        public DateTime LastModifierTime { get; set; }
    }
}
