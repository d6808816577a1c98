/*
 * Pages user networks for admins, filtered by user id, names text and network period.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUserNetworkForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
        public int userId { get; set; }
        public string names { get; set; }
        public int networkPeriodId { get; set; }
    }
}
