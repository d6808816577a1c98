/*
 * Carries only the user id for the index request.
 */
namespace Welmetro.Entities.Request
{
    public class RequestIndex
    {
        public int UserId { get; set; }
    }
}
