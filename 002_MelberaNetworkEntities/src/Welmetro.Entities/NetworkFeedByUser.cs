/*
 * The four entrepreneur counts of a network feed, without ids or timestamps.
 */
namespace Welmetro.Entities
{
    public class NetworkFeedByUser
    {
        public int TotalEntrepreneurs { get; set; }
        public int ActiveEntrepreneurs { get; set; }
        public int NewEntrepreneurs { get; set; }
        public int InactiveEntrepreneurs { get; set; }
    }
}
