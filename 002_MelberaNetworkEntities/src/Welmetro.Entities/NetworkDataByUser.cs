/*
 * Pairs a user's UserNetwork with a NetworkFeedByUser feed in one object.
 */
namespace Welmetro.Entities
{
    public class NetworkDataByUser
    {
        public UserNetwork userNetwork { get; set; }
        public NetworkFeedByUser networkFeed { get; set; }
    }
}
