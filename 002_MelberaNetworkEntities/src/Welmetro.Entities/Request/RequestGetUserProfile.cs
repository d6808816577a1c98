/*
 * Identifies by user id the profile to fetch; no other fields.
 */
namespace Welmetro.Entities.Request
{
    public class RequestGetUserProfile
    {
        public int UserId { get; set; }
    }
}
