/*
 * Selects a user's network in one network period by both ids.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUserNetwork
    {
        public int UserId { get; set; }
        public int NetworkPeriodId { get; set; }
    }
}
